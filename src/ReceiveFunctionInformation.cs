/*
 * Value type that pairs a code with an arbitrary body and the local time it was created;
 * MessageServer keeps these in its receive queue.
 */
using System;

namespace ObviNix.Common.Base
{
    public struct ReceiveFunctionInformation
    {
        private string _Code;
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        private object _Body;
        public object Body
        {
            get { return _Body; }
            set { _Body = value; }
        }
        private DateTime _ReceiveTime;
        public DateTime ReceiveTime
        {
            get { return _ReceiveTime; }
            set { _ReceiveTime = value; }
        }
        public ReceiveFunctionInformation(string code, object body)
        {
            _Code = code;
            _Body = body;
            // The constructor stamps DateTime.Now, while a default instance has null Code and Body
            // and DateTime.MinValue.
            _ReceiveTime = DateTime.Now;
        }
    }
}
