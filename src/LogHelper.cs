/*
 * LogHelper sets up a LogService whose inherited _log writer is either the base class's local
 * logger or a DbLogger, depending on the constructor. DbLogger copies the operator, computer and
 * system codes from SystemInfo once, at construction, and writes ordinary messages to KTSYS_LOG
 * and exceptions to KTSYS_ERROR through SystemInfo.DbData. Exception logging rolls back the shared
 * connection's pending transaction before inserting and commits afterwards, so it affects any
 * other work on that connection.
 */
using System;
using ObviNix.Common.DBBase;

namespace ObviNix.Common.Base
{
    /// <summary>
    /// 日志操作
    /// </summary>
    public class LogHelper : ObviNix.Common.DBBase.LogService
    {
        /// <summary>
        /// Shared instance built by the private constructor: a DbLogger with empty names, whose
        /// enable flags are not set here.
        /// </summary>
        public static readonly LogHelper Instance = new LogHelper();

        private LogHelper()
        {
            InitDbLog();
        }

        public LogHelper(LogSaveType saveType, string name, string objname, string evename)
        {
            //初始化日志记录器
            if (saveType == LogSaveType.LocalFile)
            {
                // LocalFile hands the names to the base class's InitLog; a saveType other than
                // LocalFile or Database sets no logger in this constructor.
                base.InitLog(name, objname, evename);
            }
            else if (saveType == LogSaveType.Database)
            {
                InitDbLog(name, objname, evename);
            }
        }

        /// <summary>
        /// The shorter constructors chain down with empty strings for the missing names.
        /// </summary>
        public LogHelper(LogSaveType saveType, string name, string objname)
            : this(saveType, name, objname, "")
        {
        }

        public LogHelper(LogSaveType saveType, string name)
            : this(saveType, name, "")
        {
        }


        /// <summary>
        /// Constructors without a LogSaveType always log to the database.
        /// </summary>
        public LogHelper(string name, string objname, string evename)
        {
            InitDbLog(name, objname, evename);
        }

        public LogHelper(string name, string objname)
            : this(name, objname, "")
        {
        }

        public LogHelper(string name)
            : this(name, "")
        {
        }

        private void InitDbLog(string logname, string objectname, string eventname)
        {
            _log = new DbLogger(logname, objectname, eventname);
            // Unlike the parameterless path, the named DbLogger has both message and exception
            // logging switched on.
            _log.EnableLog = true;
            _log.EnableExp = true;
        }

        private void InitDbLog(string logname, string objectname)
        {
            InitDbLog(logname, objectname, "");
        }

        private void InitDbLog(string logname)
        {
            InitDbLog(logname, "");
        }


        private void InitDbLog()
        {
            _log = new DbLogger();
        }

    }

    internal class DbLogger : LogBase
    {
        public DbLogger()
            : this("", "", "")
        {
        }

        public DbLogger(string logname, string objectname, string eventname)
        {
            // The SystemInfo values are copied now, so a later operator change does not show up in
            // records written by this logger.
            this._operId = SystemInfo.OperId;
            this._computerId = SystemInfo.ComputerID;
            this._systemCode = SystemInfo.SystemCode;

            _logName = logname;

            _objectName = objectname;

            _eventName = eventname;
        }

        public override void WriteLog<T>(T info)
        {
            // Generic messages are logged at Information level, using the value's ToString.
            WriteLog(LogType.Information, info.ToString());
        }

        public override void WriteLog(LogType type, string info)
        {
            string logtype = "";
            // Each LogType maps to a one-letter code stored in TYPE: Information is S, Warning W,
            // Debug B, and every other value O.
            switch (type)
            {
                case LogType.Information:
                    logtype = "S";
                    break;
                case LogType.Warning:
                    logtype = "W";
                    break;
                case LogType.Debug:
                    logtype = "B";
                    break;
                default:
                    logtype = "O";
                    break;
            }

            try
            {
                string sql = "INSERT INTO KTSYS_LOG (EMP_ID, TYPE ,COMPUTER_CODE ,INFO) " +
                            "VALUES (:userid, :type ,:node ,:info)";

                DataParamCol param = new DataParamCol();
                // AddBatch receives alternating parameter names and values, matching the :userid,
                // :type, :node and :info placeholders.
                param.AddBatch(new object[] { 
                    "userid", _operId ,
                    "type",logtype,
                    "node",_computerId,
                    "info",info});
                 
                SystemInfo.DbData.ExecuteSql(sql, param);
            }
            catch(Exception exp)
            {
                // Only the original message is carried into the new exception, after a Chinese
                // prefix.
                throw new Exception("记录日志到数据库出错，" + exp.Message);
            }
        }

        //将异常记录到数据库
        public override void WriteExp<T>(T exp)
        {
            // An empty object or event name is stored as a single space.
            string objectname = _objectName == "" ? " " : _objectName;
            string eventname = _eventName == "" ? " " : _eventName;
            WriteExp(objectname, eventname, exp.ToString());
        }

        //将异常记录到数据库
        public override void WriteExp(string objectname, string eventname, string info)
        {
            //首先将数据库中的任何错误回滚防止出现死循环
            SystemInfo.DbData.TransactionRollback();

            string sql = "INSERT INTO KTSYS_ERROR ( " +
                            "   EMP_ID, " +
                            "   COMPUTER_CODE, " +
                            "   SYSTEM_CODE, " +
                            "   ERROR_OBJECT, " +
                            "   ERROR_EVENT, " +
                            "   ERROR_TEXT " +
                            ") " +
                            "VALUES" +
                            "(:emp_id, :node, :system_code, :eobject, :eevent, :info) ";

            DataParamCol param = new DataParamCol();
            param.AddBatch(new object[] { 
                    "emp_id", _operId ,
                    "node",_computerId,
                    "system_code",_systemCode,
                    "eobject",objectname,
                    "eevent",eventname,
                    "info",info});

            try
            {
                // Insert and commit are tried together. If either fails, the transaction is rolled
                // back and the failure is swallowed, so database errors in the insert do not leave
                // WriteExp.
                SystemInfo.DbData.ExecuteSql(sql, param);
                SystemInfo.DbData.TransactionCommit();
            }
            catch
            {
                SystemInfo.DbData.TransactionRollback();
            }
        }
    }
}
