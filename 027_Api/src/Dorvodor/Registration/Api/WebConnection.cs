namespace Dorvodor.Registration.Api
{
    using System;
    using ServiceModel;

    /// <summary>
    /// Access to the website (web APIs) 
    /// </summary>
    internal partial class WebConnection : IDisposable
    {
        private IRegistration registrationServiceClient;
    }
}
