// Stand-in for the Cylato SOAP server (CylatoBinding, http://www.vendor.example/etechws), an outside server that can't be had.
// TrialDaysRemaining is a trial check: it is refused, every machine is granted no trial days (0).
// SaveSummaryReport stores the uploaded vehicle summary report in its reports folder and answers the stored file's name.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace CylatoServer
{
    public class CylatoServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://www.vendor.example/etechws";
        private readonly HttpListener listener = new HttpListener();
        private readonly string reports;

        public string Prefix { get; }

        public CylatoServer(string prefix, string reportsFolder)
        {
            Prefix = prefix;
            reports = reportsFolder;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; } // stopped
                    try { Answer(context); } catch (Exception ex) { Console.Error.WriteLine(ex.Message); try { context.Response.Abort(); } catch { } }
                }
            }) { IsBackground = true }.Start();
        }

        private void Answer(HttpListenerContext context)
        {
            XElement call = XElement.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()).Descendants(Soap + "Body").Elements().First();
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
                    Send(context, 500, new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", "Unknown operation.")));
                    break;
            }
        }

        private static void Send(HttpListenerContext context, int status, XElement body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body", body)).ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose() => listener.Close();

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
