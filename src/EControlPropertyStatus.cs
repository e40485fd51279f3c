namespace ObviNix.Common.Base
{
    /// <summary>
    /// 关于Control 的属性枚举
    /// </summary>
    public enum EControlPropertyStatus
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 隐藏
        /// </summary>
        Hide,
        /// <summary>
        /// 只读
        /// </summary>
        Read,
        /// <summary>
        /// 可写
        /// </summary>
        Write
    }
}
