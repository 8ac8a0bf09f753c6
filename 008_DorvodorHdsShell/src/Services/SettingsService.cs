using System.Collections.Generic;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Media;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Common;
using static Dorvodor.Hds.Shell.Properties.Settings;
using static Dorvodor.Hds.Shell.Utilities.UIUtility;
using System;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service to handle getting and setting the settings
    /// </summary>
    internal class SettingsService : ISettingsService
    {
        /// <summary>
        /// Dictionary for the application settings
        /// </summary>
        private Dictionary<string, object> _applicationSettings = new Dictionary<string, object>();

        /// <summary>
        /// Dictionary for the user settings
        /// </summary>
        private Dictionary<string, object> _userSettings = new Dictionary<string, object>();

        /// <summary>
        /// Event to tract the settings
        /// </summary>
        private EventHandler _onSaved;

        /// <summary>
        /// Event to notify the GLobalUserSettings controller that an update is avaliable.
        /// </summary>
        public event EventHandler Saved;

        /// <summary>
        /// Wrapper for the company name
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        ///  Wrapper for the company account number
        /// </summary>
        public string CompanyAccountNumber { get; set; }

        /// <summary>
        ///  Wrapper for the company location code
        /// </summary>
        public string CompanyLocationCode { get; set; }

        /// <summary>
        ///  Wrapper for the company logo
        /// </summary>
        public ImageSource CompanyLogo { get; set; }

        /// <summary>
        ///  Wrapper for the company logo byte array
        /// </summary>
        public byte[] CompanyLogoBytes => ImageSourceToBytes(CompanyLogo as BitmapSource);

        /// <summary>
        ///  Wrapper for the company address
        /// </summary>
        public string CompanyAddress { get; set; }

        /// <summary>
        /// Wrapper for the company city
        /// </summary>
        public string CompanyCity { get; set; }

        /// <summary>
        /// Wrapper for the company state
        /// </summary>
        public string CompanyState { get; set; }

        /// <summary>
        ///  Wrapper for the company zip code
        /// </summary>
        public string CompanyZip { get; set; }

        /// <summary>
        ///  Wrapper for the company country
        /// </summary>
        public string CompanyCountry { get; set; }

        /// <summary>
        ///  Wrapper for the company phone number
        /// </summary>
        public string CompanyPhone { get; set; }

        /// <summary>
        /// Wrapper for the company website
        /// </summary>
        public string CompanyWebsite { get; set; }

        /// <summary>
        /// Wrapper for the owner info validity boolean
        /// </summary>
        public bool OwnerInfoValid { get; }

        /// <summary>
        /// Wrapper for the RC username
        /// </summary>
        public string RepairConnectUsername { get; set; }

        /// <summary>
        /// Wrapper for the RC password
        /// </summary>
        public string RepairConnectPassword { get; set; }

        /// <summary>
        /// Wrapper for the units
        /// </summary>
        public bool UseMetricUnits { get; set; }

        /// <summary>
        /// Wrapper for the most recently used LMT vehicle in freeze frame
        /// </summary>
        public string LastLmtVehicleSelected { get; set; }

        /// <summary>
        /// Wrapper for the vehicle reports path
        /// </summary>
        public string VehicleReportsPath { get; }

        /// <summary>
        /// Wrapper for the log file path
        /// </summary>
        public string ActivityLogPath { get; }

        /// <summary>
        /// Wrapper for the recording file path
        /// </summary>
        public string RecordingFilePath { get; }
    }
}
