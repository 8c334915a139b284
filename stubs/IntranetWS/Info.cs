// Stands in for the intranet web service (ZALLAFEN.Intranet.App.WS): news, notifications, avisos, documents, directory, surveys, on-call duty and Relator.
using System.Text.Json.Nodes;

namespace IntranetWS;

public sealed partial class Server
{
    static readonly string[] AvisSummaryKeys = { "Id", "Title", "Data", "Read", "Accepted" };

    /// <summary>A document's bytes: the file posted with it if any, else a PDF of its lines.</summary>
    object DocFile(Req q, JsonObject doc, string title, string nameKey)
    {
        if (doc == null) return Gone;
        if (S(doc["Document"]) is { Length: > 0 } b64) return Convert.FromBase64String(b64);
        return Pdf(q, title, new[] { S(doc[nameKey]) }.Concat(Arr(doc["Linies"]).Select(S)));
    }

    JsonObject AvisDoc(Req q, string id, out JsonObject avis)
    {
        avis = null;
        foreach (var a in Objs(q.User["Avisos"]))
            if (Find(a["Documents"], "Id", id) is JsonObject d) { avis = a; return d; }
        return null;
    }

    void InfoRoutes()
    {
        // News, newest first, a page at a time (page=1 is the first; NoticiesPerPagina in the data).
        Get("News/List", q =>
        {
            int size = I(Data["NoticiesPerPagina"]), page = Math.Max(1, q.QI("page"));
            return ToArray(Objs(Data["Noticies"]).Where(n => D(n["PublicationDate"]) <= DateTime.Now)
                .OrderByDescending(n => D(n["PublicationDate"])).Skip((page - 1) * size).Take(size).Select(n =>
                {
                    var o = Pick(n, "Id", "Title", "DescriptionShort", "DescriptionFull", "PublicationDate", "Days", "TsDays", "HasPicture", "HasDocument", "Link", "DocumentName");
                    int days = (DateTime.Today - D(n["PublicationDate"]).Date).Days;
                    o["TsDays"] = days;
                    o["Days"] = days == 0 ? M("Avui") : days == 1 ? M("Ahir") : M("FaDies", days);
                    return o;
                }));
        });

        Get("Documents/Item", q =>
        {
            var id = q.Q("id");
            if (Find(Data["Documents"], "Id", id) is JsonObject d) return DocFile(q, d, S(d["FileName"]), "FileName");
            if (Objs(Data["Noticies"]).FirstOrDefault(n => B(n["HasDocument"]) && Eq(n["Link"], id)) is JsonObject n)
                return Pdf(q, S(n["DocumentName"]), new[] { S(n["Title"]), S(n["DescriptionFull"]) });
            var ad = AvisDoc(q, id, out var avis);
            return ad == null ? Gone : DocFile(q, ad, S(ad["FileName"]), "FileName");
        });

        // Notifications of the signed-in user.
        Get("Notifications/List", q => ToArray(Objs(q.User["Notificacions"]).OrderByDescending(n => D(n["Data"]))
            .Select(n => Pick(n, "Id", "Title", "Data", "Read"))));
        Get("Notifications/Item", q =>
        {
            var n = Find(q.User["Notificacions"], "Id", q.Q("id"));
            if (n == null) return null;
            var o = Pick(n, "Title", "Data", "Message", "Read");
            n["Read"] = true;
            return o;
        });
        Get("Notifications/Metadata", q => Find(q.User["Notificacions"], "Id", q.Q("id"))?["Metadata"]?.ToJsonString());
        Get("Notifications/Count", q => Objs(q.User["Notificacions"]).Count(n => !B(n["Read"])));
        Get("Notifications/Delete", q => Find(q.User["Notificacions"], "Id", q.Q("id")) is JsonObject n && List(q.User, "Notificacions").Remove(n));
        Get("Notifications/Delete/All", q => { List(q.User, "Notificacions").Clear(); return true; });
        Get("Notifications/Read/All", q => { foreach (var n in Objs(q.User["Notificacions"])) n["Read"] = true; return true; });

        // Avisos of the signed-in user; those with Acceptar wait for "HE LLEGIT I ACCEPTO".
        Get("Avisos/List", q => ToArray(Objs(q.User["Avisos"]).OrderByDescending(a => D(a["Data"])).Select(a => Pick(a, AvisSummaryKeys))));
        Get("Avisos/Item", q =>
        {
            var a = Find(q.User["Avisos"], "Id", q.Q("id"));
            if (a == null) return null;
            var o = Pick(a, "Title", "Data", "Message", "Read", "Documents", "Accepted");
            o["Documents"] = ToArray(Objs(a["Documents"]).Select(d => Pick(d, "Id", "FileName")));
            a["Read"] = true;
            return o;
        });
        Get("Avisos/Fitxer", q =>
        {
            var d = AvisDoc(q, q.Q("id"), out var a);
            return d == null ? Gone : DocFile(q, d, S(d["FileName"]), "FileName");
        });
        Get("Avisos/Metadata", q => Find(q.User["Avisos"], "Id", q.Q("id"))?["Metadata"]?.ToJsonString());
        Get("Avisos/Count", q => Objs(q.User["Avisos"]).Count(a => !B(a["Read"])));
        Get("Avisos/Delete", q => Find(q.User["Avisos"], "Id", q.Q("id")) is JsonObject a && List(q.User, "Avisos").Remove(a));
        Get("Avisos/Accept", q =>
        {
            var a = Find(q.User["Avisos"], "Id", q.Q("id"));
            if (a == null) return false;
            a["Accepted"] = true; a["Read"] = true;
            return true;
        });
        Get("Avisos/Delete/All", q => { List(q.User, "Avisos").Clear(); return true; });
        Get("Avisos/Read/All", q => { foreach (var a in Objs(q.User["Avisos"])) a["Read"] = true; return true; });
        Get("Avisos/Pending", q => ToArray(Objs(q.User["Avisos"]).Where(a => B(a["Acceptar"]) && !B(a["Accepted"]))
            .OrderBy(a => D(a["Data"])).Select(a => a["Id"])));
        Get("Avisos/Documents", q => ToArray(Objs(Data["Documents"]).OrderByDescending(d => D(d["Date"])).Select(d => Pick(d, "Id", "FileName", "Date"))));

        // Phone directory.
        Get("Directori/List", q => ToArray(Objs(Data["Directori"]).OrderBy(e => S(e["CognomsINom"]), StringComparer.Create(Inv, true))
            .Select(e => Pick(e, "Code", "Usuari", "CognomsINom", "Departament", "Mail", "Telefon", "TelefonExtensio", "HasPicture"))));
        Get("Directori/Item", q => Find(Data["Directori"], "Usuari", q.Q("usuari")) is JsonObject e
            ? Pick(e, "NomICognoms", "Telefon", "TelefonExtensio", "Mail", "Mobil") : null);

        // Surveys open today for the user named in the query (a survey without Usuaris is for everyone).
        Get("Enquestes/List", q => ToArray(Objs(Data["Enquestes"])
            .Where(e => D(e["DataIni"]) <= DateTime.Now && D(e["DataFi"]) >= DateTime.Today)
            .Where(e => e["Usuaris"] == null || Arr(e["Usuaris"]).Any(u => Eq(u, q.Q("user"))))
            .OrderBy(e => D(e["DataFi"])).Select(e => Pick(e, "Title", "URL", "DataIni", "DataFi"))));

        // On-call duty: who is on duty on the filter's day, by area and team.
        Post("Guardies/List", q =>
        {
            var f = q.Body as JsonObject;
            var day = D(f?["Data"]).Date;
            bool allAreas = B(f?["Totes"]) || string.IsNullOrEmpty(S(f?["Area"])) || Eq(f?["Area"], M("TotesArees"));
            bool allTeams = string.IsNullOrEmpty(S(f?["Equipo"])) || Eq(f?["Equipo"], M("TotsEquips"));
            return ToArray(Objs(Data["Guardies"])
                .Where(g => D(g["Inici"]).Date <= day && day <= D(g["Fi"]).Date)
                .Where(g => (allAreas || Eq(g["Area"], S(f["Area"]))) && (allTeams || Eq(g["Equipo"], S(f["Equipo"]))))
                .OrderBy(g => S(g["CognomsINom"]), StringComparer.Create(Inv, true))
                .Select(g =>
                {
                    var o = Pick(g, "Id", "Correu", "CognomsINom", "Departament", "Equipo", "HasPicture", "Code");
                    o["InicioGuardia"] = D(g["Inici"]).ToString("dd/MM/yyyy HH:mm", Inv);
                    o["FinGuardia"] = D(g["Fi"]).ToString("dd/MM/yyyy HH:mm", Inv);
                    return o;
                }));
        });
        Get("Guardies/Arees", q => ToArray(Objs(Data["Guardies"]).Select(g => S(g["Area"])).Distinct().Order().Select(a => (JsonNode)a)));
        Get("Guardies/Equips", q => ToArray(Objs(Data["Guardies"]).Select(g => S(g["Equipo"])).Distinct().Order().Select(a => (JsonNode)a)));
        Get("Guardies/Item", q =>
        {
            var g = Find(Data["Guardies"], "Id", q.Q("id"));
            if (g == null) return null;
            var o = Pick(g, "CognomsINom", "Tasca", "MobilCurt", "MobilLlarg", "Correu", "Equipo");
            o["InicioGuardia"] = D(g["Inici"]).ToString("dd/MM/yyyy HH:mm", Inv);
            o["FinGuardia"] = D(g["Fi"]).ToString("dd/MM/yyyy HH:mm", Inv);
            return o;
        });

        // Relator: train-line notices; a notice's date and phase are those of its last phase.
        var relator = Data["Relator"];
        Get("Relator/Linies", q => relator["Linies"]);
        Get("Relator/AvisosActuals", q => ToArray(Objs(relator["Avisos"]).Where(a => B(a["Actual"])).OrderByDescending(Last).Select(RelatorSummary)));
        Post("Relator/AvisosHistorics", q =>
        {
            var f = q.Body as JsonObject;
            DateTime from = D(f?["Desde"]).Date, to = D(f?["Fins"]).Date.AddDays(1);
            var lines = Arr(f?["Linia"]).Select(S).ToList();
            return ToArray(Objs(relator["Avisos"]).Where(a => !B(a["Actual"]) && Last(a) >= from && Last(a) < to)
                .Where(a => lines.Count == 0 || lines.Contains(S(a["Linia"]), StringComparer.OrdinalIgnoreCase))
                .OrderByDescending(Last).Select(RelatorSummary));
        });
        Get("Relator/AvisPerReferencia", q =>
        {
            var a = Find(relator["Avisos"], "Reference", q.Q("referencia"));
            if (a == null) return null;
            var o = Pick(a, "Linia", "DetallLinia", "Titol", "Descripcio", "FaseList", "FaseCount", "LiniaIcon");
            o["DetallLinia"] = S(relator["LiniesInfo"]?[S(a["Linia"])]?["Nom"]);
            o["LiniaIcon"] = S(relator["LiniesInfo"]?[S(a["Linia"])]?["Icon"]);
            o["FaseList"] = ToArray(Objs(a["Fases"]).Select(Fase));
            o["FaseCount"] = Arr(a["Fases"]).Count;
            return o;
        });
    }

