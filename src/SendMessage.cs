/*
 * A value type carrying a message code and body, stamped with the time it was created.
 */
namespace ObviNix.Common.Base
{
    /// <summary>
    /// 消息
    /// </summary>
    public struct SendMessage
    {
        private string _Code;
        /// <summary>
        /// 消息代码
        /// </summary>
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        private string _Body;
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Body
        {
            get { return _Body; }
            set { _Body = value; }
        }
        private System.DateTime _SendTime;
        /// <summary>
        /// 接收时间
        /// </summary>
        public System.DateTime SendTime
        {
            get { return _SendTime; }
            set { _SendTime = value; }
        }
        public SendMessage(string code, string body)
        {
            _Code = code;
            _Body = body;
            // Only this constructor stamps the local time; default(SendMessage) has null Code and
            // Body and DateTime.MinValue.
            _SendTime = System.DateTime.Now;
        }
    }
}
