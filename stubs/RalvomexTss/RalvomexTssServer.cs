// Stand-in for the Ralvomex TSS discovery SOAP service (ITSS, http://tempuri.org/), an outside server that can't be had.
// GetTSSApps answers the applications of an organization from a catalogue file (<Catalogue><App OrgId=".." ProductNumber=".."
// AppName=".." AppVersion=".." DisplayVersion=".." ParentProductNumber=".." RegRequired="true|false"/></Catalogue>), result 1 for an
// organization it doesn't know. SetComputerId and SetInstalledTSSApps keep what they are told per computer (Computers, Installed).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace RalvomexTssServer
{
    public class RalvomexTssServer : Stubs.SoapServer
    {
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private static readonly XNamespace Dc = "http://schemas.datacontract.org/2004/07/SMC.RALVOMEX";
        private readonly string catalogue;

        /// <summary>Computer id: serial number and suite it was registered with.</summary>
        public ConcurrentDictionary<string, string> Computers { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>Computer id: the "AppId=AppVersion" entries it reported installed.</summary>
        public ConcurrentDictionary<string, string[]> Installed { get; } = new ConcurrentDictionary<string, string[]>();

        public RalvomexTssServer(string prefix, string catalogueFile) : base(prefix) => catalogue = catalogueFile;

        protected override void Answer(HttpListenerContext context)
        {
            XElement call = Call(context);
            switch (call.Name.LocalName)
            {
                case "GetTSSApps":
                    var apps = (File.Exists(catalogue) ? XElement.Load(catalogue).Elements("App") : Enumerable.Empty<XElement>())
                        .Where(a => (string)a.Attribute("OrgId") == (string)call.Element(Ns + "OrgId")).ToList();
                    Send(context, 200, new XElement(Ns + "GetTSSAppsResponse",
                        new XElement(Ns + "GetTSSAppsResult", apps.Count > 0 ? 0 : 1),
                        new XElement(Ns + "TSSApps", new XAttribute(XNamespace.Xmlns + "a", Dc), apps.Select(a => new XElement(Dc + "TSSAppItem",
                            new[] { "AppName", "AppVersion", "DisplayVersion", "ParentProductNumber", "ProductNumber", "RegRequired" }
                                .Where(n => a.Attribute(n) != null).Select(n => new XElement(Dc + n, (string)a.Attribute(n))))))), "s");
                    break;
                case "SetComputerId":
                    Computers[(string)call.Element(Ns + "ComputerId")] = (string)call.Element(Ns + "SerialNumber") + " " + (string)call.Element(Ns + "SuiteId");
                    Send(context, 200, new XElement(Ns + "SetComputerIdResponse", new XElement(Ns + "SetComputerIdResult", 0)), "s");
                    break;
                case "SetInstalledTSSApps":
                    Installed[(string)call.Element(Ns + "ComputerId")] = call.Descendants(Dc + "TSSInstalledApp")
                        .Select(a => (string)a.Element(Dc + "AppId") + "=" + (string)a.Element(Dc + "AppVersion")).ToArray();
                    Send(context, 200, new XElement(Ns + "SetInstalledTSSAppsResponse", new XElement(Ns + "SetInstalledTSSAppsResult", 0)), "s");
                    break;
                default:
                    Fault(context, "Unknown operation.", "s");
                    break;
            }
        }

        public static void Main(string[] args)
        {
            using (var server = new RalvomexTssServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8089/", args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.xml")))
            {
                server.Start();
                Console.WriteLine("Ralvomex TSS stand-in on " + server.Prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
