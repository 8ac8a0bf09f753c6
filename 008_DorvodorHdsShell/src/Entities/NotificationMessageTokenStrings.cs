namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// Tokens of the messages sent through the messenger with a value.
    /// </summary>
    public static partial class NotificationMessageTokenStrings
    {
        public const string HardCommunicationLoss = "Hard Communication Loss";
        public const string SoftCommunicationLoss = "Soft Communication Loss";
        public const string ChangeConnectivity = "Change Connectivity";
    }

    /// <summary>
    /// An event's one value.
    /// </summary>
    public partial class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
