namespace Dorvodor.Hds.Common.Entities
{
    /// <summary>
    /// Reason for Start Recording
    /// </summary>
    public enum StartRecordingReason
    {
        /// <summary>
        /// Start Recording occurred by user clicking on the Data Monitor Start Record button.
        /// </summary>
        User,

        /// <summary>
        /// Start Recording occurred as part of a HIL or Programming test
        /// </summary>
        Test,
    }
}
