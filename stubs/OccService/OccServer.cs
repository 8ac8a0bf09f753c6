// Stands in for the OCC SOAP service (OCCDorvodorSoap: SubmitVHR, SubmitWAC) the shell submits vehicle health reports to.
// Start: `mono OccService.exe PORT [FOLDER]`, listening on http://127.0.0.1:PORT/.
// Each submitted document (VHR or WAC) is stored with its API key in memory and, given a FOLDER, as FOLDER/<n>.<kind>.xml;
// the answer is "Accepted <n>", or "Rejected: ..." for an empty key or document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace OccService
{
    public class OccServer
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/", Occ = "http://occ-service.example/OCCAPI/SOAP/OCCDorvodor";
        readonly HttpListener listener = new HttpListener();
        readonly string folder;

        public List<Tuple<string, string, string>> Submissions { get; } = new List<Tuple<string, string, string>>();

        public OccServer(int port, string folder = null)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; }
                    Handle(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Close();

        void Handle(HttpListenerContext context)
        {
            XElement reply;
            try
            {
                var request = XDocument.Load(context.Request.InputStream).Descendants(Soap + "Body").Elements().First();
                var kind = request.Name.LocalName.Replace("Submit", string.Empty);
                if (request.Name.Namespace != Occ || (kind != "VHR" && kind != "WAC")) throw new InvalidDataException("unknown operation " + request.Name);
                var key = (string)request.Element(Occ + "APIKey");
                var document = (string)request.Element(Occ + kind);
                string result;
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(document))
                    result = "Rejected: the API key and the document are required";
                else
                {
                    int n;
                    lock (Submissions) { Submissions.Add(Tuple.Create(kind, key, document)); n = Submissions.Count; }
                    if (folder != null) File.WriteAllText(Path.Combine(folder, n + "." + kind + ".xml"), document);
                    result = "Accepted " + n;
                }

                reply = new XElement(Occ + request.Name.LocalName + "Response", new XElement(Occ + request.Name.LocalName + "Result", result));
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
            }

            var bytes = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", reply)).ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static void Main(string[] args)
        {
            var server = new OccServer(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
            server.Start();
            Console.WriteLine("OCC stand-in on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
