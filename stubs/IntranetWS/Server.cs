// Stands in for the intranet web service (ZALLAFEN.Intranet.App.WS): routing, sign-in, tokens, the shell routes and the PDF writer.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace IntranetWS;

public sealed partial class Server
{
    const string Base = "/ZALLAFEN.Intranet.App.WS/";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>The data file as loaded, changed in memory by what the app posts (tests may read it, e.g. a sent PIN).</summary>
    public JsonObject Data { get; }
    public WebApplication App { get; }

    record Session(JsonObject User, string Access, string Refresh, DateTime Expires);
    record Route(string Method, bool Anonymous, Func<Req, object> Run);
    sealed class Req
    {
        public HttpContext Http; public JsonObject User; public Session Session; public JsonNode Body; public IFormCollection Form;
        /// <summary>A query value, or a field of the posted JSON object (passwords are posted, not put in the address).</summary>
        public string Q(string name) => Body is JsonObject b ? S(b[name]) ?? "" : Http.Request.Query[name].ToString();
        public int QI(string name) => int.TryParse(Q(name), out var i) ? i : 0;
    }

    readonly Dictionary<string, Route> routes = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Session> access = new(), refresh = new();
    readonly object gate = new();

    /// <summary>Data path: --data PATH (or --data=PATH), else INTRANET_WS_DATA, else data.json beside the program.</summary>
    public Server(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var path = builder.Configuration["data"] ?? Environment.GetEnvironmentVariable("INTRANET_WS_DATA")
                   ?? Path.Combine(AppContext.BaseDirectory, "data.json");
        Data = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        Resolve(Data);
        ShellRoutes(); InfoRoutes(); TimeRoutes(); TramitsRoutes(); PractiquesRoutes();
        App = builder.Build();
        App.Map(Base + "{**path}", Handle);
    }

    void Add(string method, string path, Func<Req, object> run, bool anonymous = false) => routes[path] = new Route(method, anonymous, run);
    void Get(string path, Func<Req, object> run, bool anonymous = false) => Add("GET", path, run, anonymous);
    void Post(string path, Func<Req, object> run) => Add("POST", path, run);

