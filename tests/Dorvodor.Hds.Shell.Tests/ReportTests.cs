using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using OccService;
using VehicleSummaryService;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    public class FakeCylato : ICylatoWebService
    {
        public bool Accept = true;
        public List<string> Uploaded = new List<string>();
        public bool UploadVehicleSummaryReport(string path) { Uploaded.Add(path); return Accept; }
        public int? GetTrialDaysRemaining() => null;
    }

    [Collection("Shell")]
    public class ReportTests : EngineTests
    {
        private ILogService log => ServiceLocator.GetService<ILogService>();

        private void Connect()
        {
            var scan = ServiceLocator.GetService<IScanVehicleService>();
            scan.Scan(AutoIdScanMode.Auto);
            ((ConnectionService)connection).Connect(scan.SortAutoIdItems(scan.AutoIdItems));
            Assert.Equal(ConnectVehicleState.Success, connection.ConnectVehicleState);
        }

        /// <summary>
        /// Connecting generates the health report: every module with its data and faults, the engine's own report
        /// values (with the technician's name asked through the engine) and the DDEC report appended; then its PDF.
        /// </summary>
        [Fact]
        public void HealthReportIsGeneratedAfterConnectingWithTheDdecReportAndRendersAsPdf()
        {
            GenericDataInputMessageReceivedEventHandler technician = (s, e) => { e.Result = 1; e.ResponseMessage = "Pat"; };
            client.GenericDataInputMessageReceived += technician;
            var service = new VehicleSummaryReportService(log, modules, new OemReportService(modules), null, client);
            string generated = null;
            service.HealthReportGenerated += (s, path) => generated = path;
            service.Initialize();
            Connect();
            service.VinEntered = modules.Vin != null;
            service.AllModulesInitialized = true;
            service.WaitForCompletion();
            client.GenericDataInputMessageReceived -= technician;

            var report = XDocument.Load(generated).Root;
            Assert.Equal(Environment.MachineName, (string)report.Element("UserInfo").Attribute("ToolId"));
            Assert.Equal(client.Modules.Count, report.Elements("Module").Count());
            var engine = report.Elements("Module").Single(m => (string)m.Attribute("SourceAddress") == "0");
            Assert.Contains(engine.Element("VehicleInfo").Elements("Datum"), d => (string)d.Attribute("Description") == "Technician" && (string)d.Attribute("Value") == "Pat");
            Assert.Equal(engine.Element("Name").Value, report.Element("OemReport").Descendants("Header").Elements("Parameter").First().Value);
            Assert.NotEmpty(report.Element("OemReport").Descendants("LifeToDate").Elements("Parameter"));

            var pdf = Path.ChangeExtension(generated, ".pdf");
            Assert.True(new GenerateHealthReportPdfService(client, null).GenerateHealthReportPdf(File.ReadAllText(generated), pdf, "Vehicle Health Report"));
            Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 8));
        }

        /// <summary>
        /// A module with a numbered serial and only inactive faults (no active ones) gets its section in the PDF.
        /// </summary>
        [Fact]
        public void HealthReportPdfRendersAModuleWithoutActiveFaults()
        {
            var datum = new Func<string, string, XElement>((description, value) => new XElement("Datum", new XAttribute("Description", description), new XAttribute("Value", value)));
            var report = new XElement("VehicleReport",
                new XElement("Module", new XAttribute("SourceAddress", "0"), new XAttribute("Protocol", "J1939"),
                    new XElement("Name", "Engine"),
                    new XElement("VehicleInfo", datum("Make", "Dorvodor")),
                    new XElement("Data", datum("Serial Number", "12345"), datum("Unit Number", "7")),
                    new XElement("DTCs", new XElement("DTC", new XAttribute("Status", "Inactive"), new XAttribute("ID", "190"), new XAttribute("DtcDescription", "Engine Speed")))));
            var pdf = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");

            Assert.True(new GenerateHealthReportPdfService(client, null).GenerateHealthReportPdf(report.ToString(), pdf, "Vehicle Health Report"));
            Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 8));
        }

        /// <summary>
        /// Start removes reports older than 60 days and uploads the waiting ones to the VehicleSummary, Cylato and OCC
        /// services; a report one service refused stays to be sent again.
        /// </summary>
        [Fact]
        public void UploadSendsWaitingReportsToTheThreeServicesAndRemovesOldOnes()
        {
            var folder = Path.Combine(Paths.CommonApplicationData, "upload-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Uploaded"));
            var report = new XElement("VehicleReport", new XElement("UserInfo", new XAttribute("ToolId", "T1"), new XAttribute("PlatformId", "7")), new XElement("Module")).ToString();
            File.WriteAllText(Path.Combine(folder, "new.xml"), report);
            File.WriteAllText(Path.Combine(folder, "Uploaded", "old.xml"), report);
            File.SetLastWriteTime(Path.Combine(folder, "Uploaded", "old.xml"), DateTime.Now.AddDays(-61));
            var summaryPort = TestContainer.FreePort();
            var occPort = TestContainer.FreePort();
            var summaryServer = new VehicleSummaryServer(summaryPort);
            var occServer = new OccServer(occPort);
            summaryServer.Start();
            occServer.Start();
            var cylato = new FakeCylato();
            var service = new VehicleSummaryReportUploadService(cylato, new VehicleSummaryServiceClient(log, "http://127.0.0.1:" + summaryPort + "/"), new DalnemexOccServiceWrapper("http://127.0.0.1:" + occPort + "/"),
                null, log, new VehicleHealthReportUploadLock(new VehicleSummaryReportService(log, modules, null, null, client), log), folder);
            try
            {
                service.Start();
                for (int i = 0; i < 100 && !File.Exists(Path.Combine(folder, "Uploaded", "new.xml")); i++) Thread.Sleep(50);

                Assert.True(File.Exists(Path.Combine(folder, "Uploaded", "new.xml")));
                Assert.False(File.Exists(Path.Combine(folder, "Uploaded", "old.xml")));
                Assert.Equal("7", summaryServer.Reports.Single()["ProductId"]);
                Assert.Equal("T1", summaryServer.Reports.Single()["DeviceDetail"]);
                Assert.Equal(Path.Combine(folder, "new.xml"), cylato.Uploaded.Single());

                cylato.Accept = false;
                var refused = folder + "-refused.xml";
                File.WriteAllText(refused, report);
                Assert.False(service.Upload(refused));
                Assert.True(File.Exists(refused));
                Assert.Equal("Accepted 1", new DalnemexOccServiceWrapper("http://127.0.0.1:" + occPort + "/").SubmitVhr(refused));
                Assert.Equal(report, occServer.Submissions.Single().Item3);
            }
            finally
            {
                summaryServer.Stop();
                occServer.Stop();
            }
        }

        /// <summary>
        /// A fault report holds each module's fault codes and no live data; a live report the reverse.
        /// </summary>
        [Fact]
        public void PrintReportHoldsTheSectionsOfItsType()
        {
            Connect();
            client.SubscribeFaultCodeGroups();
            for (int i = 0; i < 100 && client.Modules.All(m => m.FaultCodes.Count == 0); i++) Thread.Sleep(50);
            client.UnsubscribeFaultCodeGroups();
            var print = new PrintReportService(client, modules, null);
            var faults = print.CreateReport(PrintReportType.Fault);
            var live = print.CreateReport(PrintReportType.Live);
            Assert.NotEmpty(faults.Descendants("Fault"));
            Assert.Empty(faults.Descendants("Datapoint"));
            Assert.NotEmpty(live.Descendants("Datapoint"));
            Assert.Empty(live.Descendants("Fault"));
            Assert.Equal("1DRVD0R5XKA123456", (string)live.Attribute("Vin"));
        }
    
        /// <summary>
        /// Printing a saved report writes it to the saved reports; the document the preview shows has the pages it
        /// counts.
        /// </summary>
        [Fact]
        public void PrintOfASavedReportSavesItAndPreviewsItsPages()
        {
            Connect();
            var print = new PrintReportService(client, modules, null) { IsSaveReport = true };
            var document = print.CreateDocument(PrintReportType.LiveAndFault, out var pageCount);
            var onPrintPage = typeof(System.Drawing.Printing.PrintDocument).GetMethod("OnPrintPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var pages = 0;
            using (var page = new System.Drawing.Bitmap(850, 1100))
            using (var graphics = System.Drawing.Graphics.FromImage(page))
            {
                System.Drawing.Printing.PrintPageEventArgs e;
                do
                {
                    e = new System.Drawing.Printing.PrintPageEventArgs(graphics, new System.Drawing.Rectangle(100, 100, 650, 900), new System.Drawing.Rectangle(0, 0, 850, 1100), null);
                    onPrintPage.Invoke(document, new object[] { e });
                    pages++;
                }
                while (e.HasMorePages);
            }

            Assert.Equal("LiveAndFault", (string)XDocument.Load(Directory.GetFiles(Path.Combine(Paths.CommonApplicationData, "SavedReports")).Single()).Root.Attribute("Type"));
            Assert.Equal(pageCount, pages);
        }
    }
}
