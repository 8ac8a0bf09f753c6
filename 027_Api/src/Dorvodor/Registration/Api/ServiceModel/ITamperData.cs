using System;

namespace Dorvodor.Registration.Api.ServiceModel
{
    /// <summary>
    /// Holder of the server time against which the clock is checked for tampering.
    /// </summary>
    public interface ITamperData
    {
        DateTime ServerTime { get; set; }
    }
}
