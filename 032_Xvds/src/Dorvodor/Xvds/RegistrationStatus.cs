namespace Dorvodor.Xvds
{
    /// <summary>
    /// Indicates the license registration status of an XVDS module.
    /// </summary>
    public enum RegistrationStatus : short
    {
        /// <summary>
        /// The status is not known or available to the caller.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// The values are stored as short; Unknown is -1 and lies outside the 0 to 4 range a module
        /// reports.
        /// </summary>
        Evaluation = 0,
        Registered = 1,
        DormantRegistered = 2,
        Dormant = 3,
        NotInstalled = 4
    }
}
