using System;
using System.ServiceModel;
using Renrizo.RepairConnect.Sdk.ServiceProxy;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using Dorvodor.Xvds;
using Vehicle = Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Vehicle;
using System.Net.Security;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// RepairConnect Service layer for communicating with the RepairConnect SDK
    /// </summary>
    internal class RepairConnectBase
    {
        /// <summary>
        /// Event handler for sessions expiring.
        /// This is static because IRepairConnectService and IRepairConnectFaultService communicate
        /// with disparate RepairConnectBase objects yet share the same session.
        /// </summary>
        private static EventHandler _onSessionExpired;
        /// <summary>
        /// This field tracks the Component for a fault. It is set in FetchComponentFault and GetFaultCode.
        /// </summary>
        private Component _component;
        /// <summary>
        /// This field tracks the FaultCode and RC component for a fault. It is only
        /// used on the FaultViewed call.
        /// </summary>
        private RepairConnectFault _repairConnectFault;
        private string _ssoRedirect;
        private int _revisionNumber;
        private Vehicle _vehicle;

        /// <summary>
        /// Event called when session has expired and client needs to relogin
        /// </summary>
        public static event EventHandler SessionExpired;
    }
}
