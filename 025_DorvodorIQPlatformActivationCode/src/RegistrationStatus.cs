namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// Application registration status.
    /// </summary>
    public enum RegistrationStatus: short
    {
        /// <summary>
        /// Unknown status.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Evaluation status.
        /// </summary>
        Evaluation = 0,

        /// <summary>
        /// Registered status.
        /// </summary>
        Registered = 1,

        /// <summary>
        /// Dormantly registered status.
        /// </summary>
        DormantRegistered = 2,

        /// <summary>
        /// Dormant status.
        /// </summary>
        Dormant = 3,

        /// <summary>
        /// Application is not installed.
        /// </summary>
        NotInstalled = 4,
    }
}
