using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.Entities;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using Dorvodor.Hds.Common.GlobalSettings;
using Dorvodor.Hds.Shell.Common;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
    internal class ModuleService : IModuleService
    {
        /// <summary>
        /// Xvds object for interfacing with XVDS
        /// </summary>
        private readonly IXvdsClient _xvdsClient;

        /// <summary>
        /// Settings service object
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Summary report clean up service object
        /// </summary>
        private readonly IVehicleSummaryReportCleanupService _vehicleSummaryReportCleanupService;

        /// <summary>
        /// Mutex for saving data
        /// </summary>
        private Mutex _mutex;

        /// <summary>
        /// A string for the VIN
        /// </summary>
        private string _vin;

        /// <summary>
        /// Data category counts
        /// </summary>
        private Dictionary<string, int> _dataCategoryCounts;

        /// <summary>
        /// Event lsiteners for vin change
        /// </summary>
        private EventHandler _vinChangedEvent;

        /// <summary>
        /// Do we have high resolution data enabled?
        /// </summary>
        private bool _highResEnabled;

        /// <summary>
        /// Path to save the high resolution data
        /// </summary>
        private string _highResPath;

        /// <summary>
        /// Track the current category selected
        /// </summary>
        private IXvdsCategory _selectedDataCategory;

        /// <summary>
        /// Category for the group position
        /// </summary>
        private string _groupPositionCategory;

        /// <summary>
        /// Events listener for the vin changed
        /// </summary>
        public event EventHandler VinChanged;

        /// <summary>
        /// Service will return a bool value to indicate if high-res was checked in configuration settings
        /// </summary>
        public bool HighResolutionDataEnabled
        {
            get { return _highResEnabled; }
            private set { _highResEnabled = value; }
        }

        /// <summary>
        /// Service will return path to high-res save location
        /// </summary>
        public string HighResPath
        {
            get { return _highResPath; }
            private set { _highResPath = value; }
        }

        /// <summary>
        /// Defines the last dataCategory selected
        /// </summary>
        public IXvdsCategory SelectedDataCategory
        {
            get { return _selectedDataCategory; }
            set
            {
                _selectedDataCategory = value;
            }
        }

        /// <summary>
        /// Variable that defines the Vehicle ID
        /// </summary>
        public string VehicleId { get; set; }

        /// <summary>
        /// Variable that defines the Vin value
        /// </summary>
        public string Vin
        {
            get { return _vin; }
            set { _vin = value; }
        }
    }
}