    async Task<IResult> Handle(HttpContext http, string path)
    {
        if (path == null || !routes.TryGetValue(path.TrimEnd('/'), out var r)) return Results.NotFound();
        if (!string.Equals(http.Request.Method, r.Method, StringComparison.OrdinalIgnoreCase)) return Results.StatusCode(405);
        var q = new Req { Http = http };
        if (http.Request.HasFormContentType) q.Form = await http.Request.ReadFormAsync();
        else if (r.Method == "POST")
            try { q.Body = await JsonNode.ParseAsync(http.Request.Body); } catch (JsonException) { return Results.BadRequest(); }
        lock (gate)
        {
            if (!r.Anonymous)
            {
                var auth = http.Request.Headers.Authorization.ToString();
                if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !access.TryGetValue(auth[7..].Trim(), out var s) || s.Expires < DateTime.Now)
                {
                    http.Response.Headers.WWWAuthenticate = "Bearer";
                    return Text(new JsonObject { ["Message"] = M("NoAutoritzat") }, 401);
                }
                q.User = s.User; q.Session = s;
            }
            var res = r.Run(q);
            return res switch { IResult ir => ir, byte[] pdf => Results.File(pdf, "application/pdf"), _ => Text(res) };
        }
    }

    static IResult Text(object o, int status = 200) =>
        Results.Text(JsonSerializer.Serialize(o, o?.GetType() ?? typeof(object), Json), "application/json; charset=utf-8", Encoding.UTF8, status);

    /// <summary>The answer GetFile turns into null: the file is not (or no longer) there.</summary>
    static IResult Gone => Results.StatusCode(410);

    // ---- JSON helpers ----
    static string S(JsonNode n) => n == null ? null : n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
    static int I(JsonNode n) => n is JsonValue v && v.TryGetValue(out int i) ? i : int.TryParse(S(n), out i) ? i : 0;
    static double Dbl(JsonNode n) => n is JsonValue v && v.TryGetValue(out double d) ? d : double.TryParse(S(n), NumberStyles.Float, Inv, out d) ? d : 0;
    static bool B(JsonNode n) => n is JsonValue v && v.TryGetValue(out bool b) && b;
    static DateTime D(JsonNode n) => DateTime.TryParse(S(n), Inv, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;
    static string Iso(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", Inv);
    static string Day(DateTime d) => d.ToString("dd/MM/yyyy", Inv);
    static string Euros(double d) => d.ToString("#,##0.00", Inv).Replace(",", " ").Replace(".", ",").Replace(" ", ".") + " €";
    static bool Eq(JsonNode n, string v) => string.Equals(S(n), v, StringComparison.OrdinalIgnoreCase);
    static JsonArray Arr(JsonNode n) => n as JsonArray ?? new JsonArray();
    static IEnumerable<JsonObject> Objs(JsonNode n) => Arr(n).OfType<JsonObject>();
    static JsonObject Find(JsonNode list, string key, string value) => Objs(list).FirstOrDefault(o => Eq(o[key], value));
    static JsonArray List(JsonObject o, string key) => o[key] as JsonArray ?? (JsonArray)(o[key] = new JsonArray());
    static JsonArray ToArray(IEnumerable<JsonNode> items) => new(items.Select(i => i?.DeepClone()).ToArray());
    static JsonObject Pick(JsonObject src, params string[] keys)
    {
        var o = new JsonObject();
        foreach (var k in keys) o[k] = src?[k]?.DeepClone();
        return o;
    }
    static string NewId() => Guid.NewGuid().ToString();
    static string Random(int bytes) => Convert.ToBase64String(RandomNumberGenerator.GetBytes(bytes)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    string M(string key, params object[] args) => string.Format(S(Data["Missatges"]?[key]) ?? key, args);

    /// <summary>Dates in the data may be written "today", "today-3", "today+1T08:30": they are resolved at load, so the data stays current.</summary>
    static void Resolve(JsonNode node)
    {
        var children = node switch
        {
            JsonObject o => o.Select(p => (Key: (object)p.Key, p.Value)).ToList(),
            JsonArray a => a.Select((v, i) => (Key: (object)i, Value: v)).ToList(),
            _ => null
        };
        foreach (var (key, value) in children ?? new())
        {
            if (value is JsonValue v && v.TryGetValue(out string s) && Regex.Match(s, @"^today([+-]\d+)?(T(\d\d):(\d\d))?$") is { Success: true } m)
            {
                var d = DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value, Inv) : 0);
                if (m.Groups[2].Success) d = d.AddHours(int.Parse(m.Groups[3].Value, Inv)).AddMinutes(int.Parse(m.Groups[4].Value, Inv));
                if (key is string k) node[k] = Iso(d); else node[(int)key] = Iso(d);
            }
            else if (value != null) Resolve(value);
        }
    }

    // ---- Users and tokens ----
    JsonObject FindUser(string domain, string user) =>
        Objs(Data["Users"]).FirstOrDefault(u => Eq(u["Domain"], domain?.Trim()) && Eq(u["User"], user?.Trim()));
    JsonObject UserByName(string user) => Find(Data["Users"], "User", user);
    static string Login(JsonObject u) => S(u["User"]);

    IResult OAuthError(string error, string key) =>
        Text(new JsonObject { ["error"] = error, ["error_description"] = M(key) }, 400);

    /// <summary>A new access token; a refresh grant keeps the session's refresh token.</summary>
    object Issue(JsonObject u, string refreshToken = null)
    {
        var s = new Session(u, Random(32), refreshToken ?? Random(32), DateTime.Now.AddSeconds(I(Data["TokenSegons"])));
        access[s.Access] = s; refresh[s.Refresh] = s;
        var v = S(Data["MinVersion"]).Split('.');
        return new JsonObject
        {
            ["name"] = S(u["Name"]), ["mail"] = S(u["Mail"]), ["code"] = S(u["Code"]),
            ["has_picture"] = B(u["HasPicture"]) ? "true" : "false",
            ["access_token"] = s.Access, ["refresh_token"] = s.Refresh, ["token_type"] = "bearer",
            ["expires_in"] = I(Data["TokenSegons"]),
            ["min_version"] = double.Parse(v[0] + "." + (v.Length > 1 ? v[1] : "0"), Inv),
            ["update_url"] = S(Data["UpdateUrl"]),
            ["has_config"] = u["Config"] is JsonObject
        };
    }

    void EndSession(Session s)
    {
        foreach (var a in access.Where(p => p.Value.Refresh == s.Refresh).Select(p => p.Key).ToList()) access.Remove(a);
        refresh.Remove(s.Refresh);
    }

    object Token(Req q)
    {
        var f = q.Form;
        if (f == null) return OAuthError("invalid_request", "PeticioIncorrecta");
        if (!Eq(Data["Client"]?["Id"], f["client_id"]) || !Eq(Data["Client"]?["Secret"], f["client_secret"]))
            return OAuthError("invalid_client", "ClientDesconegut");
        switch (f["grant_type"].ToString())
        {
            case "password":
                var name = f["username"].ToString();
                int slash = name.IndexOf('\\');
                var u = slash < 0 ? null : FindUser(name[..slash], name[(slash + 1)..]);
                if (u == null || S(u["Password"]) != f["password"].ToString()) return OAuthError("invalid_grant", "ContrasenyaIncorrecta");
                return Issue(u);
            case "refresh_token":
                if (!refresh.TryGetValue(f["refresh_token"].ToString(), out var s)) return OAuthError("invalid_grant", "SessioCaducada");
                return Issue(s.User, s.Refresh);
            default:
                return OAuthError("unsupported_grant_type", "PeticioIncorrecta");
        }
    }

    // ---- PIN recovery ----
    object SendPin(Req q)
    {
        var u = FindUser(q.Q("domain"), q.Q("user"));
        if (u == null) return new JsonObject { ["Success"] = false, ["Message"] = M("UsuariDesconegut") };
        var c = u["Config"] as JsonObject;
        var to = S(c?["Email"]) is { Length: > 0 } mail ? mail : S(c?["Mobile"]);
        if (string.IsNullOrEmpty(to)) return new JsonObject { ["Success"] = false, ["Message"] = M("SenseConfiguracio") };
        var pin = RandomNumberGenerator.GetInt32(0, (int)Math.Pow(10, I(Data["PinDigits"]))).ToString("D" + I(Data["PinDigits"]), Inv);
        u["Pin"] = pin;
        Console.WriteLine($"[IntranetWS] PIN for {S(u["Domain"])}\\{Login(u)} sent to {to}: {pin}");
        int at = to.IndexOf('@');
        var masked = at > 2 ? to[..2] + new string('*', at - 2) + to[at..] : to.Length > 3 ? new string('*', to.Length - 3) + to[^3..] : to;
        return new JsonObject { ["Success"] = true, ["Message"] = M("PinEnviat", masked) };
    }

    bool PinOk(Req q, out JsonObject u)
    {
        u = FindUser(q.Q("domain"), q.Q("user"));
        return u != null && S(u["Pin"]) is { Length: > 0 } pin && pin == q.Q("pin").Trim();
    }

    string PasswordProblem(string password) => (password ?? "").Length < I(Data["MinPasswordLength"]) ? M("ContrasenyaCurta", I(Data["MinPasswordLength"])) : null;

    void ShellRoutes()
    {
        Add("POST", "OAuth/Token", Token, true);
        Get("App/Dominios", q => Data["Domains"], true);
        Get("App/Version", q =>
        {
            bool ok = Version.TryParse(q.Q("version"), out var v) && v >= Version.Parse(S(Data["MinVersion"]));
            return ok ? "" : S(Data["UpdateUrl"]);
        }, true);
        Get("App/Menu", q => q.User["MenuOcult"] ?? new JsonArray());

        Get("User/IsChangePasswordRequired", q => B(q.User["MustChangePassword"]));
        Post("User/ChangePassword", q =>
        {
            if (S(q.User["Password"]) != q.Q("oldPassword") || PasswordProblem(q.Q("newPassword")) != null) return false;
            q.User["Password"] = q.Q("newPassword"); q.User["MustChangePassword"] = false;
            return true;
        });
        Get("User/HasConfig", q => q.User["Config"] is JsonObject);
        Get("User/Config", q => Pick(q.User["Config"] as JsonObject, "Email", "Mobile"));
        Post("User/SaveConfig", q =>
        {
            var c = Pick(q.Body as JsonObject, "Email", "Mobile");
            if (string.IsNullOrWhiteSpace(S(c["Email"])) && string.IsNullOrWhiteSpace(S(c["Mobile"]))) return false;
            q.User["Config"] = c;
            return true;
        });
        Get("User/RecoverPass", SendPin, true);
        Get("Pin/Send", SendPin, true);
        Get("Pin/Check", q => PinOk(q, out _), true);
        Add("POST", "Pin/Set", q =>
        {
            if (!PinOk(q, out var u)) return new JsonObject { ["Success"] = false, ["Message"] = M("PinIncorrecte") };
            if (PasswordProblem(q.Q("password")) is string problem) return new JsonObject { ["Success"] = false, ["Message"] = problem };
            u["Password"] = q.Q("password"); u["MustChangePassword"] = false; u.Remove("Pin");
            if (q.Q("deviceId") is { Length: > 0 } device) List(u, "Dispositius").Add(new JsonObject { ["PushId"] = device });
            return new JsonObject { ["Success"] = true, ["Message"] = M("ContrasenyaCanviada") };
        }, true);

        Get("RegistreDispositiu/Register", q =>
        {
            if (string.IsNullOrEmpty(q.Q("pushId"))) return false;
            var list = List(q.User, "Dispositius");
            if (Find(list, "PushId", q.Q("pushId")) is JsonObject old) list.Remove(old);
            list.Add(new JsonObject { ["Mac"] = q.Q("mac"), ["PushId"] = q.Q("pushId"), ["Platform"] = q.Q("platform") });
            return true;
        });
        Get("RegistreDispositiu/Signout", q => { EndSession(q.Session); return true; });

        foreach (var (route, key) in new[] { ("PlaAccessos/UrlAutenticada", "PlaAccessos"), ("CorreuCorporatiu/UrlCorreu", "CorreuCorporatiu"), ("JocAlTeuCostat/UrlAutenticada", "JocAlTeuCostat") })
            Get(route, q => string.Format(S(Data["Urls"][key]), Uri.EscapeDataString(Login(q.User)), Uri.EscapeDataString(S(q.User["Mail"])), Random(16)));
    }

    // ---- PDF: one page of text lines, Helvetica with WinAnsi encoding ----
    byte[] Pdf(Req q, string title, IEnumerable<string> lines)
    {
        var all = new List<string> { M("PdfEmpleat", S(q.User["Name"]), S(q.User["Code"])), M("PdfGenerat", DateTime.Now.ToString("dd/MM/yyyy HH:mm", Inv)), "" };
        foreach (var l in lines)
            for (var rest = l ?? ""; ; rest = rest[90..].TrimStart())
            {
                if (rest.Length <= 90) { all.Add(rest); break; }
                all.Add(rest[..90]);
            }
        var text = new StringBuilder($"BT /F1 16 Tf 50 790 Td ({Esc(title)}) Tj /F1 11 Tf 0 -30 Td");
        foreach (var l in all.Take(44)) text.Append($" ({Esc(l)}) Tj 0 -16 Td");
        text.Append(" ET");
        var objs = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {text.Length} >>\nstream\n{text}\nendstream"
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objs.Length; i++) { offsets.Add(pdf.Length); pdf.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objs.Length + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets) pdf.Append($"{o:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objs.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }

    /// <summary>One char is one byte: the text is mapped to Latin-1 (WinAnsi for € and quotes) and PDF-escaped.</summary>
    static string Esc(string s) => string.Concat((s ?? "").Select(c => c switch
    {
        '\\' or '(' or ')' => "\\" + c,
        '€' => "\x80", '’' or '‘' => "'", '“' or '”' => "\"", '–' or '—' => "-",
        _ => c > 255 ? "?" : c.ToString()
    }));
}
