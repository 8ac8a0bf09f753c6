// Stand-in for the Mirabex product-key SOAP server (MirabexBinding, http://www.vendor.example/wabcows), an outside server
// that can't be had. Both calls are licence checks and are refused: getProductKeyStatus answers every key as invalid
// (no registration date, no tool), releaseProductKey releases nothing (false).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace MirabexServer
{
    public class MirabexServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://www.vendor.example/wabcows";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        private readonly HttpListener listener = new HttpListener();

        public string Prefix { get; }

        public MirabexServer(string prefix)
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

        private static void Answer(HttpListenerContext context)
        {
            XElement call = XElement.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()).Descendants(Soap + "Body").Elements().First();
            switch (call.Name.LocalName)
            {
                case "getProductKeyStatus":
                    Send(context, 200, new XElement(Ns + "getProductKeyStatusResponse", new XElement(Ns + "getProductKeyStatusResult",
                        new XElement("productKeyStatus", "Invalid"), new XElement("registrationDate", new XAttribute(Xsi + "nil", true)), new XElement("toolID", new XAttribute(Xsi + "nil", true)))));
                    break;
                case "releaseProductKey":
                    Send(context, 200, new XElement(Ns + "releaseProductKeyResponse", new XElement(Ns + "releaseProductKeyResult", false)));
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
            using (var server = new MirabexServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8089/"))
            {
                server.Start();
                Console.WriteLine("Mirabex stand-in on " + server.Prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
