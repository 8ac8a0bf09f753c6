namespace Dorvodor.Xvds
{
    /// <summary>
    /// Indicates the type of message referenced by a <see cref="GeneralMessageArgs"/> event.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// The message references some undefined item.
        /// </summary>
        None = 0,
        /// <summary>
        /// The message is related to an <see cref="IXvdsDatapoint"/> instance.
        /// </summary>
        Datapoint = 1,
        /// <summary>
        /// The message is related to an <see cref="IXvdsFaultCode"/> instance.
        /// </summary>
        FaultCode = 2
    }
}
