// Stands in for the intranet web service (ZALLAFEN.Intranet.App.WS): personal data, payslips, shifts, clock-ins, hours and holidays.
using System.Text.Json.Nodes;

namespace IntranetWS;

public sealed partial class Server
{
    string Month(int m) => S(Arr(Data["Mesos"])[m - 1]);

    /// <summary>Years (keys) of a per-year object of the user, newest first.</summary>
    static JsonArray Years(JsonNode byYear) =>
        ToArray((byYear as JsonObject ?? new JsonObject()).Select(p => int.Parse(p.Key)).OrderDescending().Select(y => (JsonNode)y));

    /// <summary>The user's clock-ins as the app reads them; DiaReal is the working day (a night shift's exit counts for the day it started).</summary>
    static JsonObject Marcatge(JsonObject m) => new()
    {
        ["TipusMarcatge"] = I(m["TipusMarcatge"]), ["Temps"] = S(m["Temps"]), ["Motiu"] = S(m["Motiu"]),
        ["DiaReal"] = Iso(m["DiaReal"] != null ? D(m["DiaReal"]) : D(m["Temps"]).Date)
    };

    static IEnumerable<JsonObject> Clocks(Req q, params DateTime[] days) =>
        Objs(q.User["Marcatges"]).Where(m => days.Contains(D(m["Temps"]).Date)).OrderBy(m => D(m["Temps"]));

    static bool Inside(Req q) => Objs(q.User["Marcatges"]).OrderBy(m => D(m["Temps"])).LastOrDefault() is JsonObject m && I(m["TipusMarcatge"]) == 1;

    void Clock(Req q, int type, string motiu, bool nocturn = false)
    {
        var m = new JsonObject { ["TipusMarcatge"] = type, ["Temps"] = Iso(DateTime.Now), ["Motiu"] = motiu, ["Nocturn"] = nocturn };
        if (type == 2 && Objs(q.User["Marcatges"]).LastOrDefault(x => I(x["TipusMarcatge"]) == 1) is JsonObject entry)
            m["DiaReal"] = Iso(D(entry["Temps"]).Date);
        if (q.Q("latitude") is { Length: > 0 }) { m["Latitude"] = q.Q("latitude"); m["Longitude"] = q.Q("longitude"); }
        List(q.User, "Marcatges").Add(m);
    }

