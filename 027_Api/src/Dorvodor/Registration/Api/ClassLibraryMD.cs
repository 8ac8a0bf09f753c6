namespace Dorvodor.Registration.Api
{
    /// <summary>
    /// Activation status of the PCS.
    /// </summary>
    public enum ActivationStatus
    {
        /// <summary>
        /// Everything is OK, Soft Check-in is done, Activation is valid
        /// </summary>
        Valid,
        /// <summary>
        /// Activation is not OK, software is deactivated
        /// </summary>
        NotValid,
        /// <summary>
        /// Activation is valid, but the application cannot be 
        /// launched because was not performed soft check-in 
        /// </summary>
        WarningCheckin,
        /// <summary>
        /// Activation is valid, but the application cannot be 
        /// launched because the subscription need to be renew
        /// in order to have an active subscription 
        /// </summary>
        WarningSubscription,
        /// <summary>
        /// Activation has been expired, license agreement need to be renewed
        /// </summary>
        Expired,
    }

    /// <summary>
    /// Configuration of the buttons 
    /// </summary>
    public enum ButtonConfig
    {
        /// <summary>
        /// No buttons should be added
        /// </summary>
        None,
        /// <summary>
        /// Yes and No buttons should be added
        /// </summary>
        YesNo,
        /// <summary>
        /// OK button should be added
        /// </summary>
        OK,
        /// <summary>
        /// Cancel button should be added
        /// </summary>
        Cancel,
    }
}
