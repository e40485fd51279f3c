namespace ObviNix.Common.Base
{
    /// <summary>
    /// 消息的枚举
    /// </summary>
    public enum EMessageStatus
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 已经下线
        /// </summary>
        Disconnect,
        /// <summary>
        /// 等待呼叫
        /// </summary>
        Wait,
        /// <summary>
        /// 已经出队
        /// </summary>
        Call,
        /// <summary>
        /// 没有下线的呼叫器
        /// </summary>
        New
    }
}
