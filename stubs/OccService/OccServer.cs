// Stands in for the OCC SOAP service (OCCDorvodorSoap: SubmitVHR, SubmitWAC) the shell submits vehicle health reports to.
// Start: `mono OccService.exe PORT [FOLDER]`, listening on http://127.0.0.1:PORT/.
// Each submitted document (VHR or WAC) is stored with its API key in memory and, given a FOLDER, as FOLDER/<n>.<kind>.xml;
// the answer is "Accepted <n>", or "Rejected: ..." for an empty key or document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace OccService
{
    public class OccServer : Stubs.SoapServer
    {
        static readonly XNamespace Occ = "http://occ-service.example/OCCAPI/SOAP/OCCDorvodor";
        readonly string folder;

        public List<Tuple<string, string, string>> Submissions { get; } = new List<Tuple<string, string, string>>();

        public OccServer(int port, string folder = null) : base("http://127.0.0.1:" + port + "/") => this.folder = folder;

        public void Stop() => Dispose();

        protected override void Answer(HttpListenerContext context)
        {
            XElement reply;
            try
            {
                var request = Call(context);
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
                Fault(context, ex.Message, "soap");
                return;
            }

            Send(context, 200, reply, "soap");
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
