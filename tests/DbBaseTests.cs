/*
 * Tests the database layer directly: switching database types through SystemInfo.SetDBBase,
 * input-code lookup in KTSYS_INPUTCODE, age text from Times, and DbBase behaviour for scalars,
 * failing statements and transactions. The constructor clears the two tables these facts write to.
 */
using System;
using System.Configuration;
using System.Data;
using ObviNix.Common.DBBase;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class DbBaseTests
    {
        public DbBaseTests()
        {
            Db.Clear("KTSYS_INPUTCODE", "KTSYS_COMPUTER");
        }

        [Fact]
        public void DatabaseChoice()
        {
            // REMOTE_ORACLE and ORACLE open, while SQL SERVER leaves the connection closed with an
            // error message; switching to ORACLE last leaves the shared connection usable for
            // later tests.
            SystemInfo.SetDBBase("REMOTE_ORACLE");
            Assert.True(SystemInfo.DbData.IsOpen, SystemInfo.DbData.ErrorMessage);
            SystemInfo.SetDBBase("SQL SERVER");
            Assert.False(SystemInfo.DbData.IsOpen);
            Assert.NotEqual("", SystemInfo.DbData.ErrorMessage);
            SystemInfo.SetDBBase("ORACLE");
            Assert.True(SystemInfo.DbData.IsOpen, SystemInfo.DbData.ErrorMessage);
        }

        [Fact]
        public void InputCodes()
        {
            Db.Exec("INSERT INTO KTSYS_INPUTCODE (CHAR_CHN, INPUTCODE, INPUTCODEB) VALUES ('中', 'zhong', 'Z')");
            Db.Exec("INSERT INTO KTSYS_INPUTCODE (CHAR_CHN, INPUTCODE, INPUTCODEB) VALUES ('国', 'guo', 'G')");
            // With type B each Chinese character becomes its INPUTCODEB letter and other
            // characters pass through, so 中国1 gives ZG1; an empty type uses INPUTCODE, the third
            // argument cuts the result to 2 characters, and the type B;-- returns the text
            // unchanged.
            Assert.Equal("ZG1", IME.GetInputCode("中国1", "B"));
            Assert.Equal("zhongguo", IME.GetInputCode("中国", ""));
            Assert.Equal("ZG", IME.GetInputCode("中国1", "B", 2));
            Assert.Equal("中国", IME.GetInputCode("中国", "B;--"));
        }

        [Fact]
        public void AgeInfoFromTheDatabase()
        {
            // Years count only once fully passed: 2007-01-10 to 2012-03-01 is 5 years, 2012-01-31
            // to 2012-03-01 is 1 month, and under a month gives days; the one-argument form
            // measures to today, and DateTime.MinValue gives an empty string.
            Assert.Equal("5岁", Times.GetAgeInfo(new DateTime(2007, 1, 10), new DateTime(2012, 3, 1)));
            Assert.Equal("1月", Times.GetAgeInfo(new DateTime(2012, 1, 31), new DateTime(2012, 3, 1)));
            Assert.Equal("12天", Times.GetAgeInfo(DateTime.Today.AddDays(-12)));
            Assert.Equal("", Times.GetAgeInfo(DateTime.MinValue));
            // GetDBTime must agree with the local clock to within one minute.
            Assert.True(Math.Abs((SystemInfo.DbData.GetDBTime() - DateTime.Now).TotalMinutes) < 1);
        }

        [Fact]
        public void ScalarsFailuresAndTransactions()
        {
            DbBase db = Db.Open();
            object value = "kept";
            // A query returning no rows reports false and leaves the ref value as it was, while a
            // NULL column reports true with DBNull; the generic form turns NULL into the type's
            // default, 0 for int.
            Assert.False(db.ExecuteScalar("SELECT COMPUTER_NAME FROM KTSYS_COMPUTER", null, ref value));
            Assert.Equal("kept", value);
            Assert.True(db.ExecuteScalar("SELECT NULL FROM DUAL", null, ref value));
            Assert.Equal(DBNull.Value, value);
            int number = 5;
            Assert.True(db.ExecuteScalar<int>("SELECT NULL FROM DUAL", null, ref number));
            Assert.Equal(0, number);

            // A failing statement returns -1 and puts the database message, naming the table, in
            // ErrorMessage; Retrieve reports the same failure with false.
            Assert.Equal(-1, db.ExecuteSql("INSERT INTO NO_SUCH_TABLE VALUES (1)", null));
            Assert.Contains("NO_SUCH_TABLE", db.ErrorMessage);
            DataTable table = new DataTable();
            Assert.False(db.Retrieve("SELECT * FROM NO_SUCH_TABLE", null, ref table));

            // The first commit ends any transaction left open; rolling back discards T1, and a
            // rollback after a commit has nothing to undo, so T2 stays.
            db.TransactionCommit();
            db.TransactionBegin();
            Assert.Equal(1, db.ExecuteSql("INSERT INTO KTSYS_COMPUTER (COMPUTER_CODE) VALUES ('T1')", null));
            db.TransactionRollback();
            Assert.False(db.IsExist("KTSYS_COMPUTER", "COMPUTER_CODE", "T1"));
            db.TransactionBegin();
            db.ExecuteSql("INSERT INTO KTSYS_COMPUTER (COMPUTER_CODE) VALUES ('T2')", null);
            db.TransactionCommit();
            db.TransactionRollback();
            Assert.True(db.IsExist("KTSYS_COMPUTER", "COMPUTER_CODE", "T2"));
        }
    }
}
