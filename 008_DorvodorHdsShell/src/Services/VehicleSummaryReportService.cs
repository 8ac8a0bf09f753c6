using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.GlobalSettings;
using Dorvodor.Hds.Shell.Common;
using Dorvodor.Hds.Shell.Utilities;
using Dorvodor.Logger;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service for generating vehicle reports
    /// </summary>
    internal class VehicleSummaryReportService : IVehicleSummaryReportService
    {
        /// <summary>
        /// Module helper object
        /// </summary>
        private readonly IModuleService _moduleService;

        /// <summary>
        /// Task object used for the vehicle report
        /// </summary>
        private Task _reportTask;

        /// <summary>
        /// Cancellation token used to cancel the vehicle report.
        /// </summary>
        private CancellationTokenSource _reportCancelToken;
        
        /// <summary>
        /// Wait handle used to wait for child threads to complete.
        /// </summary>
        private ManualResetEvent _reportCompleteHandle;

        /// <summary>
        /// Datapoint changed done or not.
        /// </summary>
        private bool _healthReportDataPointChangeDone;
        /// <summary>
        /// object used for the report cancel.
        /// </summary>
        private object _reportCancelLock;
        /// <summary>
        /// Event handler for when a health report has finished generation
        /// </summary>
        private EventHandler<string> _onHealthReportGenerated;

        /// <summary>
        /// Event listener to handles the health report being completed and the report path
        /// </summary>
        public event EventHandler<string> HealthReportGenerated;

        /// <summary>
        /// Defines if all the Xvd modules are initialized.
        /// </summary>
        public bool AllModulesInitialized { get; set; }

        /// <summary>
        /// Defines if a VIN was entered.
        /// </summary>
        public bool VinEntered { get; set; }
    }
}
