// Stand-in for the Mirabex product-key SOAP server (MirabexBinding, http://www.vendor.example/wabcows), an outside server
// that can't be had. Both calls are licence checks and are refused: getProductKeyStatus answers every key as invalid
// (no registration date, no tool), releaseProductKey releases nothing (false).
using System;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace MirabexServer
{
    public class MirabexServer : Stubs.SoapServer
    {
        private static readonly XNamespace Ns = "http://www.vendor.example/wabcows";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        public MirabexServer(string prefix) : base(prefix) { }

        protected override void Answer(HttpListenerContext context)
        {
            XElement call = Call(context);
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
                    Fault(context, "Unknown operation.");
                    break;
            }
        }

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
