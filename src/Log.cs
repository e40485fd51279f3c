/*
 * Writes run records and error records to database tables through SystemInfo.DbData with named
 * parameters. Each row is stamped with the current operator ID and machine ID from SystemInfo, so
 * SystemInfo must be set up first.
 */
using ObviNix.Common.DBBase;

namespace ObviNix.Common.Base
{
    /// <summary>
    /// 系统日志,包括运行日志、窗口日志、操作日志,每天记得定时清除。
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// 一般的运行记录日志
        /// </summary>
        /// <param name="type">日志类型：S--系统运行|B--按钮操作</param>
        /// <param name="info">日志信息</param>
        public static void WriteRunInfo(string type, string info)
        {
            // Insert failures are swallowed, so a failed log write does not interrupt the caller.
            try
            {
                string sql = "INSERT INTO KTSYS_LOG (EMP_ID, TYPE ,COMPUTER_CODE ,INFO) VALUES (:userid, :type ,:node ,:info)";
                DataParamCol Paramlist = new DataParamCol();
                Paramlist.AddBatch("userid", SystemInfo.OperId, "type", type, "node", SystemInfo.ComputerID, "info", info);
                SystemInfo.DbData.ExecuteSql(sql, Paramlist);
            }
            catch { }
        }
        /// <summary>
        /// These three wrappers fix the type code: S for system, W for window and B for button.
        /// </summary>
        public static void WriteLogSysInfo(string info)
        {
            WriteRunInfo("S", info);
        }
        public static void WriteLogWinInfo(string info)
        {
            WriteRunInfo("W", info);
        }
        public static void WriteLogBtnInfo(string info)
        {
            WriteRunInfo("B", info);
        }
        /// <summary>
        /// 记录程序异常日志
        /// </summary>
        /// <param name="objectname">对象名称</param>
        /// <param name="eventname">方法名称</param>
        /// <param name="info">错误内容</param>
        public static void WriteError(string objectname, string eventname, string info)
        {

            // Rolling back first discards uncommitted work from the failed operation before the
            // error row is written. An exception from the rollback itself is not caught here.
            SystemInfo.DbData.TransactionRollback(); //中断报错之前的操作
            string sql = @"INSERT INTO KTSYS_ERROR ( EMP_ID, COMPUTER_CODE, SYSTEM_CODE,  ERROR_OBJECT,  ERROR_EVENT,  ERROR_TEXT)                 VALUES(:emp_id, :node, :system_code, :eobject     , :eevent     , :info      ) ";

            DataParamCol Paramlist = new DataParamCol();
            Paramlist.AddBatch("emp_id", SystemInfo.OperId, "node", SystemInfo.ComputerID
                , "system_code", SystemInfo.SystemCode, "eobject", objectname, "eevent", eventname, "info", info);
            try
            {
                SystemInfo.DbData.ExecuteSql(sql, Paramlist);
            }
            catch { }
        }

    }
}
