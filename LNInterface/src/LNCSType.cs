namespace LNInterface
{
    /// <summary>
    /// 把具体处理过程放在外面进行事件委托调用的模式
    /// </summary>
    /// <param name="sender">this</param>
    /// <param name="eventName">事件名</param>
    /// <param name="e">参数</param>
    /// <returns>返回信息</returns>
    public delegate LReturn LCommonEventHandler(object sender, string eventName, LEventArgs e);

    /// <summary>
    /// 指定发送的文本类型
    /// </summary>
    public enum LEmailPushMode
    {
        /// <summary>
        /// 纯文本
        /// </summary>
        Text,
        /// <summary>
        /// Html文本
        /// </summary>
        Html
    }
}
