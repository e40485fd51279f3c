namespace ObviNix.Common.Base
{
    /// <summary>
    /// 日志保存类型
    /// </summary>
    public enum LogSaveType
    {
        /// <summary>
        /// 保存在本地
        /// </summary>
        LocalFile,
        /// <summary>
        /// 保存在数据库中
        /// </summary>
        Database
    }
}
