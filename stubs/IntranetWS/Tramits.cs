// Stands in for the intranet web service (ZALLAFEN.Intranet.App.WS): administrative requests (tràmits) and internship tracking.
using System.Text.Json.Nodes;

namespace IntranetWS;

public sealed partial class Server
{
    static readonly string[] DocKeys = { "IdDocument", "NomDocument" };

    /// <summary>The label the data gives an enum value (Descripcions.{enum}.{number}).</summary>
    string Desc(string type, JsonNode value) => value == null ? null : S(Data["Descripcions"]?[type]?[S(value)]);

    JsonObject Tramit(Req q) => Find(q.User["Tramits"], "Id", q.Q("id"));

    static JsonArray Docs(JsonNode list) => ToArray(Objs(list).Select(d => Pick(d, DocKeys)));

    JsonObject TramitBase(JsonObject t) => new()
    {
        ["EstatTramit"] = Desc("EstatTramit", t["Estat"]), ["MotiuAprovacioDenegacio"] = S(t["MotiuAprovacioDenegacio"]),
        ["MotiuSolicitud"] = S(t["Observacions"]), ["TipusTramit"] = S(Data["TipusTramits"]?[S(t["TipusTramit"])]),
        ["DocumentsAdjunts"] = Docs(t["DocumentsAdjunts"]), ["DocumentsAdjuntsAprovador"] = Docs(t["DocumentsAdjuntsAprovador"])
    };

    /// <summary>A saved request: the posted TramitRequest's fields, its documents (with their content) split by kind.</summary>
    object SaveTramit(Req q, int estat)
    {
        if (q.Body is not JsonObject r || Data["TipusTramits"]?[S(r["TipusTramit"])] == null) return null;
        var list = List(q.User, "Tramits");
        var t = Find(list, "Id", S(r["TramitIDValue"]));
        if (t != null && I(t["Estat"]) != 1) return null;
        if (t == null) list.Add(t = new JsonObject { ["Id"] = NewId(), ["DataCreacio"] = Iso(DateTime.Now) });
        foreach (var (key, value) in r)
            if (key is not ("TramitIDValue" or "EstatTramit" or "ComentarisAprovador" or "DocumentsAdjunts" or "DocumentsAdjuntsMedics"))
                t[key] = value?.DeepClone();
        t["Estat"] = estat;
        var stored = Objs(t["DocumentsAdjunts"]).Concat(Objs(t["DocumentsAdjuntsMedic"])).ToList();
        var docs = Objs(r["DocumentsAdjunts"]).Concat(Objs(r["DocumentsAdjuntsMedics"])).Select(d =>
        {
            var doc = new JsonObject
            {
                ["IdDocument"] = S(d["Id"]) is { Length: > 0 } id ? id : NewId(), ["NomDocument"] = S(d["NomDocument"]),
                ["Document"] = S(d["Document"]), ["Medic"] = I(d["TipusDocument"]) is 3 or 4
            };
            // A document saved before comes back with its id only: it keeps what was stored.
            if (string.IsNullOrEmpty(S(d["Document"])) && stored.FirstOrDefault(o => Eq(o["IdDocument"], S(d["Id"]))) is JsonObject old)
            {
                doc["Document"] = S(old["Document"]); doc["Linies"] = old["Linies"]?.DeepClone();
            }
            return doc;
        }).ToList();
        t["DocumentsAdjunts"] = ToArray(docs.Where(d => !B(d["Medic"])));
        t["DocumentsAdjuntsMedic"] = ToArray(docs.Where(d => B(d["Medic"])));
        if (estat == 2 && I(t["TipusTramit"]) == 22)
            t["LlistatValidacions"] = ToArray(Arr(Data["AreesConciliacio"]).Select((a, i) => (JsonNode)new JsonObject
            {
                ["Id"] = NewId(), ["IdTramit"] = S(t["Id"]), ["Estat"] = 2, ["Ordre"] = i + 1, ["AreaName"] = S(a),
                ["EstatName"] = Desc("EstatTramit", 2), ["DocumentsAdjuntsAprovador"] = new JsonArray()
            }));
        return S(t["Id"]);
    }

