/*
 * Oracle flavour of DbBase: uses the provider registered as Oracle.ManagedDataAccess.Client, reads
 * SYSDATE and binds parameters by name.
 */
using System.Data.Common;
using System.Reflection;

namespace ObviNix.Common.DBBase
{
    /// <summary>
    /// ORACLE数据库访问
    /// </summary>
    public class DbOracleData : DbBase
    {
        public DbOracleData()
            : base("Oracle.ManagedDataAccess.Client")
        {
        }

        protected override string DBTimeSql
        {
            get { return "SELECT SYSDATE FROM DUAL"; }
        }

        //参数按名称绑定
        protected override void PrepareCommand(DbCommand cmd)
        {
            // Through reflection this builds without the provider's assembly; a command type
            // lacking BindByName is left unchanged.
            PropertyInfo bindByName = cmd.GetType().GetProperty("BindByName");
            if (bindByName != null)
                bindByName.SetValue(cmd, true, null);
        }
    }
}
