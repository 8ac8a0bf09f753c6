// Stands in for the vehicle-history API server that Dorvodor.Hds.VehicleHistoryApi.Client (024) calls.
// Start: `mono VehicleHistoryApi.exe PORT [TOKEN]`, listening on http://127.0.0.1:PORT/.
// Keeps in memory, apart per DomainGuid header, what is posted or put under each path and serves it back:
// JSON objects as application/json, plain text as text/plain, other bodies as files (application/octet-stream, named by Content-Disposition).
// GET /api/vehiclesessions/search?vin=START&unitNumber=UNIT lists the stored sessions that match.
// POST /api/emailsharingoption/register {Email} sends a secret code (SentCodes, console); POST .../validate
// {Email, SecretCode} with the right code gives {ownerGuid, domainGuid}, else 422.
// POST /api/customerexchangeguids (text: base64 of a registered e-mail) gives {Guid}, NOENTRY or NORECORDS.
// GET /ping gives the api-supported-versions header; GET /swagger/v1/swagger.json lists the stored paths.
// Given a TOKEN, a request without "Bearer TOKEN" gets 401; an unhandled fault gives 500.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VehicleHistoryApi
{
    public class VehicleHistoryApiServer
    {
        public const string ApiVersion = "1.0";
        readonly HttpListener listener = new HttpListener();
        readonly string token;
        readonly Dictionary<string, Resource> store = new Dictionary<string, Resource>();

        class Resource { public byte[] Body; public string ContentType; public string FileName; }

        public VehicleHistoryApiServer(int port, string token = null)
        {
            this.token = token;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public NameValueCollection LastRequestHeaders { get; private set; }

        /// <summary>
        /// The secret code last sent (by the stand-in's "mail": this list and the console) to each registered e-mail.
        /// </summary>
        public Dictionary<string, string> SentCodes { get; } = new Dictionary<string, string>();
        readonly Random random = new Random();

        public static void Main(string[] args)
        {
            new VehicleHistoryApiServer(int.Parse(args[0]), args.Length > 1 ? args[1] : null).Start();
            Console.WriteLine("VehicleHistoryApi listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true }.Start();
        }

        void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                LastRequestHeaders = request.Headers;
                var path = request.Url.AbsolutePath.Trim('/');
                if (path == "ping")
                {
                    response.AddHeader("api-supported-versions", ApiVersion);
                    Reply(response, 200, "text/plain", "pong");
                }
                else if (token != null && request.Headers["Authorization"] != "Bearer " + token)
                    response.StatusCode = 401;
                else
                    lock (store)
                        Handle(request, response, new Guid(request.Headers["DomainGuid"] ?? Guid.Empty.ToString()) + "/", path);
            }
            catch (Exception ex)
            {
                try { Reply(response, 500, "text/plain", ex.Message); } catch { }
            }
            finally
            {
                try { response.Close(); } catch { }
            }
        }

        void Handle(HttpListenerRequest request, HttpListenerResponse response, string domain, string path)
        {
            store.TryGetValue(domain + path, out var stored);
            switch (request.HttpMethod)
            {
                case "GET" when path == "swagger/v1/swagger.json":
                    var paths = new JObject(store.Keys.Where(k => k.StartsWith(domain))
                        .Select(k => new JProperty("/" + k.Substring(domain.Length), new JObject(new JProperty("get", new JObject())))));
                    Reply(response, 200, "application/json", new JObject(new JProperty("swagger", "2.0"),
                        new JProperty("info", new JObject(new JProperty("title", "Vehicle History API"), new JProperty("version", ApiVersion))),
                        new JProperty("paths", paths)).ToString());
                    return;
                case "POST" when path == "api/emailsharingoption/register":
                    var registration = JObject.Parse(Encoding.UTF8.GetString(Read(request).Body));
                    var email = (string)registration["Email"] ?? "";
                    if (!email.Contains("@"))
                    {
                        Reply(response, 422, "application/json", new JObject(new JProperty("code", 1060), new JProperty("message", "E-mail is invalid")).ToString());
                        return;
                    }
                    SentCodes[email] = random.Next(100000, 1000000).ToString();
                    Console.WriteLine("secret code for " + email + ": " + SentCodes[email]);
                    Reply(response, 200, "application/json", new JObject(new JProperty("message", "Secret code sent")).ToString());
                    return;
                case "POST" when path == "api/emailsharingoption/validate":
                    // A right code gives the owner guid of the e-mail and the guid of its domain (the part after @).
                    var validation = JObject.Parse(Encoding.UTF8.GetString(Read(request).Body));
                    var address = (string)validation["Email"] ?? "";
                    if (!SentCodes.TryGetValue(address, out var code) || code != (string)validation["SecretCode"])
                    {
                        Reply(response, 422, "application/json", new JObject(new JProperty("code", 1030), new JProperty("message", "Secret code is incorrect")).ToString());
                        return;
                    }
                    Reply(response, 200, "application/json", new JObject(new JProperty("ownerGuid", NameGuid(address)), new JProperty("domainGuid", NameGuid(address.Substring(address.IndexOf('@') + 1)))).ToString());
                    return;
                case "POST" when path == "api/customerexchangeguids":
                    // The stand-in's exchange code is the base64 of a registered e-mail (no real encryption): it gives
                    // that e-mail's owner guid, NOENTRY for any other code, NORECORDS while no session is stored.
                    var exchange = Encoding.UTF8.GetString(Read(request).Body);
                    string owner = null;
                    try { owner = Encoding.UTF8.GetString(Convert.FromBase64String(exchange)); } catch (FormatException) { }
                    if (!store.Keys.Any(k => k.StartsWith(domain + "api/vehiclesessions/")))
                        Reply(response, 200, "text/plain", "NORECORDS");
                    else if (owner == null || !SentCodes.ContainsKey(owner))
                        Reply(response, 200, "text/plain", "NOENTRY");
                    else
                        Reply(response, 200, "text/plain", new JObject(new JProperty("Guid", NameGuid(owner))).ToString());
                    return;
                case "GET" when path == "api/vehiclesessions/search":
                    // The sessions stored under api/vehiclesessions/ID whose Vin starts with ?vin= and whose
                    // UnitNumber is ?unitNumber= (each when given).
                    var vin = request.QueryString["vin"];
                    var unitNumber = request.QueryString["unitNumber"];
                    var found = store.Where(p => p.Key.StartsWith(domain + "api/vehiclesessions/") && p.Key.Count(c => c == '/') == 3 && p.Value.ContentType == "application/json")
                        .Select(p => JObject.Parse(Encoding.UTF8.GetString(p.Value.Body)))
                        .Where(o => (vin == null || ((string)o["Vin"] ?? "").StartsWith(vin, StringComparison.OrdinalIgnoreCase))
                                 && (unitNumber == null || (string)o["UnitNumber"] == unitNumber));
                    Reply(response, 200, "application/json", new JArray(found).ToString());
                    return;
                case "GET":
                case "DELETE":
                    if (stored == null)
                        Reply(response, 404, "text/plain", path + " not found");
                    else if (request.HttpMethod == "DELETE")
                    {
                        store.Remove(domain + path);
                        Reply(response, 200, "text/plain", path + " deleted");
                    }
                    else
                        Reply(response, stored);
                    return;
                case "POST":
                case "PUT":
                    if (request.HttpMethod == "POST" && stored != null)
                    {
                        Reply(response, 409, "text/plain", path + " already exists");
                        return;
                    }
                    if (request.HttpMethod == "PUT" && stored == null)
                    {
                        Reply(response, 404, "text/plain", path + " not found");
                        return;
                    }
                    var resource = Read(request);
                    if (resource.ContentType == "application/json")
                    {
                        JToken json;
                        try { json = JToken.Parse(Encoding.UTF8.GetString(resource.Body)); }
                        catch (JsonReaderException ex) { Reply(response, 400, "text/plain", ex.Message); return; }
                        if (json.Type == JTokenType.Null)
                        {
                            Reply(response, 400, "text/plain", "A request body is required.");
                            return;
                        }
                        if (json.Type != JTokenType.Object)
                        {
                            Reply(response, 422, "text/plain", "The body of " + path + " must be a JSON object.");
                            return;
                        }
                    }
                    store[domain + path] = resource;
                    Reply(response, resource);
                    return;
                default:
                    response.StatusCode = 405;
                    return;
            }
        }

        static string NameGuid(string name) =>
            new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(name.ToLowerInvariant()))).ToString();

        static Resource Read(HttpListenerRequest request)
        {
            using (var body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                var isJson = (request.ContentType ?? "").StartsWith("application/json");
                var isText = (request.ContentType ?? "").StartsWith("text/plain");
                var disposition = request.Headers["Content-Disposition"];
                return new Resource
                {
                    Body = body.ToArray(),
                    ContentType = isJson ? "application/json" : isText ? "text/plain" : "application/octet-stream",
                    FileName = isJson || isText || disposition == null ? null : new ContentDisposition(disposition).FileName
                };
            }
        }

        static void Reply(HttpListenerResponse response, Resource resource)
        {
            if (resource.FileName != null)
                response.AddHeader("Content-Disposition", "attachment; filename=" + resource.FileName);
            Reply(response, 200, resource.ContentType, resource.Body);
        }

        static void Reply(HttpListenerResponse response, int status, string contentType, string text)
        {
            Reply(response, status, contentType, Encoding.UTF8.GetBytes(text));
        }

        static void Reply(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
