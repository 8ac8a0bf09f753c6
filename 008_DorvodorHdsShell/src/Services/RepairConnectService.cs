using System.Collections.Generic;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.RepairConnect;
using Renrizo.Sdk.DataServices.RepairConnect.Models;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Holds repair information state: the selected component and fault, the identified vehicle and
    /// its system types, plus endpoints and content settings.
    /// </summary>
    public class RepairConnectService : IRepairConnectService
    {
        #region Attributes
        /// <summary>
        /// Format placeholders: {0} is the stylesheet href, {1} the body markup. The body disables
        /// the right-click menu. Literal braces in any added markup must be doubled for
        /// string.Format.
        /// </summary>
        private const string HtmlPageTemplate = "<meta http-equiv='Content-Type' content='text/html; charset=utf-8' /><html><head><link rel='stylesheet' type='text/css' href='{0}'></head><body class='ui-widget-content' oncontextmenu='return false;'>{1}</body></html>";

        private readonly IM1AuthService authService;

        private readonly ILogService logService;

        private readonly M1RepairConnectHttpClient repairConnectHttpClient;

        private readonly string contentPath;

        private readonly string[] contentKeys;

        /// <summary>
        /// Also held as five separate fields below; both forms are kept in this class.
        /// </summary>
        private M1Endpoint[] endpoints;

        private M1Endpoint endpoint1;

        private M1Endpoint endpoint2;

        private M1Endpoint endpoint3;

        private M1Endpoint endpoint4;

        private M1Endpoint endpoint5;

        private ComponentModel component;

        private RepairConnectFault repairConnectFault;

        /// <summary>
        /// Null until a vehicle has been identified.
        /// </summary>
        private IdentifiedM1Vehicle identifiedM1VehicleDetails;

        private List<SystemTypes> truckDiagnosticsSystemTypes;
        #endregion

        #region Properties
        public ComponentModel Component
        {
            get
            {
                return component;
            }
            set
            {
                component = value;
            }
        }

        public RepairConnectFault RepairConnectFault
        {
            get
            {
                return repairConnectFault;
            }
            set
            {
                repairConnectFault = value;
            }
        }

        public IdentifiedM1Vehicle IdentifiedM1VehicleDetails
        {
            get
            {
                return identifiedM1VehicleDetails;
            }
            set
            {
                identifiedM1VehicleDetails = value;
            }
        }

        public List<SystemTypes> TruckDiagnosticsSystemTypes
        {
            get
            {
                return truckDiagnosticsSystemTypes;
            }
            set
            {
                truckDiagnosticsSystemTypes = value;
            }
        }
        #endregion
    }
}