    void TimeRoutes()
    {
        Get("Dades/MyInfo", q => q.User["Info"]);

        // Payslips (Nomines: Any, Mes, Brut, Net) and withholding certificates (Irpf: Any, lines).
        Get("Dades/Nomina/Years", q => ToArray(Objs(q.User["Nomines"]).Concat(Objs(q.User["Irpf"])).Select(n => I(n["Any"]))
            .Distinct().OrderDescending().Select(y => (JsonNode)y)));
        Get("Dades/Nomina/List", q =>
        {
            int any = q.QI("any");
            var irpf = Objs(q.User["Irpf"]).Where(n => I(n["Any"]) == any)
                .Select(n => new JsonObject { ["Titol"] = M("TitolIrpf", any), ["Any"] = any, ["Mes"] = null, ["IsIrpf"] = true });
            var months = Objs(q.User["Nomines"]).Where(n => I(n["Any"]) == any).OrderByDescending(n => I(n["Mes"]))
                .Select(n => new JsonObject { ["Titol"] = M("TitolNomina", Month(I(n["Mes"])), any), ["Any"] = any, ["Mes"] = I(n["Mes"]), ["IsIrpf"] = false });
            return ToArray(irpf.Concat(months));
        });
        Get("Dades/Nomina", q =>
        {
            int any = q.QI("any"), mes = q.QI("mes");
            var n = Objs(q.User["Nomines"]).FirstOrDefault(x => I(x["Any"]) == any && I(x["Mes"]) == mes);
            return n == null ? Gone : Pdf(q, M("TitolNomina", Month(mes), any), new[] { M("ImportBrut", Euros(Dbl(n["Brut"]))), M("ImportNet", Euros(Dbl(n["Net"]))) });
        });
        Get("Dades/IRPF", q =>
        {
            int any = q.QI("any");
            var n = Objs(q.User["Irpf"]).FirstOrDefault(x => I(x["Any"]) == any);
            return n == null ? Gone : Pdf(q, M("TitolIrpf", any), Arr(n["Linies"]).Select(S));
        });

        // The personal documents of the menu: a PDF of the lines the data keeps for the user, 410 when there are none.
        foreach (var name in new[] { "Formacio", "ConfirmacioIRPF", "CertificatDesplacament", "ResultatsCOVID19", "AlbaraUniformitat" })
            Get("Dades/" + name, q => q.User["Fitxers"]?[name] is JsonArray lines ? Pdf(q, M("Titol" + name), lines.Select(S)) : Gone);

        // Per year and month (DistribucioHores) or quarter (TreballNoPresencial): { "2025": { "Gener": [lines] } }.
        foreach (var (route, key, sub, param) in new[] { ("Dades/DistribucioHores", "DistribucioHores", "Months", "mes"), ("Dades/TreballNoPresencial", "TreballNoPresencial", "Trim", "trimestre") })
        {
            Get(route + "/Years", q => Years(q.User[key]));
            Get(route + "/" + sub, q => ToArray((q.User[key]?[q.Q("any")] as JsonObject ?? new JsonObject()).Select(p => (JsonNode)p.Key)));
            Get(route, q => q.User[key]?[q.Q("any")]?[q.Q(param)] is JsonArray lines
                ? Pdf(q, M("Titol" + key, q.Q(param), q.Q("any")), lines.Select(S)) : Gone);
        }

        // Worked hours per year: { "2025": 812.5 }.
        Get("HoresTreballades/Years", q => Years(q.User["HoresTreballades"]));
        Get("HoresTreballades/File", q => q.User["HoresTreballades"]?[q.Q("year")] is JsonNode h
            ? Pdf(q, M("TitolHoresTreballades", q.Q("year")), new[] { M("HoresAny", Dbl(h), q.Q("year")) }) : Gone);

        // Shift graphics per line and date (dates as dd.MM.yyyy).
        Get("Torns/Lines", q => ToArray(Objs(Data["Torns"]).Select(t => S(t["Linia"])).Distinct().Select(l => (JsonNode)l)));
        Get("Torns/Dates", q => ToArray(Objs(Data["Torns"]).Where(t => Eq(t["Linia"], q.Q("line"))).OrderBy(t => D(t["Data"]))
            .Select(t => (JsonNode)D(t["Data"]).ToString("dd.MM.yyyy", Inv))));
        Get("Torns/File", q => Objs(Data["Torns"]).FirstOrDefault(t => Eq(t["Linia"], q.Q("line")) && D(t["Data"]).ToString("dd.MM.yyyy", Inv) == q.Q("date")) is JsonObject t
            ? Pdf(q, M("TitolTorns", q.Q("line"), q.Q("date")), Arr(t["Serveis"]).Select(S)) : Gone);

        // Clock-ins: Marcades (times only, today and yesterday or one day) and Teempo (clock in/out, history).
        Get("Marcades/Today", q => ToArray(Clocks(q, DateTime.Today.AddDays(-1), DateTime.Today).Select(m => (JsonNode)S(m["Temps"]))));
        Post("Marcades/Day", q => ToArray(Clocks(q, D(q.Body?["Date"]).Date).Select(m => (JsonNode)S(m["Temps"]))));
        Get("Teempo/Today", q => ToArray(Clocks(q, DateTime.Today.AddDays(-1), DateTime.Today).Select(Marcatge)));
        Post("Teempo/Day", q => ToArray(Clocks(q, D(q.Body?["Date"]).Date).Select(Marcatge)));
        Get("Teempo/GetInfoMarcatgesDia", q =>
        {
            var today = Clocks(q, DateTime.Today).ToList();
            double seconds = 0; DateTime? start = null;
            foreach (var m in today)
                if (I(m["TipusMarcatge"]) == 1) start ??= D(m["Temps"]);
                else if (start != null) { seconds += (D(m["Temps"]) - start.Value).TotalSeconds; start = null; }
            if (start != null) seconds += (DateTime.Now - start.Value).TotalSeconds;
            return new JsonObject
            {
                ["Dia"] = Iso(DateTime.Today), ["Marcatges"] = ToArray(today.Select(Marcatge)),
                ["SegonsTreballats"] = (int)seconds, ["EsDins"] = Inside(q)
            };
        });
        Get("Teempo/Motius", q => Data["Teempo"]["Motius"]);
        Get("Teempo/TipusTreball", q => Data["Teempo"]["TipusTreball"]);
        Get("Teempo/Colectiu", q => q.User["Colectiu"]);
        Get("Teempo/MostrarBotoNocturn", q => B(q.User["BotoNocturn"]));
        Get("Teempo/NovaEntrada", q =>
        {
            if (Inside(q) || Find(Data["Teempo"]["TipusTreball"], "Id", q.Q("tipusTreball")) == null) return false;
            Clock(q, 1, null, bool.TryParse(q.Q("isNocturn"), out var n) && n);
            return true;
        });
        Get("Teempo/NovaSortida", q =>
        {
            if (!Inside(q) || Find(Data["Teempo"]["Motius"], "Id", q.Q("motiu")) is not JsonObject motiu) return false;
            Clock(q, 2, S(motiu["Descripcio"]));
            return true;
        });

        // Holidays and working-day adjustments: { "Dies": entitled days a year, "Dates": [...] }.
        foreach (var kind in new[] { "Vacances", "AjustosJornada" })
        {
            IEnumerable<DateTime> Dates(Req q, int year) => Arr(q.User[kind]?["Dates"]).Select(D).Where(d => d.Year == year);
            int Done(Req q) => Dates(q, q.QI("year")).Count(d => d.Date <= DateTime.Today);
            Get($"Vacances/{kind}/List", q => ToArray(Dates(q, q.QI("year")).Where(d => d.Month == q.QI("month")).Order().Select(d => (JsonNode)Iso(d))));
            Get($"Vacances/{kind}/DiesRealitzats", q => Done(q));
            Get($"Vacances/{kind}/DiesNoRealitzats", q => Math.Max(0, I(q.User[kind]?["Dies"]) - Done(q)));
        }
    }
}
