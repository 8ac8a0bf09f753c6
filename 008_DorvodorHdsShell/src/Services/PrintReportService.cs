using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;
using System;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using Dorvodor.Hds.Shell.ViewModel;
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
    
        public PrintReportService(IXvdsClient xvdsClient, IModuleService moduleService, ISettingsService settingsService)
        {
            _xvdsClient = xvdsClient;
            _moduleService = moduleService;
            _settingsService = settingsService;
        }

        public string GetCompanyLogoBase64()
        {
            var logo = _settingsService.CompanyLogoBytes;
            return logo == null ? string.Empty : Convert.ToBase64String(logo);
        }

        /// <summary>
        /// Builds the report of the chosen type, saves it as XML when asked, and shows it in the print preview.
        /// </summary>
        public void Print(PrintReportType printType)
        {
            var document = CreateDocument(printType, out var pageCount);
            DialogService.Show(new PrintPreviewViewModel(document, pageCount), "PrintPreview");
        }

        /// <summary>
        /// The printable document of the report, with the number of its pages.
        /// </summary>
        internal SendWithoutUI CreateDocument(PrintReportType printType, out int pageCount)
        {
            _printReportType = printType;
            var report = CreateReport(printType);
            if (IsSaveReport)
            {
                Directory.CreateDirectory(Path.Combine(Dorvodor.Hds.Common.Paths.CommonApplicationData, "SavedReports"));
                _xmlFilename = Path.Combine(Dorvodor.Hds.Common.Paths.CommonApplicationData, "SavedReports", string.Format("{0}_{1:yyyyMMdd_HHmmss}.xml", _moduleService.Vin, DateTime.Now));
                report.Save(_xmlFilename);
            }

            var lines = ReportLines(report);
            var document = new SendWithoutUI { DocumentName = report.Attribute("Type").Value };
            var next = 0;
            document.BeginPrint += (s, e) => next = 0;
            document.PrintPage += (s, e) =>
            {
                using (var font = new Font("Courier New", 9))
                {
                    var y = (float)e.MarginBounds.Top;
                    for (; next < lines.Count && y + font.GetHeight(e.Graphics) <= e.MarginBounds.Bottom; next++, y += font.GetHeight(e.Graphics))
                        e.Graphics.DrawString(lines[next], font, Brushes.Black, e.MarginBounds.Left, y);
                }

                e.HasMorePages = next < lines.Count;
            };
            pageCount = (lines.Count + 59) / 60;
            return document;
        }

        /// <summary>
        /// The report: the vehicle, then per module (those in ModuleList, or all) its live data and/or its fault codes.
        /// </summary>
        internal XElement CreateReport(PrintReportType printType)
        {
            var modules = _xvdsClient.Modules.Where(m => ModuleList == null || ModuleList.Contains(m.ModuleId));
            return new XElement("Report", new XAttribute("Type", printType), new XAttribute("Vin", _moduleService.Vin ?? string.Empty), new XAttribute("Date", DateTime.Now.ToString("s")),
                modules.Select(m => new XElement("Module", new XAttribute("Name", m.Name),
                    printType == PrintReportType.Fault ? null : _moduleService.GetRecordableDatapoints(m).Select(d => new XElement("Datapoint", new XAttribute("Name", d.LongDescription ?? string.Empty), new XAttribute("Value", d.Value ?? string.Empty), new XAttribute("Units", d.Units ?? string.Empty))),
                    printType == PrintReportType.Live ? null : XvdsClient.CopyFaultCodes(m).Select(f => new XElement("Fault", new XAttribute("Id", f.Id.Value ?? string.Empty), new XAttribute("Fmi", f.Fmi.Value ?? string.Empty), new XAttribute("Active", f.IsActive), f.Description)))));
        }

        private static List<string> ReportLines(XElement report)
        {
            var lines = new List<string> { string.Format("{0} report   VIN {1}   {2}", report.Attribute("Type").Value, report.Attribute("Vin").Value, report.Attribute("Date").Value), string.Empty };
            foreach (var module in report.Elements("Module"))
            {
                lines.Add(module.Attribute("Name").Value);
                lines.AddRange(module.Elements("Datapoint").Select(d => string.Format("  {0,-40} {1} {2}", d.Attribute("Name").Value, d.Attribute("Value").Value, d.Attribute("Units").Value)));
                lines.AddRange(module.Elements("Fault").Select(f => string.Format("  {0} FMI {1} {2} {3}", f.Attribute("Id").Value, f.Attribute("Fmi").Value, (bool)f.Attribute("Active") ? "Active" : "Inactive", f.Value)));
                lines.Add(string.Empty);
            }

            return lines;
        }
    }
}
