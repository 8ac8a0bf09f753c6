using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Threading;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Core.Pipes;


namespace Dorvodor.Hds.Shell.Services.Ralvomex
{
    public partial class RalvomexOemAppUpdateService : IRalvomexOemAppUpdateService, IDisposable
    {
        const string APPLICATION_COUNT_COMMAND = "APP_COUNT";
        const string APPLICATION_INFO_COMMAND = "APP_INFO";
        const string APPLICATION_STATUS_COMMAND = "APP_STATUS";
        const string UPDATE_COMMAND = "CHECK_UPDATES";

        private readonly IRalvomexConfigurationService ralvomexConfigurationService;
        private readonly IOemApplicationService oemApplicationService;
        private readonly ILogService logService;
        
        ClientPipe oemUpdateCommunication;
        Int32 appsInstalled = 0;
        Int32 appsReceived = 0;

        RalvomexApplicationModel _tempApp;
        AutoResetEvent _countDone = new AutoResetEvent(false);
        AutoResetEvent _appInfoDone = new AutoResetEvent(false);
        AutoResetEvent _appStatusDone = new AutoResetEvent(false);
        bool checKForUpdatesInProgress = false;

        public event EventHandler CheckForUpdatesCompleted;
        public event EventHandler NumberOfUpdatesChanged;
        public event EventHandler<RalvomexApplicationModel> AppStatusUpdated;
        public List<RalvomexApplicationModel> AvailableApps { get; private set; }

        public int NumberOfUpdates { get; private set; }

        public bool Connected
        {
            get
            {
                return this.ralvomexConfigurationService.IsRalvomexConfig();
            }
        }
    }
}
