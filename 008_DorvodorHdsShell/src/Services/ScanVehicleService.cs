using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Utilities;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Xvds.Entities.AutoId;
using Dorvodor.Logger;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service for preconnect
    /// </summary>
    internal class ScanVehicleService : IScanVehicleService
    {
        /// <summary>
        /// Xvds autoId object
        /// </summary>
        private readonly IAutoId _xvdsAutoId;

        /// <summary>
        /// Connection service object
        /// </summary>
        private readonly IConnectionService _connectionService;

        /// <summary>
        /// VIN auto id item
        /// </summary>
        private List<AutoIdItem> _vinAutoIdItems;

        /// <summary>
        /// Event handler for when the pre connect is done
        /// </summary>
        private ScanVehicleEventHandler _scanVehicleStateChangedEvent;
        private List<AutoIdItem> _uniqueIdBasedAutoIdItems;

        /// <summary>
        /// String to track pre connect validation
        /// </summary>
        private string _smartConnectValidation;

        /// <summary>
        /// Pre connect scan mode
        /// </summary>
        private AutoIdScanMode _smartConnectScanMode;

        /// <summary>
        /// State of the pre connect.
        /// </summary>
        private ScanVehicleState _scanVehicleState;

        /// <summary>
        /// Value to track the vin
        /// </summary>
        private string _vin;

        ///<summary>
        /// Value to track if the VIN is a valid VIN
        ///</summary>
        private bool _vinValid;

        /// <summary>
        /// Event hander
        /// </summary>
        public event ScanVehicleEventHandler ScanVehicleStateChanged;

        /// <summary>
        /// Defines the auto id item list
        /// </summary>
        public List<AutoIdItem> AutoIdItems { get; private set; }

        /// <summary>
        /// Rp1210 implementation.
        /// this was added to support jServer implementation
        /// </summary>
        public string Rp1210Implementation { get; set; }

        /// <summary>
        /// defines the scan mode
        /// </summary>
        public AutoIdScanMode ScanMode { get; private set; }

        /// <summary>
        /// Defines the PreConnect state
        /// </summary>
        public ScanVehicleState ScanState { get; private set; }

        /// <summary>
        /// Defines the Vin value
        /// </summary>
        public string Vin { get; private set; }

        ///<summary>
        /// Defines if the Vin is a valid Vin
        ///</summary>
        public bool VinIsValid { get; private set; }
    }
}
