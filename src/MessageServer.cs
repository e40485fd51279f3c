/*
 * Holds two queues, one of ReceiveFunctionInformation and one of SendMessage, plus an
 * EMessageStatus. The constructor starts with empty queues and status None, and the setters let
 * callers replace either queue outright.
 */
using System.Collections.Generic;

namespace ObviNix.Common.Base
{
    public class MessageServer
    {
        private Queue<ReceiveFunctionInformation> receiveFunctionInformation;
        private Queue<SendMessage> sendMessage;
        private EMessageStatus messageStatus;

        public MessageServer()
        {
            MessageStatus = EMessageStatus.None;
            SendMessage = new Queue<SendMessage>();
            ReceiveFunctionInformation = new Queue<ReceiveFunctionInformation>();
        }

        public Queue<ReceiveFunctionInformation> ReceiveFunctionInformation
        {
            get { return receiveFunctionInformation; }
            set { receiveFunctionInformation = value; }
        }


        public Queue<SendMessage> SendMessage
        {
            get { return sendMessage; }
            set { sendMessage = value; }
        }


        public EMessageStatus MessageStatus
        {
            get { return messageStatus; }
            set { messageStatus = value; }
        }
    }
}
