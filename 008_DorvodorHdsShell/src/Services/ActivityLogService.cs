using System;
using System.Collections.Generic;
using System.Xml;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.IQ.Platform;
using Dorvodor.Xvds;
using Timer = System.Timers.Timer;


namespace Dorvodor.Hds.Shell.Services
{
    public class ActivityLogService : IActivityLogService
    {
        public const string ActivityLogIndexFileName = "ActivityLogIndexFile.xml";

        private const String ROOT = "ActivityLogs";
        private const String ACTIVITYLOGSESSION = "ActivityLogSessions";
        /// <summary>
        /// Format for date/time values as strings
        /// </summary>
        private const String DATETIMESTRINGFORMAT = "G";

        private readonly IModuleService moduleService;
        private readonly ISettingsService settingsService;
        private readonly IConnectionService connectionService;
        private readonly IXvdsClient xvdsClient;
        private readonly IScanVehicleService scanVehicleService;
        private readonly ILogService logService;

        private List<Dorvodor.Hds.Shell.Models.LogNoteModel> logNotes;

        private string currentLogFile;

        #region XMLElement

        private XmlDocument xmlDoc;
        private XmlElement activityLogsElement;
        private EventHandler activityLogIndexFileChanged;
        private EventHandler logNoteAdded;
        private EventHandler recordingAdded;
        private EventHandler componentAdded;
        private EventHandler scannedFaultsAdded;
        private EventHandler clearFaultsAdded;
        private EventHandler faultAdded;

        #endregion

        #region Data Members

        private bool viewingCurrentSessionData = false;

        private List<Dorvodor.Hds.Shell.Models.VehicleHistoryModel> vehicleHistoryModels = new List<VehicleHistoryModel>();

        /// <summary>
        /// Number of attempts before timer stops waiting for application version and logs it.
        /// </summary>
        private int checkAppVersionCounter;

        private XmlElement activityLogSessionsElement;
        private DateTime recordingStart;

        public event EventHandler ActivityLogIndexFileChanged
        {
            add
            {
                this.activityLogIndexFileChanged += value;
            }
            remove
            {
                this.activityLogIndexFileChanged -= value;
            }
        }

        public event EventHandler LogNoteAdded
        {
            add
            {
                this.logNoteAdded += value;
            }
            remove
            {
                this.logNoteAdded -= value;
            }
        }

        public event EventHandler RecordingAdded
        {
            add
            {
                this.recordingAdded += value;
            }
            remove
            {
                this.recordingAdded -= value;
            }
        }

        public event EventHandler ComponentAdded
        {
            add
            {
                this.componentAdded += value;
            }
            remove
            {
                this.componentAdded -= value;
            }
        }

        public event EventHandler ScannedFaultsAdded
        {
            add
            {
                this.scannedFaultsAdded += value;
            }
            remove
            {
                this.scannedFaultsAdded -= value;
            }
        }

        public event EventHandler ClearFaultsAdded
        {
            add
            {
                this.clearFaultsAdded += value;
            }
            remove
            {
                this.clearFaultsAdded -= value;
            }
        }

        public event EventHandler FaultAdded
        {
            add
            {
                this.faultAdded += value;
            }
            remove
            {
                this.faultAdded -= value;
            }
        }

        public bool ViewingCurrentSessionData
        {
            get
            {
                return viewingCurrentSessionData;
            }
            set
            {
                viewingCurrentSessionData = value;
            }
        }

        public List<Models.VehicleHistoryModel> VehicleHistoryModels
        {
            get
            {
                return this.vehicleHistoryModels;
            }
            private set
            {
                this.vehicleHistoryModels = value;
            }
        }

        /// <summary>
        /// Log note model list which is the list of all the 
        /// notes that were added to the log file
        /// </summary>
        public List<LogNoteModel> CurrentSessionLogNotes
        {
            get
            {
                return logNotes;
            }
            private set
            {
                logNotes = value;
            }
        }
        #endregion

        /// <summary>
        /// This timer waits for the application version before it logs the activity.
        /// </summary>
        private class ActivityLogServiceTimer
        {
            #region Fields
            private ActivityLogService activityLogService;
            private ActivityLogType activityLogType;
            private Timer timer;
            private int miliseconds;
            private DateTime actionStart;
            #endregion
        }
    }
}