    object TramitDoc(Req q, JsonObject doc, JsonObject t) =>
        doc == null ? Gone : DocFile(q, doc, S(Data["TipusTramits"]?[S(t["TipusTramit"])]), "NomDocument");

    void TramitsRoutes()
    {
        Post("Tramits/Save", q => SaveTramit(q, 1));
        Post("Tramits/SaveSend", q => SaveTramit(q, 2));
        Get("Tramits/List", q => ToArray(Objs(q.User["Tramits"]).Where(t => q.QI("Estat") == 0 || I(t["Estat"]) == q.QI("Estat"))
            .OrderByDescending(t => D(t["DataCreacio"])).Select(t => (JsonNode)new JsonObject
            {
                ["Id"] = S(t["Id"]), ["NomTramit"] = S(Data["TipusTramits"]?[S(t["TipusTramit"])]),
                ["DataCreacio"] = S(t["DataCreacio"]), ["Estat"] = I(t["Estat"]), ["TipusTramit"] = I(t["TipusTramit"])
            })));
        Get("Tramits/Count", q => Objs(q.User["Tramits"]).Count(t => Arr(Data["TramitsPendents"]).Any(e => I(e) == I(t["Estat"]))));
        Get("Tramits/Descripcions", q => Data["TipusTramits"]);
        Get("Tramits/ListSubtramits", q => Data["Subtramits"]);
        Get("Tramits/Informacio/Text", q => S(Data["Informacio"]?[q.Q("tipus")]) ?? M("SenseInformacio"));
        Get("Tramits/Informacio/Conciliacio/Text", q =>
        {
            var id = q.Q("idSubtramit");
            foreach (var s in Objs(Data["Subtramits"]))
            {
                if (Eq(s["Id"], id)) return S(s["TextInformatiu"]) ?? S(s["Descripcio"]);
                if (Find(s["Subtipus"], "Id", id) is JsonObject c) return S(c["TextInformatiu"]);
            }
            return M("SenseInformacio");
        });

        Get("Tramits/Item", q =>
        {
            if (Tramit(q) is not JsonObject t) return null;
            var o = TramitBase(t);
            o["TipusSolicitud"] = Desc("TipusSolicitud", t["TipusSolicitud"]);
            return o;
        });
        // Each typed detail: the base fields plus its own, each enum with its label.
        var typed = new Dictionary<string, Action<JsonObject, JsonObject>>
        {
            ["Ulleres"] = (t, o) =>
            {
                o["Data"] = t["Data"]?.DeepClone(); o["Mobil"] = S(t["Telefon"]); o["TipusPermis"] = t["TipusPermis"]?.DeepClone();
                o["DescriptionData"] = t["Data"] == null ? null : Day(D(t["Data"])); o["DescriptionTipusPermis"] = Desc("TipusPermis", t["TipusPermis"]);
            },
            ["CertificatsDocumentacio"] = (t, o) =>
            {
                o["TipusSolicitud"] = t["TipusSolicitud"]?.DeepClone(); o["DescriptionTipusSolicitud"] = Desc("TipusSolicitud", t["TipusSolicitud"]);
            },
            ["Passi"] = (t, o) =>
            {
                o["Comentaris"] = S(t["Observacions"]); o["Mobil"] = S(t["Telefon"]);
                o["TipusPassi"] = t["TipusPassi"]?.DeepClone(); o["MotiuSolicitud"] = t["MotiuSolicitud"]?.DeepClone();
                o["Nom"] = S(t["Nom"]); o["Cognom1"] = S(t["Cognom1"]); o["Cognom2"] = S(t["Cognom2"]);
                o["DescriptionTipusPassi"] = Desc("TipusPassi", t["TipusPassi"]); o["DescriptionMotiuSolicitud"] = Desc("MotiuSolicitud", t["MotiuSolicitud"]);
            },
            ["EnviamentJustificants"] = (t, o) =>
            {
                o["Mobil"] = S(t["Telefon"]); o["TipusJustificant"] = t["TipusJustificant"]?.DeepClone();
                o["DescriptionTipusJustificant"] = Desc("TipusJustificant", t["TipusJustificant"]);
            },
            ["AvancamentNomina"] = (t, o) =>
            {
                o["Mobil"] = S(t["Telefon"]); o["Quantitat"] = Dbl(t["Quantitat"]); o["DescriptionQuantitat"] = Euros(Dbl(t["Quantitat"]));
            },
            ["PermisMatrimonial"] = (t, o) =>
            {
                o["Data"] = t["Data"]?.DeepClone(); o["DescriptionData"] = t["Data"] == null ? null : Day(D(t["Data"]));
            },
            ["Conciliacio"] = (t, o) =>
            {
                o["EstatTramitId"] = I(t["Estat"]);
                foreach (var k in new[] { "DataIniciConciliacio", "DataFinalConciliacio", "DataNaixementMenors", "DistribucioSetmanesPaternitatMaternitat", "Subtramit_ConfiguracioCas", "ReduccioUniforme" })
                    o[k] = t[k]?.DeepClone();
                o["DocumentsAdjuntsMedic"] = Docs(t["DocumentsAdjuntsMedic"]);
                o["LlistatValidacions"] = ToArray(Objs(t["LlistatValidacions"]).Select(v =>
                {
                    var r = Pick(v, "Id", "IdTramit", "GrupAprovadorsConciliacio", "Estat", "Motiu", "DataAceptacioDenegacio", "UsuariAceptacioDenegacio", "Ordre", "ComentarisAprovador", "AreaName", "EstatName");
                    r["DocumentsAdjuntsAprovador"] = Docs(v["DocumentsAdjuntsAprovador"]);
                    return r;
                }));
            }
        };
        foreach (var (name, fill) in typed)
            Get("Tramits/Item/" + name, q =>
            {
                if (Tramit(q) is not JsonObject t) return null;
                var o = TramitBase(t);
                fill(t, o);
                return o;
            });

        Get("Tramits/Document", q =>
        {
            foreach (var t in Objs(q.User["Tramits"]))
                if ((Find(t["DocumentsAdjunts"], "IdDocument", q.Q("id")) ?? Find(t["DocumentsAdjuntsAprovador"], "IdDocument", q.Q("id"))) is JsonObject d)
                    return TramitDoc(q, d, t);
            return Gone;
        });
        Get("Tramits/DocumentMedic", q =>
        {
            var t = Objs(q.User["Tramits"]).FirstOrDefault(x => Find(x["DocumentsAdjuntsMedic"], "IdDocument", q.Q("id")) != null);
            return t == null ? Gone : TramitDoc(q, Find(t["DocumentsAdjuntsMedic"], "IdDocument", q.Q("id")), t);
        });
        Get("Tramits/DocumentAprovadorConciliacio", q =>
        {
            foreach (var t in Objs(q.User["Tramits"]))
                if (Find(t["LlistatValidacions"], "Id", q.Q("idAccio")) is JsonObject v)
                    return TramitDoc(q, Find(v["DocumentsAdjuntsAprovador"], "IdDocument", q.Q("id")), t);
            return Gone;
        });
    }