    static DateTime Last(JsonObject a) => Objs(a["Fases"]).Select(f => D(f["Data"])).DefaultIfEmpty().Max();

    static JsonObject Fase(JsonObject f) => new()
    {
        ["Nom"] = S(f["Nom"]), ["Descripcio"] = S(f["Descripcio"]), ["Data"] = D(f["Data"]).ToString("dd/MM/yyyy HH:mm", Inv)
    };

    JsonObject RelatorSummary(JsonObject a)
    {
        var info = Data["Relator"]["LiniesInfo"]?[S(a["Linia"])];
        var last = Objs(a["Fases"]).OrderBy(f => D(f["Data"])).LastOrDefault();
        return new JsonObject
        {
            ["Ids"] = a["Ids"]?.DeepClone() ?? new JsonArray(S(a["Reference"])),
            ["Reference"] = S(a["Reference"]), ["Linia"] = S(a["Linia"]), ["DetallLinia"] = S(info?["Nom"]),
            ["Titol"] = S(a["Titol"]), ["Descripcio"] = S(a["Descripcio"]), ["Fase"] = S(last?["Nom"]),
            ["Data"] = Last(a).ToString("dd/MM/yyyy HH:mm", Inv), ["Fases"] = Arr(a["Fases"]).Count, ["LiniaIcon"] = S(info?["Icon"])
        };
    }
}
