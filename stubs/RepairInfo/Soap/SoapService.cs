// Stands in for the repair-information SOAP services (WCF BasicHttpBinding, SOAP 1.1) that
// Renrizo.RepairConnect.Sdk.ServiceProxy calls: authentication/session, vehicle catalogue (Mtc),
// fault code types, images, J1587, J1939, OBD-II and OEM code lookups with their facets.
// Requests are looked up in the small data set of SoapData.cs; sessions and passwords live in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace RepairInfo
{
    public static class SoapService
    {
        static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/", Svc = "http://renrizo.com/renrizoservice",
            Common = "http://schemas.datacontract.org/2004/07/Renrizo.Services.Common", FacetNs = "http://Renrizo.com/RenrizoService/FacetData.xsd";
        static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();

        class Result
        {
            public string Validation = "ValidParameters", Message, Xml;
            public List<XElement> Extra = new List<XElement>();
            public XNamespace Ns;
            public Result Add(string name, object value) { Extra.Add(new XElement(Ns + name, value)); return this; }
        }

        public static bool TryHandle(HttpListenerContext context)
        {
            string action = context.Request.Headers["SOAPAction"];
            if (action == null) return false;
            string[] parts = action.Trim('"').Split('/');
            string service = parts[parts.Length - 2], op = parts[parts.Length - 1];
            XElement param = XDocument.Load(context.Request.InputStream).Root.Element(Env + "Body").Elements().First().Elements().FirstOrDefault();
            var req = param == null ? new Dictionary<string, string>() : param.Elements().GroupBy(e => e.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value);
            var r = new Result { Ns = "http://schemas.datacontract.org/2004/07/Renrizo." + (service == "IAuthenticationService" ? "Authentication" : service == "IMtcService" ? "Mtc" : "MtFaultCode") + ".Common" };
            lock (Sessions)
            {
                if (service == "IAuthenticationService") Authenticate(op, req, r);
                else if (!Sessions.ContainsKey(Get(req, "SessionTicket") ?? "")) { r.Validation = "InvalidSession"; r.Message = "Invalid session"; }
                else if (service == "IMtcService") Catalogue(op, req, r);
                else if (service == "IMtImageService") Graphic(req, r);
                else if (service == "IMtFaultCodeService")
                    r.Xml = List("FaultCodeTypes", "FaultCodeType", SoapData.Types.Select((t, i) => new { t, i }).Where(x => SoapData.Faults.Any(f => f.Type == x.t && f.Vehicle == Int(req, "UniqueVehicleId"))).Select(x => Row(x.i + 1, x.t)));
                else Codes(service.Substring(3, service.Length - 10).ToUpper(), op, req, r);
            }
            if (r.Validation == "ValidParameters" && r.Xml == null && r.Extra.Count == 0 && r.Message == null) { r.Validation = "InValidParameters"; r.Message = "Not found"; }
            var body = new XElement(Svc + op + "Response", new XElement(Svc + op + "Result",
                new XAttribute(XNamespace.Xmlns + "a", Common), new XAttribute(XNamespace.Xmlns + "b", r.Ns),
                new XElement(Common + "StatusCode", r.Validation == "ValidParameters" ? 0 : 1),
                r.Message == null ? null : new XElement(Common + "StatusMessage", r.Message),
                new XElement(Common + "ValidationStatus", r.Validation),
                r.Xml == null ? null : new XElement(Common + "XmlData", r.Xml), r.Extra));
            byte[] bytes = Encoding.UTF8.GetBytes(new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Env), new XElement(Env + "Body", body)).ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            return true;
        }

        static string Get(Dictionary<string, string> req, string key) => req.TryGetValue(key, out string v) ? v : null;
        static int Int(Dictionary<string, string> req, string key) => int.TryParse(Get(req, key), out int v) ? v : 0;
        static XAttribute[] Row(object id, string name) => new[] { new XAttribute("ID", id), new XAttribute("NM", name) };

        static string List(string root, string item, IEnumerable<XAttribute[]> rows)
        {
            XNamespace ns = "http://Renrizo.com/RenrizoService/" + root + "List.xsd";
            var items = rows.Select(a => new XElement(ns + item, a)).ToList();
            return items.Count == 0 ? null : new XElement(ns + root, items).ToString();
        }

        static void Authenticate(string op, Dictionary<string, string> req, Result r)
        {
            string user = Get(req, "UserName"), ticket = Get(req, "SessionTicket");
            bool valid = user != null && SoapData.Users.TryGetValue(user, out string password) && password == Get(req, "Password");
            switch (op)
            {
                case "CreateSession":
                case "CreateSessionV2":
                    if (!valid) { r.Add("Status", "RequiresUsernamePasswordLogin"); break; }
                    if (SoapData.MustChangePassword.Contains(user)) { r.Add("Status", "RequiresUsernamePasswordChange"); break; }
                    ticket = Guid.NewGuid().ToString("N");
                    Sessions[ticket] = user;
                    r.Add("SessionTicket", ticket).Add("Status", "Success");
                    break;
                case "UpdateUserNamePassword":
                    string newUser = Get(req, "NewUserName") ?? "", newPassword = Get(req, "NewPassword") ?? "";
                    string status = user == null || !SoapData.Users.ContainsKey(user) ? "InvalidOldUsername" : !valid ? "InvalidOldPassword"
                        : newUser.Length < 4 || newPassword.Length < 6 ? "PasswordorUsernameTooShort"
                        : newUser != user && SoapData.Users.ContainsKey(newUser) ? "NotUniqueNewUserName"
                        : newPassword == SoapData.Users[user] ? "PasswordNotChanged" : "Success";
                    if (status == "Success")
                    {
                        SoapData.Users.Remove(user);
                        SoapData.Users[newUser] = newPassword;
                        SoapData.MustChangePassword.Remove(user);
                    }
                    r.Add("RepositoryStatus", status).Add("Status", status == "Success" ? "Success" : "UpdateException");
                    break;
                case "CloseSession":
                    if (!Sessions.Remove(ticket ?? "")) r.Validation = "InvalidSession";
                    r.Message = r.Validation == "InvalidSession" ? "Invalid session" : "Closed";
                    break;
                case "ActiveSessions":
                    if (!valid) { r.Validation = "InValidParameters"; r.Message = "Invalid credentials"; break; }
                    r.Xml = List("Sessions", "Session", Sessions.Where(s => s.Value == user).Select(s => Row(s.Key, user)));
                    r.Add("Status", r.Xml == null ? "NoSessions" : "Success");
                    break;
                case "ReleaseActiveSession":
                    string release = Get(req, "ReleaseSessionTicket") ?? "";
                    if (valid && Sessions.TryGetValue(release, out string owner) && owner == user) { Sessions.Remove(release); r.Message = "Released"; }
                    else r.Validation = "InValidParameters";
                    break;
                case "ActiveModules":
                    if (!Sessions.ContainsKey(ticket ?? "")) { r.Validation = "InvalidSession"; break; }
                    r.Xml = List("Modules", "Module", SoapData.Types.Select((t, i) => Row(i + 1, t)));
                    break;
            }
        }

        static void Catalogue(string op, Dictionary<string, string> req, Result r)
        {
            int year = Int(req, "Year"), make = Int(req, "MakeId"), model = Int(req, "ModelId");
            var v = SoapData.Vehicles.Where(x => (year == 0 || x.Year == year) && (make == 0 || x.MakeId == make) && (model == 0 || x.ModelId == model));
            switch (op)
            {
                case "GetYears": r.Xml = List("Years", "Year", v.Select(x => x.Year).Distinct().Select(y => Row(y, y.ToString()))); break;
                case "GetMakes": r.Xml = year == 0 ? null : List("Makes", "Make", v.GroupBy(x => x.MakeId).Select(g => Row(g.Key, g.First().Make))); break;
                case "GetModels": r.Xml = make == 0 ? null : List("Models", "Model", v.GroupBy(x => x.ModelId).Select(g => Row(g.Key, g.First().Model))); break;
                case "GetEngines": r.Xml = model == 0 ? null : List("Engines", "Engine", v.Select(x => Row(x.EngineId, x.Engine))); break;
                case "GetUniqueVehicleIdFromMtc":
                    var hit = model == 0 ? null : v.FirstOrDefault(x => x.EngineId == Int(req, "EngineId"));
                    if (hit != null) r.Add("UniqueVehicleId", hit.Id);
                    break;
                case "DecodeVin":
                    r.Xml = List("Vehicles", "Vehicle", SoapData.Vehicles.Where(x => string.Equals(x.Vin, Get(req, "Vin"), StringComparison.OrdinalIgnoreCase))
                        .Select(x => Row(x.Id, x.Year + " " + x.Make + " " + x.Model + " " + x.Engine).Concat(new[] { new XAttribute("VIN", x.Vin) }).ToArray()));
                    break;
            }
        }

        static void Graphic(Dictionary<string, string> req, Result r)
        {
            string name = (Get(req, "GraphicName") ?? "").TrimStart('G');
            if (SoapData.Images.TryGetValue(name, out string[] image))
            {
                XNamespace ns = "http://Renrizo.com/RenrizoService/GraphicImage.xsd";
                r.Xml = new XElement(ns + "GRAPHICIMAGE", new XElement(ns + "IMAGE", new XAttribute("NAME", name), new XAttribute("TYPE", image[0]), new XAttribute("VALUE", image[1]))).ToString();
            }
        }

        // Fault codes are keyed per type: J1939 SA/SPN/FMI, J1587 MID/(P|S)PID-or-SID/FMI, OBDII system/trouble code, OEM code.
        static void Codes(string type, string op, Dictionary<string, string> req, Result r)
        {
            int vehicle = Int(req, "UniqueVehicleId"), faultId = Int(req, "UniqueFaultCodeId");
            string pidSid = (Get(req, "IsPid") == "true" ? "P" : "S") + Get(req, "PidSidCode");
            string[] keys = type == "J1939" ? new[] { Get(req, "SaCode"), Get(req, "SpnCode"), Get(req, "FmiCode") }
                : type == "J1587" ? new[] { Get(req, "MidCode"), Get(req, "PidSidCode") == null ? null : pidSid, Get(req, "FmiCode") }
                : type == "OBDII" ? new[] { Get(req, "SystemIdCode"), Get(req, "TroubleCode") } : new[] { Get(req, "OemCode") };
            var faults = SoapData.Faults.Where(f => f.Type == type && f.Vehicle == vehicle).ToList();
            var matches = faults.Where(f => keys.Select((k, i) => k == null || k == f.Keys[i]).All(b => b)).ToList();
            var fault = faults.FirstOrDefault(f => f.Id == faultId);
            int componentId = Int(req, "ComponentId");
            string component = fault != null && fault.Components.Contains(componentId) || op == "GetWiringComponent" && faults.Any(f => f.Components.Contains(componentId))
                ? SoapData.Components[componentId] : null;
            switch (op)
            {
                case "GetSaCodes": r.Xml = Level("SaCodes", "SaCode", matches, 0, k => "SA" + k); break;
                case "GetMidCodes": r.Xml = Level("MidCodes", "MidCode", matches, 0, k => "MID" + k); break;
                case "GetSystemIdCodes": r.Xml = Level("SystemIdCodes", "SystemIdCode", matches, 0, k => "SYS" + k); break;
                case "GetOemCodes": r.Xml = List("OemCodes", "OemCode", matches.Select(f => Row(f.Keys[0], f.Description))); break;
                case "GetSpnCodes": r.Xml = keys[0] == null ? null : Level("SpnCodes", "SpnCode", matches, 1, k => "SPN" + k); break;
                case "GetPidCodes": r.Xml = keys[0] == null ? null : Level("PidCodes", "PidCode", matches.Where(f => f.Keys[1][0] == 'P'), 1, k => "PID" + k.Substring(1), k => k.Substring(1)); break;
                case "GetSidCodes": r.Xml = keys[0] == null ? null : Level("SidCodes", "SidCode", matches.Where(f => f.Keys[1][0] == 'S'), 1, k => "SID" + k.Substring(1), k => k.Substring(1)); break;
                case "GetTroubleCodes": r.Xml = keys[0] == null ? null : List("TroubleCodes", "TroubleCode", matches.Select(f => Row(f.Keys[1], f.Description))); break;
                case "GetFmiCodes": r.Xml = keys[1] == null ? null : Level("FmiCodes", "FmiCode", matches, 2, k => "FMI" + k); break;
                case "GetFaultCodeDetails": r.Xml = keys.Any(k => k == null) ? null : Details(matches); break;
                case "GetJ1939FromUniqueFaultCodeId":
                case "GetJ1587FromUniqueFaultCodeId":
                case "GetObdiiFromUniqueFaultCodeId":
                case "GetOemFromUniqueFaultCodeId": r.Xml = fault == null ? null : Details(new[] { fault }); break;
                case "GetComponents": r.Xml = fault == null ? null : List("Components", "Component", fault.Components.Select(c => Row(c, SoapData.Components[c]))); break;
                case "GetWiringParents": r.Xml = List("Components", "Component", faults.SelectMany(f => f.Components).Distinct().Select(c => Row(c, SoapData.Components[c]))); break;
                case "GetDescription": r.Xml = fault == null ? null : Facet(req, fault.Description, 0); break;
                case "GetTestingStepsForFaultCode":
                    r.Xml = fault == null ? null : Facet(req, string.Join(" ", fault.Components.Select((c, i) => (i + 1) + ". Test " + SoapData.Components[c] + ".")), 0);
                    break;
                case "GetWiringComponent": r.Xml = component == null ? null : Facet(req, "Wiring of " + component, componentId); break;
                default: r.Xml = component == null ? null : Facet(req, op.Substring(3) + ": " + component, componentId); break;
            }
        }

        static string Level(string root, string item, IEnumerable<SoapData.Fault> faults, int level, Func<string, string> nameKey, Func<string, string> id = null) =>
            List(root, item, faults.Select(f => f.Keys[level]).Distinct().Select(k => Row(id == null ? k : id(k), SoapData.Names[nameKey(k)])));

        static string Details(IEnumerable<SoapData.Fault> faults) =>
            List("FaultCodeDetails", "FaultCodeDetail", faults.Select(f => Row(f.Id, f.Type + " " + string.Join("-", f.Keys)).Concat(new[] { new XAttribute("DS", f.Description) }).ToArray()));

        // FacetData XML, or with ApplyXslt its HTML rendering.
        static string Facet(Dictionary<string, string> req, string text, int graphic)
        {
            string[] image = null;
            if (graphic != 0) SoapData.Images.TryGetValue(graphic.ToString(), out image);
            if (Get(req, "ApplyXslt") == "true")
                return new XElement("html", new XElement("body", new XElement("p", text),
                    image == null ? null : new XElement("img", new XAttribute("src", "graphics/G" + graphic)))).ToString();
            return new XElement(FacetNs + "FACETDATA", new XElement(FacetNs + "PARA", text), image == null ? null : new XElement(FacetNs + "FIGURE",
                new XElement(FacetNs + "GRAPHIC", new XAttribute("GRAPHICNAME", "G" + graphic), new XAttribute("GRAPHICTYPE", image[0])),
                new XElement(FacetNs + "CAPTION", SoapData.Components[graphic]))).ToString();
        }
    }
}