    // ---- Internship tracking: courses (Alumne, Instructors), instructors (User), practices ----
    JsonObject Instructor(JsonNode id) => Find(Data["Instructors"], "Id", S(id));
    bool IsInstructor(Req q, JsonNode instructorId) => Eq(Instructor(instructorId)?["User"], Login(q.User));
    bool TeachesCourse(Req q, JsonObject c) => Arr(c["Instructors"]).Any(i => IsInstructor(q, i));
    bool SeesCourse(Req q, JsonObject c) => Eq(c["Alumne"], Login(q.User)) || TeachesCourse(q, c);
    JsonObject Course(Req q, JsonNode id) => Find(Data["Cursos"], "Id", S(id)) is JsonObject c && SeesCourse(q, c) ? c : null;
    IEnumerable<JsonObject> Practices(JsonNode cursId) => Objs(Data["Practiques"]).Where(p => Eq(p["CursId"], S(cursId)));
    static double Hours(JsonObject p, string kind) => Math.Max(0, (D(p["DataFi" + kind]) - D(p["DataInici" + kind])).TotalHours);
    static int Estat(JsonObject p) => I(p["Estat"]);

    JsonObject Practica(Req q, JsonObject p, bool entry)
    {
        var c = Find(Data["Cursos"], "Id", S(p["CursId"]));
        var o = Pick(p, "Id", "CursId");
        foreach (var k in new[] { "DataIniciPrevista", "DataFiPrevista", "DataIniciReal", "DataFiReal" }) o[k] = Iso(D(p[k]));
        o["AgentInstructorId"] = S(p["AgentInstructorId"]);
        o["Estat"] = Estat(p);
        o["NomAlumne"] = S(UserByName(S(c?["Alumne"]))?["Name"]);
        o["NomInstructor"] = S(Instructor(p["AgentInstructorId"])?["NomComplert"]);
        o["TornInstructor"] = S(Instructor(p["AgentInstructorId"])?["Torn"]);
        o["SocInstructor"] = IsInstructor(q, p["AgentInstructorId"]);
        o["TipusCurs"] = S(c?["Tipus"]);
        o["MotiuAnulacio"] = S(p["MotiuAnulacio"]);
        if (entry) foreach (var k in new[] { "Tasques", "Observacions", "Comentaris" }) o[k] = S(p[k]);
        else
        {
            var next = Practices(p["CursId"]).Where(x => Estat(x) == 1 && D(x["DataIniciPrevista"]) >= DateTime.Now).MinBy(x => D(x["DataIniciPrevista"]));
            o["Propera"] = next == p;
            o["Futura"] = D(p["DataIniciPrevista"]) > DateTime.Now;
        }
        return o;
    }

