/*
 * Shared by every database test class: Open reconnects through SystemInfo when needed, while Exec
 * and Query run SQL with named parameters and fail the test with the library's error message
 * whenever a call reports failure. The assembly attribute turns off parallel runs, because every
 * class shares the static SystemInfo.DbData connection and clears the same tables.
 */
using System.Data;
using ObviNix.Common.DBBase;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObviNix.Common.Base.Tests
{
    /// <summary>
    /// Rows for the database tests, written through the library's own access to the stand-in.
    /// </summary>
    internal static class Db
    {
        public static DbBase Open()
        {
            // The open connection is reused and only rebuilt when it was never made or has closed;
            // since DbBaseTests switches database types, this puts ORACLE back.
            if (SystemInfo.DbData == null || !SystemInfo.DbData.IsOpen)
                SystemInfo.SetDBBase("ORACLE");
            Assert.True(SystemInfo.DbData.IsOpen, SystemInfo.DbData.ErrorMessage);
            return SystemInfo.DbData;
        }

        public static void Clear(params string[] tables)
        {
            foreach (string table in tables)
                Exec("DELETE FROM " + table);
        }

        /// <summary>
        /// Arguments alternate name then value, e.g. ("n", name, "v", value) for :n and :v;
        /// ExecuteSql returns -1 on failure, so a statement that touches zero rows still passes.
        /// </summary>
        public static void Exec(string sql, params object[] nameValuePairs)
        {
            DataParamCol param = new DataParamCol();
            param.AddBatch(nameValuePairs);
            Assert.True(Open().ExecuteSql(sql, param) >= 0, SystemInfo.DbData.ErrorMessage);
        }

        public static DataTable Query(string sql, params object[] nameValuePairs)
        {
            DataParamCol param = new DataParamCol();
            param.AddBatch(nameValuePairs);
            DataTable table = new DataTable();
            // Retrieve fills the table through the ref argument and returns false on failure.
            Assert.True(Open().Retrieve(sql, param, ref table), SystemInfo.DbData.ErrorMessage);
            return table;
        }
    }
}
