/*
 * Stores a server time for ITamperData through explicit implementation, so it is read and set only
 * through that interface.
 */
namespace Dorvodor.Registration.Api
{
    using ServiceModel;
    using System;

    public class NullTamperData : ITamperData
    {
        private DateTime serverTime;

        #region ITamperData implementation

        DateTime ITamperData.ServerTime { get => this.serverTime; set => this.serverTime = value; }

        #endregion
    }
}
