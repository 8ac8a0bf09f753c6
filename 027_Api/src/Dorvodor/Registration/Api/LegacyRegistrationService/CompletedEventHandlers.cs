namespace Dorvodor.Registration.Api.LegacyRegistrationService
{
    using System.ComponentModel;

    public delegate void RegistrationCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void isValidRegistrationCompletedEventHandler(object sender, isValidRegistrationCompletedEventArgs e);
    public delegate void registerSoftwareCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void registerUserCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void releaseSoftwareLicenseCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void InvalidateSoftwareLicenseCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void isConnectedCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void getUpdatesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void GetAllUpdatesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void renewActivationKeyCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void getServerTimeCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void checkClockResetCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}
