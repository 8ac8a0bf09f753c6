// Stand-in for the Cylato SOAP server (CylatoBinding, http://www.vendor.example/etechws), an outside server that can't be had.
// TrialDaysRemaining is a trial check: it is refused, every machine is granted no trial days (0).
// SaveSummaryReport stores the uploaded vehicle summary report in its reports folder and answers the stored file's name.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace CylatoServer
{
    public class CylatoServer : Stubs.SoapServer
    {
        private static readonly XNamespace Ns = "http://www.vendor.example/etechws";
        private readonly string reports;

        public CylatoServer(string prefix, string reportsFolder) : base(prefix) => reports = reportsFolder;

        protected override void Answer(HttpListenerContext context)
        {
            XElement call = Call(context);
            switch (call.Name.LocalName)
            {
                case "TrialDaysRemaining":
                    Send(context, 200, new XElement(Ns + "TrialDaysRemainingResponse", new XElement(Ns + "TrialDaysRemainingResult", 0)));
                    break;
                case "SaveSummaryReport":
                    Directory.CreateDirectory(reports);
                    string name = Path.GetFileName((string)call.Element(Ns + "fileName"));
                    File.WriteAllBytes(Path.Combine(reports, name), Convert.FromBase64String((string)call.Element(Ns + "report")));
                    Send(context, 200, new XElement(Ns + "SaveSummaryReportResponse", new XElement(Ns + "SaveSummaryReportResult", name)));
                    break;
                default:
                    Fault(context, "Unknown operation.");
                    break;
            }
        }

        public static void Main(string[] args)
        {
            using (var server = new CylatoServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8088/", args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reports")))
            {
                server.Start();
                Console.WriteLine("Cylato stand-in on " + server.Prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