    /// <summary>True when no other live practice (same course, or same instructor) overlaps the request's times.</summary>
    bool Free(JsonObject r, Func<JsonObject, bool> scope)
    {
        DateTime from = D(r?["DataInici"]), to = D(r?["DataFi"]);
        return to > from && !Objs(Data["Practiques"]).Where(scope)
            .Any(p => !Eq(p["Id"], S(r["Id"])) && Estat(p) is not (4 or 5) && D(p["DataIniciPrevista"]) < to && from < D(p["DataFiPrevista"]));
    }

    object Change(Req q, int from, bool byInstructor, Action<JsonObject, JsonObject> apply, int to)
    {
        var r = q.Body as JsonObject;
        var p = Find(Data["Practiques"], "Id", S(r?["Id"]));
        var c = p == null ? null : Course(q, p["CursId"]);
        if (c == null || Estat(p) != from) return false;
        if (byInstructor ? !IsInstructor(q, p["AgentInstructorId"]) : !Eq(c["Alumne"], Login(q.User)) && !TeachesCourse(q, c)) return false;
        apply(p, r);
        p["Estat"] = to;
        return true;
    }

    void PractiquesRoutes()
    {
        const string P = "SeguimentPractiques/";
        Get(P + "Curs/List", q =>
        {
            bool actuals = !bool.TryParse(q.Q("actuals"), out var a) || a;
            var search = q.Q("search");
            return ToArray(Objs(Data["Cursos"]).Where(c => SeesCourse(q, c) && (D(c["DataFi"]).Date >= DateTime.Today) == actuals)
                .Where(c => actuals || search == "" || $"{S(c["Tipus"])} {S(UserByName(S(c["Alumne"]))?["Name"])}".Contains(search, StringComparison.OrdinalIgnoreCase))
                .OrderBy(c => D(c["DataInici"])).Select(c =>
                {
                    var ps = Practices(c["Id"]).ToList();
                    var o = Pick(c, "Id", "DataInici", "DataFi", "Tipus");
                    o["NumeroPractiques"] = ps.Count;
                    o["NomAlumne"] = S(UserByName(S(c["Alumne"]))?["Name"]);
                    o["NumeroPractiquesPendentsValidar"] = ps.Count(p => Estat(p) == 2);
                    o["NumeroPractiquesPendentsRealitzar"] = ps.Count(p => Estat(p) == 1);
                    o["TotalHoresPractiques"] = (int)ps.Where(p => Estat(p) is 2 or 3).Sum(p => Hours(p, "Real"));
                    o["TotalHoresPractiquesPendents"] = (int)ps.Where(p => Estat(p) == 1).Sum(p => Hours(p, "Prevista"));
                    o["SocInstructor"] = TeachesCourse(q, c);
                    return o;
                }));
        });
        Get(P + "Practica/List", q => Course(q, q.Q("cursId")) == null ? new JsonArray()
            : ToArray(Practices(q.Q("cursId")).OrderBy(p => D(p["DataIniciPrevista"])).Select(p => Practica(q, p, false))));
        Get(P + "Practica/Item", q => Find(Data["Practiques"], "Id", q.Q("id")) is JsonObject p && Course(q, p["CursId"]) != null ? Practica(q, p, true) : null);
        Get(P + "Instructor/List", q => Course(q, q.Q("cursId")) is JsonObject c
            ? ToArray(Arr(c["Instructors"]).Select(i => Pick(Instructor(i), "Id", "NomComplert", "Torn", "horaIni", "horaFi"))) : new JsonArray());
        Post(P + "Practica/Create", q =>
        {
            var r = q.Body as JsonObject;
            var c = Course(q, r?["CursId"]);
            if (c == null || !Arr(c["Instructors"]).Any(i => Eq(i, S(r["InstructorId"]))) || !Free(r, p => Eq(p["CursId"], S(c["Id"])))) return false;
            Data["Practiques"].AsArray().Add(new JsonObject
            {
                ["Id"] = NewId(), ["CursId"] = S(c["Id"]), ["DataIniciPrevista"] = Iso(D(r["DataInici"])), ["DataFiPrevista"] = Iso(D(r["DataFi"])),
                // Until it is done, its real dates are the planned ones.
                ["DataIniciReal"] = Iso(D(r["DataInici"])), ["DataFiReal"] = Iso(D(r["DataFi"])),
                ["AgentInstructorId"] = S(r["InstructorId"]), ["Estat"] = 1
            });
            return true;
        });
        Post(P + "Practica/CheckHoraPracticaNoRepetidaCurs", q => Free(q.Body as JsonObject, p => Eq(p["CursId"], S(q.Body?["CursId"]))));
        Post(P + "Practica/CheckInstructorLliure", q =>
        {
            var r = q.Body as JsonObject;
            var i = Instructor(r?["InstructorId"]);
            if (i == null) return false;
            DateTime from = D(r["DataInici"]), to = D(r["DataFi"]);
            bool inShift = I(i["horaFi"]) <= I(i["horaIni"]) || (from.Hour >= I(i["horaIni"]) && (to.Hour < I(i["horaFi"]) || to.Hour == I(i["horaFi"]) && to.Minute == 0) && to.Date == from.Date);
            return inShift && Free(r, p => Eq(p["AgentInstructorId"], S(i["Id"])));
        });
        Post(P + "Practica/Enviar", q => Change(q, 1, false, (p, r) =>
        {
            p["AgentInstructorId"] = S(r["InstructorId"]); p["DataIniciReal"] = Iso(D(r["DataIniciReal"])); p["DataFiReal"] = Iso(D(r["DataFiReal"]));
            p["Tasques"] = S(r["Tasques"]); p["Observacions"] = S(r["Observacions"]);
        }, 2));
        Post(P + "Practica/Validar", q => Change(q, 2, true, (p, r) => p["Comentaris"] = S(r["Comentaris"]), 3));
        Post(P + "Practica/Rebutjar", q => Change(q, 2, true, (p, r) => p["Comentaris"] = S(r["Comentaris"]), 4));
        Post(P + "Practica/Anular", q => Change(q, 1, false, (p, r) => p["MotiuAnulacio"] = S(r["Motiu"]), 5));
    }
}
