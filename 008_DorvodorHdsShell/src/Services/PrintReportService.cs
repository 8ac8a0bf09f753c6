using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Properties;
using Microsoft.Reporting.WinForms;
using SendWithoutUI = System.Drawing.Printing.PrintDocument;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service that manages printing
    /// </summary>
    internal class PrintReportService : IPrintReportService
    {
        /// <summary>
        /// Xvds client object
        /// </summary>
        private readonly IXvdsClient _xvdsClient;

        /// <summary>
        /// Module service object
        /// </summary>
        private readonly IModuleService _moduleService;

        /// <summary>
        /// Settings service object
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Report type of the current print.
        /// </summary>
        private PrintReportType _printReportType;

        /// <summary>
        /// Gets or sets the String reference to the xml file name for save xml action
        /// </summary>
        private string _xmlFilename;

        /// <summary>
        /// Gets or sets a variable that checks if a save report is to be done or not
        /// </summary>
        private bool _saveReport;

        /// <summary>
        /// Gets or sets a variable for the type of report to print.
        /// </summary>
        private PrintReportType _reportType;

        /// <summary>
        /// Gets or sets a variable for the list of modules the report is to be generated from.
        /// </summary>
        private List<int> _moduleList;

        /// <summary>
        /// Gets or sets a variable that checks if a save report is to be done or not
        /// </summary>
        public bool IsSaveReport
        {
            get { return _saveReport; }
            set { _saveReport = value; }
        }

        /// <summary>
        /// Gets or sets a variable for the type of report to print.
        /// </summary>
        public PrintReportType PrintReportType
        {
            get { return _reportType; }
            set { _reportType = value; }
        }

        public List<int> ModuleList
        {
            get { return _moduleList; }
            set { _moduleList = value; }
        }
    }
}
