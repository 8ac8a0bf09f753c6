// The common plumbing of the stand-in SOAP servers (stubs/Cylato, Mirabex, RalvomexTss, OccService, VehicleSummaryService,
// Registration): an HttpListener on 127.0.0.1 that answers each request on a background thread, the call read out of the
// request's SOAP envelope and the answer written into one. Each server keeps its own operations and their answers.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    public abstract class SoapServer : IDisposable
    {
        protected static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener listener = new HttpListener();

        public string Prefix { get; }

        protected SoapServer(string prefix)
        {
            Prefix = prefix;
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

        protected abstract void Answer(HttpListenerContext context);

        /// <summary>The call: the first element in the body of the request's SOAP envelope.</summary>
        protected static XElement Call(HttpListenerContext context) =>
            XElement.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()).Descendants(Soap + "Body").Elements().First();

        /// <summary>Answers the body in a SOAP envelope: as it is, or, given the envelope's prefix, declaring it and unformatted.</summary>
        protected static void Send(HttpListenerContext context, int status, XElement body, string prefix = null)
        {
            var envelope = new XElement(Soap + "Envelope", prefix == null ? null : new XAttribute(XNamespace.Xmlns + prefix, Soap), new XElement(Soap + "Body", body));
            Send(context, status, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(prefix == null ? envelope.ToString() : envelope.ToString(SaveOptions.DisableFormatting)));
        }

        /// <summary>A client fault with the message (faultcode in the envelope's prefix, soap: by default).</summary>
        protected static void Fault(HttpListenerContext context, string message, string prefix = null) =>
            Send(context, 500, new XElement(Soap + "Fault", new XElement("faultcode", (prefix ?? "soap") + ":Client"), new XElement("faultstring", message)), prefix);

        protected static void Send(HttpListenerContext context, int status, string contentType, byte[] bytes)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose() => listener.Close();
    }
}
