/*
 * Checks that Log and LogHelper write to KTSYS_LOG and KTSYS_ERROR, or to a local file, stamped
 * with the operator, computer and system code set in the constructor. The Rows helper flattens a
 * query result into space-joined fields and |-joined rows, so a whole table can be compared as one
 * string.
 */
using System;
using System.Data;
using System.IO;
using ObviNix.Common.DBBase;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class LogTests
    {
        public LogTests()
        {
            Db.Clear("KTSYS_LOG", "KTSYS_ERROR");
            SystemInfo.OperId = 7;
            SystemInfo.ComputerID = "PC01";
            SystemInfo.SystemCode = "OUTP";
        }

        [Fact]
        public void RunInfoAndErrors()
        {
            // Each writer stores a one-letter type: WriteRunInfo uses the X it is given, and the
            // system, window and button writers store S, W and B; ordering by INFO makes the
            // expected string fixed.
            Log.WriteRunInfo("X", "run");
            Log.WriteLogSysInfo("sys");
            Log.WriteLogWinInfo("win");
            Log.WriteLogBtnInfo("btn");
            DataTable rows = Db.Query("SELECT TYPE, INFO FROM KTSYS_LOG WHERE EMP_ID = 7 AND COMPUTER_CODE = 'PC01' ORDER BY INFO");
            Assert.Equal("B btn|X run|S sys|W win", Rows(rows));

            // An error row carries operator 7, computer PC01 and system OUTP ahead of object,
            // event and text, in the table's column order.
            Log.WriteError("Form1", "Save", "失败");
            Assert.Equal("7 PC01 OUTP Form1 Save 失败", Rows(Db.Query("SELECT * FROM KTSYS_ERROR")));
        }

        [Fact]
        public void LogHelperToTheDatabase()
        {
            // The shared instance logs as type S, and LogType.Warning maps to W; an exception goes
            // to KTSYS_ERROR with the constructor's object and event and the exception message in
            // the text.
            LogHelper.Instance.WriteLog("instance");
            new LogHelper("daily", "Form2").WriteLog(LogType.Warning, "named");
            new LogHelper(LogSaveType.Database, "daily", "Form2", "Print").WriteExp(new InvalidOperationException("boom"));
            Assert.Equal("S instance|W named", Rows(Db.Query("SELECT TYPE, INFO FROM KTSYS_LOG ORDER BY INFO")));
            DataTable error = Db.Query("SELECT ERROR_OBJECT, ERROR_EVENT, ERROR_TEXT FROM KTSYS_ERROR");
            Assert.Equal("Form2 Print", error.Rows[0][0] + " " + error.Rows[0][1]);
            Assert.Contains("boom", error.Rows[0][2].ToString());

            // The overload taking object, event and text adds a second error row.
            new LogHelper("daily").WriteExp("Form3", "Load", "explicit");
            Assert.Equal(2, Db.Query("SELECT * FROM KTSYS_ERROR").Rows.Count);
        }

        [Fact]
        public void LogHelperToALocalFile()
        {
            // The file takes the log name plus .log in the application base folder, and it is
            // deleted first so only this run's lines are counted.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localtest.log");
            File.Delete(file);
            LogHelper log = new LogHelper(LogSaveType.LocalFile, "localtest", "Form4");
            log.WriteLog(LogType.Warning, "first");
            log.WriteExp("Form5", "Click", "second");
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            // Each line ends with tab-separated type, object, event and message, the event left
            // empty when none was given; nothing reaches KTSYS_LOG in this mode.
            Assert.EndsWith("\tWarning\tForm4\t\tfirst", lines[0]);
            Assert.EndsWith("\tError\tForm5\tClick\tsecond", lines[1]);
            Assert.Empty(Db.Query("SELECT * FROM KTSYS_LOG").Rows);
        }

        private static string Rows(DataTable table)
        {
            string[] rows = new string[table.Rows.Count];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = string.Join(" ", table.Rows[i].ItemArray);
            return string.Join("|", rows);
        }
    }
}
