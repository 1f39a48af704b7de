namespace Kernel
{
    /// <summary>
    /// Message direction passed to the command factory: request is 0, response is 1.
    /// </summary>
    public enum Direct
    {
        /// <summary>
        /// 请求
        /// </summary>
        REQUEST = 0,
        /// <summary>
        /// 应答
        /// </summary>
        RESPONSE = 1
    }
}
