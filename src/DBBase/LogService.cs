/*
 * Logging is split in two. LogService holds one LogBase and forwards log and exception calls to it
 * only while EnableLog or EnableExp is on. The only logger here, FileLogger, appends tab-separated
 * lines to logname.log in the program's base directory. _log starts null, so a subclass must call
 * InitLog before any Write call.
 */
using System;
using System.IO;

namespace ObviNix.Common.DBBase
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// 信息
        /// </summary>
        Information,
        /// <summary>
        /// 警告
        /// </summary>
        Warning,
        /// <summary>
        /// 调试
        /// </summary>
        Debug,
        /// <summary>
        /// 错误
        /// </summary>
        Error
    }

    /// <summary>
    /// 日志记录器基类
    /// </summary>
    public abstract class LogBase
    {
        protected int _operId;
        protected string _computerId;
        protected string _systemCode;
        protected string _logName;
        protected string _objectName;
        protected string _eventName;

        /// <summary>
        /// Both switches default to on; LogService checks them, and FileLogger itself does not.
        /// </summary>
        private bool enableLog = true;
        /// <summary>
        /// 是否记录日志
        /// </summary>
        public bool EnableLog
        {
            get { return enableLog; }
            set { enableLog = value; }
        }

        private bool enableExp = true;
        /// <summary>
        /// 是否记录异常
        /// </summary>
        public bool EnableExp
        {
            get { return enableExp; }
            set { enableExp = value; }
        }

        public virtual void WriteLog<T>(T info)
        {
            // The generic form logs info.ToString() as an Information entry, so a null info
            // throws.
            WriteLog(LogType.Information, info.ToString());
        }

        public abstract void WriteLog(LogType type, string info);

        public abstract void WriteExp<T>(T exp);

        public abstract void WriteExp(string objectname, string eventname, string info);
    }

    /// <summary>
    /// 日志服务,交给具体的日志记录器
    /// </summary>
    public class LogService
    {
        protected LogBase _log;

        /// <summary>
        /// 初始化本地文件日志:程序目录下的 logname.log
        /// </summary>
        protected void InitLog(string logname, string objectname, string eventname)
        {
            _log = new FileLogger(logname, objectname, eventname);
        }

        public void WriteLog<T>(T info)
        {
            if (_log.EnableLog)
                _log.WriteLog(info);
        }

        public void WriteLog(LogType type, string info)
        {
            if (_log.EnableLog)
                _log.WriteLog(type, info);
        }

        public void WriteExp<T>(T exp)
        {
            if (_log.EnableExp)
                _log.WriteExp(exp);
        }

        public void WriteExp(string objectname, string eventname, string info)
        {
            if (_log.EnableExp)
                _log.WriteExp(objectname, eventname, info);
        }
    }

    /// <summary>
    /// 本地文件日志,每次记录追加一行:时间、类型、对象、事件、内容
    /// </summary>
    internal class FileLogger : LogBase
    {
        public FileLogger(string logname, string objectname, string eventname)
        {
            _logName = logname;
            _objectName = objectname;
            _eventName = eventname;
        }

        public override void WriteLog(LogType type, string info)
        {
            WriteLine(type, _objectName, _eventName, info);
        }

        /// <summary>
        /// For an Exception, ToString gives type, message and stack trace, written as one Error
        /// entry under the logger's own object and event names.
        /// </summary>
        public override void WriteExp<T>(T exp)
        {
            WriteExp(_objectName, _eventName, exp.ToString());
        }

        public override void WriteExp(string objectname, string eventname, string info)
        {
            WriteLine(LogType.Error, objectname, eventname, info);
        }

        private void WriteLine(LogType type, string objectname, string eventname, string info)
        {
            // File.AppendAllText creates the file when it is missing and throws to the caller when
            // it cannot write; nothing here catches that.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _logName + ".log");
            // Fields in order: time to the second, the LogType name, object, event, then info;
            // tabs or line breaks inside info are written as they are.
            File.AppendAllText(file, string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), type, objectname, eventname, info) + Environment.NewLine);
        }
    }
}
