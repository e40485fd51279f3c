/*
 * SQL Server flavour of DbBase: uses System.Data.SqlClient, reads GETDATE() and rewrites :name
 * placeholders to @name.
 */
using System.Data.Common;
using System.Text.RegularExpressions;

namespace ObviNix.Common.DBBase
{
    /// <summary>
    /// SQL SERVER数据库访问
    /// </summary>
    public class DbSqlData : DbBase
    {
        public DbSqlData()
            : base("System.Data.SqlClient")
        {
        }

        protected override string DBTimeSql
        {
            get { return "SELECT GETDATE()"; }
        }

        //参数 :name 改为 @name
        protected override void PrepareCommand(DbCommand cmd)
        {
            // A colon after a colon or word character stays, so "12:30" and "a::b" are kept while
            // ":id" becomes "@id".
            cmd.CommandText = Regex.Replace(cmd.CommandText, @"(?<![:\w]):(\w+)", "@$1");
            foreach (DbParameter param in cmd.Parameters)
                param.ParameterName = "@" + param.ParameterName;
        }
    }
}
