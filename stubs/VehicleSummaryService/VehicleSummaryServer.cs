// Stands in for the VehicleSummary SOAP service (WCF IVehicleSummary, basicHttpBinding) the shell uploads health reports to.
// Start: `mono VehicleSummaryService.exe PORT [FOLDER]`, listening on http://127.0.0.1:PORT/.
// HealthReportUpload stores each SO_HealthReport it receives (access key, product id, device detail, report) in memory and,
// given a FOLDER, as FOLDER/<n>.xml; it answers the report's number. A report without an access key or content gets 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace VehicleSummaryService
{
    public class VehicleSummaryServer : Stubs.SoapServer
    {
        static readonly XNamespace Tempuri = "http://tempuri.org/", Model = "http://schemas.datacontract.org/2004/07/URS.Models";
        readonly string folder;

        public List<Dictionary<string, string>> Reports { get; } = new List<Dictionary<string, string>>();

        public VehicleSummaryServer(int port, string folder = null) : base("http://127.0.0.1:" + port + "/") => this.folder = folder;

        public void Stop() => Dispose();

        protected override void Answer(HttpListenerContext context)
        {
            int result = 0;
            try
            {
                var body = XDocument.Load(context.Request.InputStream);
                var model = body.Descendants(Tempuri + "HealthReportUpload").Elements().FirstOrDefault() ?? throw new InvalidDataException("not a HealthReportUpload request");
                var report = model.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
                if (!string.IsNullOrEmpty(report.ContainsKey("AccessKey") ? report["AccessKey"] : null) && !string.IsNullOrEmpty(report.ContainsKey("Report") ? report["Report"] : null))
                {
                    lock (Reports) { Reports.Add(report); result = Reports.Count; }
                    if (folder != null) File.WriteAllText(Path.Combine(folder, result + ".xml"), new XElement("HealthReport", report.Select(p => new XElement(p.Key, p.Value))).ToString());
                }
            }
            catch (Exception ex)
            {
                Fault(context, ex.Message, "s");
                return;
            }

            Send(context, 200, new XElement(Tempuri + "HealthReportUploadResponse", new XElement(Tempuri + "HealthReportUploadResult", result)), "s");
        }

        static void Main(string[] args)
        {
            var server = new VehicleSummaryServer(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
            server.Start();
            Console.WriteLine("VehicleSummary stand-in on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
