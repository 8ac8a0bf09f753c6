// Stand-in for the registration server and the software-update service (outside servers that can't be had here).
// Registration: every request of the WCF ISoftware service, the legacy SOAP RegistrationBinding and the REST API
// (registration, validation, renewal, product key, activation) is answered as refused.
// Software update (SoftwareSoap: GetUpdate, GetUpgrade, GetHelpMenuItems, NotifyInstall) is served from the list in
// updates.xml; the installers are served from the downloads folder under /downloads/<file>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace RegistrationServer
{
    public class RegistrationServer : Stubs.SoapServer
    {
        private static readonly XNamespace Sws = "http://www.dorvodor.com/";
        private readonly XElement updates;
        private readonly string downloads;

        /// <summary>Installs reported by NotifyInstall: product key, tool id, installed version.</summary>
        public List<string> InstallsReported { get; } = new List<string>();

        public RegistrationServer(string prefix, string updatesFile, string downloadsFolder) : base(prefix)
        {
            updates = XElement.Load(updatesFile);
            downloads = downloadsFolder;
        }

        protected override void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;

            if (request.HttpMethod == "GET" && path.StartsWith("/downloads/"))
            {
                string file = Path.Combine(downloads, Path.GetFileName(path));
                Send(context, File.Exists(file) ? 200 : 404, "application/octet-stream", File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
                return;
            }

            string action = (request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
            string body = new StreamReader(request.InputStream).ReadToEnd();
            XElement call = action.StartsWith(Sws.NamespaceName) && body.Length > 0 ? XElement.Parse(body).Descendants(Soap + "Body").Elements().First() : null;

            switch (call?.Name.LocalName)
            {
                case "GetUpdate":
                case "GetUpgrade":
                    XElement found = Find(call.Name.LocalName == "GetUpdate" ? "Update" : "Upgrade", (int)call.Element(Sws + "AppId"), (int)call.Element(Sws + "Major"));
                    SendSoap(context, call.Name.LocalName, found == null ? null : Installer(found, call.Name.LocalName == "GetUpdate"));
                    break;
                case "GetHelpMenuItems":
                    SendSoap(context, "GetHelpMenuItems", updates.Elements("HelpMenuItem").Where(e => (int)e.Attribute("AppId") == (int)call.Element(Sws + "AppId"))
                        .Select(e => new XElement(Sws + "HelpMenuItem", new XElement(Sws + "Description", (string)e.Attribute("Description")), new XElement(Sws + "Link", (string)e.Attribute("Link")))));
                    break;
                case "NotifyInstall":
                    lock (InstallsReported)
                    {
                        InstallsReported.Add(string.Join(" ", call.Elements().Select(e => e.Value)));
                    }
                    SendSoap(context, "NotifyInstall", "true");
                    break;
                default:
                    Refuse(context, action);
                    break;
            }
        }

        /// <summary>The entry of the kind for the application: an update of the same major version, an upgrade of a newer one; the newest.</summary>
        private XElement Find(string kind, int appId, int major) => updates.Elements(kind)
            .Where(e => (int)e.Attribute("AppId") == appId)
            .Where(e => kind == "Update" ? new Version((string)e.Attribute("Version")).Major == major : new Version((string)e.Attribute("Version")).Major > major)
            .OrderByDescending(e => new Version((string)e.Attribute("Version"))).FirstOrDefault();

        private object[] Installer(XElement e, bool update) => new object[]
        {
            new XElement(Sws + "Name", (string)e.Attribute("Name")),
            new XElement(Sws + "Version", (string)e.Attribute("Version")),
            new XElement(Sws + "DownloadUrl", Prefix.TrimEnd('/') + "/downloads/" + (string)e.Attribute("File")),
            update ? new XElement(Sws + "CommandLine", (string)e.Attribute("CommandLine")) : new XElement(Sws + "MarketingUrl", Prefix.TrimEnd('/') + "/marketing"),
            update ? new XElement(Sws + "LaunchPaths", ((string)e.Attribute("LaunchPaths") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => new XElement(Sws + "string", p)))
                   : new XElement(Sws + "Message", (string)e.Attribute("Message")),
            new XElement(Sws + "ReleaseDt", (string)e.Attribute("ReleaseDt") + "T00:00:00")
        };

        private static void SendSoap(HttpListenerContext context, string operation, object result)
        {
            var response = new XElement(Sws + (operation + "Response"), result == null ? null : new XElement(Sws + (operation + "Result"), result));
            Send(context, 200, response);
        }

        /// <summary>Every registration request is refused: a SOAP fault for SOAP calls, 403 with an error for the REST API.</summary>
        private static void Refuse(HttpListenerContext context, string action)
        {
            if (action.Length > 0 || (context.Request.ContentType ?? string.Empty).Contains("xml"))
            {
                Fault(context, "Registration refused.");
            }
            else
            {
                Send(context, 403, "application/json", Encoding.UTF8.GetBytes("{\"Response\":{\"ErrorCode\":403,\"ErrorHeader\":\"Refused\",\"ErrorMessage\":\"Registration refused.\"}}"));
            }
        }

        public static void Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            using (var server = new RegistrationServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8087/", Path.Combine(folder, "updates.xml"), args.Length > 1 ? args[1] : Path.Combine(folder, "downloads")))
            {
                server.Start();
                Console.WriteLine("Registration and software-update stand-in on " + server.Prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
