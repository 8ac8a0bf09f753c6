// Stands in for the REST endpoints of the repair-information server: endpoint discovery, M1 authorization
// (MD5 digest and bearer tokens), account and device reads, the repair data (VIN decode, qualifier cascade,
// truck diagnostics, DTC selector, images, content references) and the secure-gateway (ISS) link calls,
// all looked up in RestData. Repair content (truck diagnostics, related terms, images, content references) is refused
// with HTTP 403 to an account whose subscription has ended.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RepairInfo
{
    static class Rest
    {
        const string V = "vendor/vnd.m1.";
        const string Terms = V + "repair.data.truckdiagnostic.terms.v1";

        // discovery id -> path suffix of its uri template
        static readonly Dictionary<string, string> Endpoints = new Dictionary<string, string>
        {
            { V + "account.activate.v1", "" }, { V + "oauth2.authorize.v1", "" }, { V + "oauth2.token.v1", "" },
            { V + "instance.register.v1", "" }, { V + "instance.activate.v2", "" }, { V + "auth.native.authorize.v1", "" },
            { V + "auth.native.token.v1", "" }, { V + "auth.native.token.refresh.v1", "" }, { V + "account.identity.read.v1", "" },
            { V + "account.subscription.status.read.v1", "" }, { V + "device.nasub.information.read.v1", "" },
            { V + "repair.data.vehicle.m1VehicleId.translation.v2", "/{source}/{target}" },
            { V + "repair.data.vehicle.qualifier.navigation.v3", "" },
            { Terms, "/{m1VehicleId}" },
            { V + "repair.data.truckdiagnostic.terms.related.v1", "/{m1VehicleId}" },
            { V + "repair.data.truckdiagnostic.dtc.selector.v1", "/{m1VehicleId}" },
        };

        static readonly object Sync = new object();
        static readonly Dictionary<string, string> Secrets = new Dictionary<string, string>(RestData.AppSecrets); // digest user -> secret
        static readonly Dictionary<string, string> Owners = new Dictionary<string, string>(); // activation id -> account
        static readonly Dictionary<string, string> Instances = new Dictionary<string, string>(); // instance number -> account
        static readonly Dictionary<string, string> Codes = new Dictionary<string, string>(); // authorization code -> account
        static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>(); // access token -> account
        static readonly Dictionary<string, string> Refresh = new Dictionary<string, string>(); // refresh token -> account
        static readonly Dictionary<string, string> IdTokens = new Dictionary<string, string>(); // ISS id token -> device
        static readonly Dictionary<string, string> IssRefresh = new Dictionary<string, string>(); // ISS refresh token -> device
        static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>(); // ISS session -> oem buffer
        static readonly Dictionary<string, string> NodeIds = new Dictionary<string, string>(); // qualifier set -> m1VehicleId
        static readonly Dictionary<string, Dictionary<string, string>> Nodes = new Dictionary<string, Dictionary<string, string>>();

        public static void Handle(HttpListenerContext ctx)
        {
            var r = ctx.Request;
            string path = r.Url.AbsolutePath.TrimStart('/');
            string root = r.Url.GetLeftPart(UriPartial.Authority) + "/";
            int qi = r.RawUrl.IndexOf('?');
            NameValueCollection q = HttpUtility.ParseQueryString(qi < 0 ? "" : r.RawUrl.Substring(qi + 1));
            string body = new StreamReader(r.InputStream).ReadToEnd();
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            lock (Sync)
            {
                if (path == "api/service/v1/discovery")
                {
                    var found = (q.GetValues("endpoints") ?? new string[0]).Where(Endpoints.ContainsKey);
                    Json(ctx, 200, new { endpoints = found.Select(n => new { name = n, uri = root + n + Endpoints[n] }) });
                    return;
                }
                string name = Endpoints.Keys.FirstOrDefault(k => path == k || path.StartsWith(k + "/"));
                string rest = name == null || path == name ? "" : path.Substring(name.Length + 1);
                string digestUser = DigestUser(r), account = Bearer(r);
                bool app = digestUser != null && RestData.AppSecrets.ContainsKey(digestUser);
                bool activation = digestUser != null && !app;
                switch (name ?? path)
                {
                    case V + "account.activate.v1":
                        if (!app) Error(ctx, 401, "unauthorized", "Digest authentication failed");
                        else if (!RestData.Devices.TryGetValue(form["serial_number"] ?? "", out account)) Error(ctx, 404, "unknown_device", "Unknown serial number");
                        else Json(ctx, 200, Activate(account));
                        return;
                    case V + "oauth2.authorize.v1":
                        if (!activation) Error(ctx, 401, "unauthorized", "Digest authentication failed");
                        else if (q["response_type"] != "code" || !RestData.AppSecrets.ContainsKey(q["client_id"] ?? "")) Error(ctx, 400, "invalid_request", "Unknown client or response type");
                        else Json(ctx, 200, new { RedirectUri = root, code = Code(Owners[digestUser]), state = q["state"] });
                        return;
                    case V + "oauth2.token.v1":
                        if (form["grant_type"] != "authorization_code" || !RestData.AppSecrets.ContainsKey(form["client_id"] ?? "") || !TakeCode(form["code"], out account))
                            Error(ctx, 400, "invalid_grant", "Unknown or used authorization code");
                        else Json(ctx, 200, new { access_token = Token(account, out string refresh), refresh_token = refresh, token_type = "bearer", expires_in = "3600", scope = "repair", response_message = "OK" });
                        return;
                    case V + "instance.register.v1":
                        if (!app) Error(ctx, 401, "unauthorized", "Digest authentication failed");
                        else if (string.IsNullOrEmpty(form["system_id"]) || string.IsNullOrEmpty(form["instance_type"])) Error(ctx, 400, "invalid_request", "system_id and instance_type are required");
                        else
                        {
                            string number = "INS-" + (1001 + Instances.Count);
                            Instances[number] = RestData.AppAccounts[digestUser];
                            Json(ctx, 200, new { instance_number = number });
                        }
                        return;
                    case V + "instance.activate.v2":
                        if (!app) Error(ctx, 401, "unauthorized", "Digest authentication failed");
                        else if (!Instances.TryGetValue(form["instance_number"] ?? "", out account)) Error(ctx, 404, "unknown_instance", "Unknown instance number");
                        else Json(ctx, 200, Activate(account));
                        return;
                    case V + "auth.native.authorize.v1":
                        if (!activation) Error(ctx, 401, "unauthorized", "Digest authentication failed");
                        else if (!Instances.ContainsKey(form["instance_number"] ?? "") || !RestData.AppSecrets.ContainsKey(form["application_access_id"] ?? "")) Error(ctx, 404, "unknown_instance", "Unknown instance or application");
                        else Json(ctx, 200, new { code = Code(Owners[digestUser]) });
                        return;
                    case V + "auth.native.token.v1":
                    case V + "auth.native.token.refresh.v1":
                        bool refreshing = name.EndsWith("refresh.v1");
                        if (!activation) Error(ctx, 401, "unauthorized", "Digest authentication failed");
                        else if (!RestData.AppSecrets.ContainsKey(form["application_access_id"] ?? "") || !(refreshing ? Refresh.TryGetValue(form["refresh_token"] ?? "", out account) && Refresh.Remove(form["refresh_token"]) : TakeCode(form["code"], out account)))
                            Error(ctx, 400, "invalid_grant", refreshing ? "Unknown refresh token" : "Unknown or used authorization code");
                        else Json(ctx, 200, new { access_token = Token(account, out string refresh), refresh_token = refresh, expiration_date_time_utc = DateTime.UtcNow.AddHours(1).ToString("o"), scope = "repair", token_type = "bearer" });
                        return;
                }
                if (account == null)
                {
                    Error(ctx, 401, "invalid_token", "Missing or unknown bearer token");
                    return;
                }
                string user;
                DateTime end;
                if ((name == Terms || name == V + "repair.data.truckdiagnostic.terms.related.v1" || path.StartsWith("repair/")) && !(RestData.SubscriptionEnds.TryGetValue(account, out end) && end >= DateTime.UtcNow))
                {
                    Error(ctx, 403, "subscription_expired", "The account's subscription has ended");
                    return;
                }
                switch (name ?? path)
                {
                    case V + "account.identity.read.v1":
                        user = Regex.Replace(form["user_access_id"] ?? "", @"_\d+\.\d+$", "");
                        if (!RestData.UserSecrets.TryGetValue(user, out string secret) || secret != Regex.Replace(form["user_access_secret"] ?? "", @"_\d+\.\d+$", ""))
                            Error(ctx, 401, "unauthorized", "Unknown user or wrong secret");
                        else Json(ctx, 200, RestData.Identities[user]);
                        return;
                    case V + "account.subscription.status.read.v1":
                        if (form["account_number"] != account || !RestData.SubscriptionEnds.TryGetValue(account, out end)) Error(ctx, 404, "unknown_account", "Unknown account");
                        else Json(ctx, 200, new { has_subscription = true, subscription_status_id = end >= DateTime.UtcNow ? 1 : 3, subscription_grace_period_in_days = 0, application_expiration_date_time_utc = end, subscription_expiration_date_time_utc = end, subscription_status = Status(end) });
                        return;
                    case V + "device.nasub.information.read.v1":
                        if (!RestData.Devices.TryGetValue(form["serial_number"] ?? "", out user) || user != account) Error(ctx, 404, "unknown_device", "Unknown serial number");
                        else Json(ctx, 200, new { subscription_status = Status(RestData.SubscriptionEnds[account]) });
                        return;
                    case V + "repair.data.vehicle.m1VehicleId.translation.v2":
                        VinDecode(ctx, rest.Split('/'), q, root);
                        return;
                    case V + "repair.data.vehicle.qualifier.navigation.v3":
                        Qualifiers(ctx, q);
                        return;
                    case Terms:
                        Diagnostics(ctx, rest, q, root);
                        return;
                    case V + "repair.data.truckdiagnostic.terms.related.v1":
                        Related(ctx, rest, q);
                        return;
                    case V + "repair.data.truckdiagnostic.dtc.selector.v1":
                        DtcSelector(ctx, rest.Split('/'), root + name + "/" + rest);
                        return;
                }
                var m = Regex.Match(path, @"^api/device/([^/]+)/v1/device/([^/]+)$");
                if (m.Success)
                {
                    if (!RestData.AppSecrets.ContainsKey(m.Groups[1].Value) || !Owners.TryGetValue(m.Groups[2].Value, out user) || user != account) Error(ctx, 404, "unknown_device", "Unknown access or activation id");
                    else
                    {
                        end = RestData.SubscriptionEnds[account];
                        int minutes = (int)(end - DateTime.UtcNow).TotalMinutes;
                        Json(ctx, 200, new { query_date_utc = DateTime.UtcNow, expected_expiration_date_utc = end, original_expiration_date_utc = end, time_to_expected_expiration_in_minutes = minutes, time_to_original_expiration_in_minutes = minutes, configured_grace_period_in_days = 0 });
                    }
                }
                else if (path.StartsWith("repair/images/") && RestData.Images.TryGetValue(path.Substring(14), out var image))
                    Send(ctx, 200, image.Key, image.Value);
                else if (path.StartsWith("repair/content/") && RestData.ContentReferences.TryGetValue(path.Substring(15), out string content))
                    Send(ctx, 200, "application/xml", Encoding.UTF8.GetBytes("<response>" + content + "</response>"));
                else if (path.StartsWith(V + "securegateway.iss."))
                    Iss(ctx, path.Substring(V.Length + 18), account, body);
                else
                    Error(ctx, 404, "not_found", "No such resource: " + path);
            }
        }

        static void VinDecode(HttpListenerContext ctx, string[] st, NameValueCollection q, string root)
        {
            if (st.Length != 2 || st[0] != "vin" || st[1] != "m1") { Error(ctx, 400, "invalid_request", "Only vin to m1 translation is served"); return; }
            if (!RestData.AppSecrets.ContainsKey(q["application_access_id"] ?? "")) { Error(ctx, 403, "forbidden", "Unknown application access id"); return; }
            var configs = RestData.Vehicles.Where(v => v.Vins.Contains(q["vin"]) && v.Country == q["country"])
                .GroupBy(v => NodeId(Pick(v.Q, 4)))
                .Select(g => new { year = int.Parse(g.First().Q["year"]), make = g.First().Q["make"], model = g.First().Q["model"], engineName = g.First().Q["engineName"], fuelType = g.First().FuelType, country = g.First().Country, m1VehicleId = g.Key, href = root + V + "repair.data.vehicle.qualifier.navigation.v3?productLine=Commercial&m1VehicleId=" + g.Key })
                .ToArray();
            if (configs.Length == 0) Error(ctx, 404, "unknown_vin", "No vehicle configuration for VIN " + q["vin"]);
            else Json(ctx, 200, new { vehicleConfigurations = new { vehicleConfiguration = configs } });
        }

        static void Qualifiers(HttpListenerContext ctx, NameValueCollection q)
        {
            string id = q["m1VehicleId"], qualifier = q["qualifier"];
            Dictionary<string, string> c;
            if (q["productLine"] != "Commercial") { Error(ctx, 400, "invalid_request", "Only the Commercial product line is served"); return; }
            if (id != null)
            {
                if (!Nodes.TryGetValue(id, out c)) { Error(ctx, 404, "unknown_vehicle", "Unknown m1VehicleId " + id); return; }
            }
            else
            {
                c = RestData.QualifierOrder.Where(k => q[char.ToUpper(k[0]) + k.Substring(1)] != null).ToDictionary(k => k, k => q[char.ToUpper(k[0]) + k.Substring(1)]);
                qualifier = qualifier ?? RestData.QualifierOrder.FirstOrDefault(k => !c.ContainsKey(k));
            }
            if (!RestData.QualifierOrder.Contains(qualifier) || c.ContainsKey(qualifier)) { Error(ctx, 400, "invalid_qualifier", "Qualifier not available here: " + qualifier); return; }
            var options = RestData.Vehicles.Where(v => (id != null || v.Country == q["country"]) && c.All(kv => v.Q[kv.Key] == kv.Value))
                .Select(v => v.Q[qualifier]).Distinct()
                .Select(value => new { value, m1VehicleId = NodeId(new Dictionary<string, string>(c) { [qualifier] = value }) }).ToArray();
            Json(ctx, 200, new { m1VehicleId = NodeId(c), vehicleQualifiers = c, qualifier, options = new { option = options } });
        }

        static void Diagnostics(HttpListenerContext ctx, string id, NameValueCollection q, string root)
        {
            string[] terms = q.GetValues("terms[]"), types = q.GetValues("types[]");
            if (!Nodes.ContainsKey(id)) { Error(ctx, 404, "unknown_vehicle", "Unknown m1VehicleId " + id); return; }
            if (terms == null || types == null) { Error(ctx, 400, "invalid_request", "terms[] and types[] are required"); return; }
            var systems = Systems(q);
            var html = new StringBuilder();
            foreach (var term in terms)
            {
                var components = new List<string>();
                var fault = RestData.Faults.FirstOrDefault(f => f.Term == term);
                if (term.StartsWith("component|") && RestData.Components.ContainsKey(term.Substring(10)))
                    components.Add(term.Substring(10));
                else if (term.StartsWith("system|") && RestData.SystemDiagrams.ContainsKey(term.Substring(7)))
                {
                    if (types.Contains("WiringDiagram_system"))
                        html.AppendFormat("<div class=\"WiringDiagram_system\"><h2>{0} wiring diagram</h2><img src=\"{1}repair/images/{2}\" /></div>", term.Substring(7), root, RestData.SystemDiagrams[term.Substring(7)]);
                }
                else if (fault != null)
                {
                    html.AppendFormat("<h1>{0}: {1}</h1>", string.Join(" ", fault.Codes), fault.Description);
                    components.Add(fault.Primary);
                }
                else { Error(ctx, 404, "unknown_term", "Unknown term " + term); return; }
                foreach (var name in components.Where(n => systems.Count == 0 || systems.Contains(RestData.Components[n].System)))
                    foreach (var type in types.Where(RestData.Components[name].Text.ContainsKey))
                        html.AppendFormat("<div class=\"{0}\"><h2>{0} - {1}</h2><p>{2}</p>{3}</div>", type, name, RestData.Components[name].Text[type],
                            type == "Location" && RestData.Components[name].Image != null ? "<img src=\"" + root + "repair/images/" + RestData.Components[name].Image + "\" />" : "");
            }
            Json(ctx, 200, new { status = html.Length > 0 ? "OK" : "NO_CONTENT", responseVersion = "1.0", data = html.ToString() });
        }

        static void Related(HttpListenerContext ctx, string id, NameValueCollection q)
        {
            var fault = RestData.Faults.FirstOrDefault(f => f.Term == q["term"]);
            if (!Nodes.ContainsKey(id)) { Error(ctx, 404, "unknown_vehicle", "Unknown m1VehicleId " + id); return; }
            if (fault == null) { Error(ctx, 404, "unknown_term", "Unknown term " + q["term"]); return; }
            string[] names = q["relationship"] == "primaryActionableComponent" ? new[] { fault.Primary } : q["relationship"] == "secondaryActionableComponent" ? fault.Secondary : null;
            if (names == null) { Error(ctx, 400, "invalid_relationship", "Unknown relationship " + q["relationship"]); return; }
            var systems = Systems(q);
            var found = names.Where(n => systems.Count == 0 || systems.Contains(RestData.Components[n].System)).Select(n => new { type = "component", name = n, systemType = RestData.Components[n].System });
            Json(ctx, 200, new { status = "OK", responseVersion = "1.0", data = new { terms = new { term = found } } });
        }

        static void DtcSelector(HttpListenerContext ctx, string[] p, string self)
        {
            if (!Nodes.ContainsKey(p[0]) || p.Length < 2 || p[1] != "protocol") { Error(ctx, 404, "unknown_vehicle", "Unknown m1VehicleId or selector path"); return; }
            string last = Uri.UnescapeDataString(p[p.Length - 1]);
            var faults = p.Length == 2 ? RestData.Faults : RestData.Faults.Where(f => f.Protocol == p[2] && (p.Length == 3 || f.MessageType == p[3] || f.Term == last)).ToArray();
            if (faults.Length == 0) { Error(ctx, 404, "unknown_protocol", "Nothing under " + string.Join("/", p.Skip(1))); return; }
            IEnumerable<object> actions;
            if (p.Length == 2)
                actions = faults.Select(f => f.Protocol).Distinct().Select(n => new { name = n, href = self + "/" + n });
            else if (p.Length == 3 && p[2] == "J1587")
                actions = faults.Select(f => f.MessageType).Distinct().Select(n => new { name = n, href = self + "/" + n });
            else
                actions = faults.Select(f => new { name = f.Term, href = self + (f.Term == last ? "" : "/" + Uri.EscapeDataString(f.Term)), details = f.Codes.Concat(new[] { f.Description }).Select(v => new { name = "code", value = v }) });
            Json(ctx, 200, new { navigation = new[] { new { name = last, actions } } });
        }

        static void Iss(HttpListenerContext ctx, string op, string account, string body)
        {
            JObject request, link;
            try { request = JObject.Parse(body); link = JObject.Parse((string)request["link_data"] ?? "{}"); }
            catch (JsonException) { IssReply(ctx, 400, new { errorCode = "ISS-400", errorDesc = "Malformed request", message = "link_data is not JSON" }); return; }
            string device, buffer, idToken = (string)link["IdToken"] ?? "";
            if (op == "authentication.v1")
            {
                if (!(RestData.Devices.TryGetValue((string)request["serial_number"] ?? "", out device) || Instances.TryGetValue((string)request["serial_number"] ?? "", out device)) || device != account)
                    IssReply(ctx, 401, new { errorCode = "ISS-401", errorDesc = "Unauthorized", message = "Unknown device" });
                else
                {
                    string id = NewId(), refresh = NewId();
                    IdTokens[id] = IssRefresh[refresh] = (string)request["serial_number"];
                    IssReply(ctx, 200, new { IdToken = id, ExpiresIn = "7200", RefreshToken = refresh });
                }
            }
            else if (op == "authentication.refresh.v1")
            {
                if (!IssRefresh.TryGetValue((string)link["RefreshToken"] ?? "", out device)) IssReply(ctx, 401, new { errorCode = "ISS-401", errorDesc = "Unauthorized", message = "Unknown refresh token" });
                else
                {
                    string id = NewId();
                    IdTokens[id] = device;
                    IssReply(ctx, 200, new { IdToken = id, ExpiresIn = "7200" });
                }
            }
            else if (op != "authentication.logout.v1" && op != "authorization.initiate.v1" && op != "authorization.sign.v1")
                Error(ctx, 404, "not_found", "No such secure gateway operation");
            else if (!IdTokens.ContainsKey(idToken))
                IssReply(ctx, 401, new { errorCode = "ISS-401", errorDesc = "Unauthorized", message = "Unknown or expired IdToken" });
            else if (op == "authentication.logout.v1")
            {
                IdTokens.Remove(idToken);
                IssReply(ctx, 200, new { message = "Logged out" });
            }
            else if (op == "authorization.initiate.v1")
            {
                if (!RestData.Oems.Contains((string)link["oemID"] ?? (string)request["oem_id"] ?? ""))
                    IssReply(ctx, 403, new { errorCode = "ISS-403", errorDesc = "Access denied", message = "Unknown OEM" });
                else
                {
                    string session = NewId();
                    Sessions[session] = NewId() + NewId();
                    IssReply(ctx, 200, new { oemBuffer = Sessions[session], sessionId = session });
                }
            }
            else if (!Sessions.TryGetValue((string)link["sessionID"] ?? "", out buffer) || (string)link["ecuChallenge"] == null)
                IssReply(ctx, 400, new { errorCode = "ISS-400", errorDesc = "Malformed request", message = "Unknown session or no challenge" });
            else
                using (var hmac = new HMACSHA256(Encoding.ASCII.GetBytes(buffer)))
                    IssReply(ctx, 200, new { sgwChallengeResponse = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes((string)link["ecuChallenge"]))), sessionID = (string)link["sessionID"] });
        }

        static void IssReply(HttpListenerContext ctx, int status, object content)
        {
            Json(ctx, 201, new { link_data = new { link_response_status_code = status, link_response_content = content }, response_date_time_utc = DateTime.UtcNow });
        }

        static string DigestUser(HttpListenerRequest r)
        {
            string h = r.Headers["Authorization"] ?? "", user, uri, secret;
            if (!h.StartsWith("Digest ")) return null;
            var f = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(h, "(\\w+)=\"([^\"]*)\"")) f[m.Groups[1].Value] = m.Groups[2].Value;
            if (!f.TryGetValue("username", out user) || !Secrets.TryGetValue(user, out secret) || !f.TryGetValue("uri", out uri) || !r.Url.PathAndQuery.StartsWith(uri)
                || !f.ContainsKey("nonce") || !f.ContainsKey("response") || f.ContainsKey("realm") && f["realm"] != RestData.Realm) return null;
            return Md5(Md5(user + ":" + RestData.Realm + ":" + secret) + ":" + f["nonce"] + ":" + Md5(r.HttpMethod + ":" + uri)) == f["response"] ? user : null;
        }

        static string Bearer(HttpListenerRequest r)
        {
            string h = r.Headers["Authorization"] ?? "", account;
            return h.StartsWith("Bearer ") && Tokens.TryGetValue(h.Substring(7), out account) ? account : null;
        }

        static string Md5(string s)
        {
            using (var md5 = MD5.Create()) return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLower();
        }

        static string NewId() => Guid.NewGuid().ToString("N");

        static object Activate(string account)
        {
            string id = "act-" + NewId(), secret = NewId();
            Secrets[id] = secret;
            Owners[id] = account;
            return new { activation_id = id, activation_secret = secret };
        }

        static string Code(string account)
        {
            string code = NewId();
            Codes[code] = account;
            return code;
        }

        static bool TakeCode(string code, out string account)
        {
            return Codes.TryGetValue(code ?? "", out account) && Codes.Remove(code);
        }

        static string Token(string account, out string refresh)
        {
            string token = NewId();
            Tokens[token] = Refresh[refresh = NewId()] = account;
            return token;
        }

        static string Status(DateTime end) => end >= DateTime.UtcNow ? "Active" : "Cancelled";

        static HashSet<string> Systems(NameValueCollection q)
        {
            var names = new Dictionary<string, string> { { "Engine", "engine" }, { "Abs", "brake system" }, { "Transmission", "transmission system" } };
            return new HashSet<string>((q.GetValues("systemTypes[]") ?? new string[0]).Where(names.ContainsKey).Select(s => names[s]));
        }

        static Dictionary<string, string> Pick(Dictionary<string, string> q, int count)
        {
            return RestData.QualifierOrder.Take(count).ToDictionary(k => k, k => q[k]);
        }

        static string NodeId(Dictionary<string, string> c)
        {
            string key = string.Join("&", RestData.QualifierOrder.Where(c.ContainsKey).Select(k => k + "=" + c[k])), id;
            if (!NodeIds.TryGetValue(key, out id))
            {
                NodeIds[key] = id = "M" + (1000 + NodeIds.Count);
                Nodes[id] = c;
            }
            return id;
        }

        static void Json(HttpListenerContext ctx, int status, object o)
        {
            Send(ctx, status, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o)));
        }

        static void Error(HttpListenerContext ctx, int status, string error, string message)
        {
            if ((ctx.Request.AcceptTypes ?? new string[0]).Contains("application/xml"))
                Send(ctx, status, "application/xml", Encoding.UTF8.GetBytes(string.Format("<response><http_status_code>{0}</http_status_code><error>{1}</error><message>{2}</message></response>", status, error, SecurityElementEscape(message))));
            else
                Json(ctx, status, new { http_status_code = status, error, message });
        }

        static string SecurityElementEscape(string s) => System.Security.SecurityElement.Escape(s);

        static void Send(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
