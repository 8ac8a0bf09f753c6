namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// Tokens of the messages about the vehicle link: lost over a cable (hard) or over Wi-Fi (soft), or connectivity changed.
    /// </summary>
    public static class NotificationMessageTokenStrings
    {
        public const string HardCommunicationLoss = "Hard Communication Loss";
        public const string SoftCommunicationLoss = "Soft Communication Loss";
        public const string ChangeConnectivity = "Change Connectivity";
    }
}
