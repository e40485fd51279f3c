namespace ObviNix.Common.DBBase
{
    /// <summary>
    /// 远程ORACLE数据库访问
    /// </summary>
    public class DbRemoteOracle : DbOracleData
    {
    }
}
