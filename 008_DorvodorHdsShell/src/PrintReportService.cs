/*
 * Holds the print-report choices: the report type, whether to save the report, and the list of
 * selected module numbers.
 */
using System.Collections.Generic;
using Microsoft.Reporting.WinForms;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using System.Windows;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.IQ.Platform.Registration;

class PrintReportService : IPrintReportService {
    readonly IXvdsClient _xvdsClient;
    readonly IModuleService _moduleService;
    readonly ISettingsService _settingsService;

    PrintReportType _printReportType;
    string _rootDirPath;
    bool _isSaveReport;

    PrintReportType _prevPrintReportType;
    List<int> _moduleList;

    public bool IsSaveReport { get => _isSaveReport; set => _isSaveReport = value; }
    public PrintReportType PrintReportType {
        get { return _printReportType; }
        set {
            // Setting the type discards the module list, so a list chosen for an earlier type is
            // not reused; set ModuleList after PrintReportType, not before.
            _printReportType = value;
            _moduleList = null;
        }
    }

    public List<int> ModuleList {
        get { return _moduleList; }
        set { _moduleList = value; }
    }
}
