/*
 * Drives the personal-data and working-time pages through AppTest's Run commands. Before signing
 * in, each test seeds the signed-in user's server record (Jordi) or Server.Data; after acting, it
 * reads the stored records back. Day and Iso turn today plus an offset into the formats that the
 * screens and records use. Practice finds a seeded practice by the tail of its Id, and SavedPdf
 * opens the file the phone reports saving. Pages that produce documents are checked both for the
 * file line on screen and for the text inside the saved PDF. Tests that stop Server or go offline
 * check the alert each page raises.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace ZALLAFEN.Intranet.App.Tests
{
    /// <summary>Personal data and working time: the pages of "Les meves dades" and of Temps and
    /// Seguiment pràctiques in "Les meves eines".</summary>
    public class TimeTests : AppTest
    {
        /// <summary>
        /// These are const so that the InlineData attributes of the offline theory can take them.
        /// </summary>
        const string Mine = "Les meves dades", Tools = "Les meves eines";


        /// <summary>
        /// The user's clock-in list as the server holds it: entries added before sign-in seed what
        /// Marcades and Temps load, and after a clocking the new entry is its last element.
        /// </summary>
        JsonArray Clocks => Jordi["Marcatges"].AsArray();

        /// <summary>
        /// Matches the Id's last three characters, a zero followed by n in two digits: Practice(11)
        /// looks for an Id ending in 011, and Practice(8) for one ending in 008.
        /// </summary>
        JsonObject Practice(int n) => Server.Data["Practiques"].AsArray().OfType<JsonObject>().First(p => ((string)p["Id"]).EndsWith("0" + n.ToString("D2")));

        /// <summary>
        /// Invariant culture keeps the format's separators literal, so Day(-3, "dd.MM.yyyy") is the
        /// date three days ago written with dots, as the Torns date picker lists it.
        /// </summary>
        static string Day(int days, string format = "dd/MM/yyyy") => DateTime.Today.AddDays(days).ToString(format, CultureInfo.InvariantCulture);

        /// <summary>
        /// Local time with no offset or fraction of a second, the shape of the time fields seeded
        /// into clock-in and practice records.
        /// </summary>
        static string Iso(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>Signs in as jmarti and opens an entry of a menu group.</summary>
        string Open(string group, string entry)
        {
            SignInAsJordi();
            // A group must be expanded by one menu command before the next one can tap its entry.
            return Run("menu " + group, "menu " + entry);
        }

        /// <summary>The text of the PDF that the phone saved on this screen.</summary>
        static string SavedPdf(string screen)
        {
            // Captures the path and byte count from the phone's [saved file] line; the assertion
            // fails on no match or on an empty file, and reports the whole screen as its message.
            var m = Regex.Match(screen, @"\[saved file\] (.+) \((\d+) bytes\)");
            Assert.True(m.Success && m.Groups[2].Value != "0", screen);
            // Latin-1 maps every byte to one character, so any PDF decodes and the plain text runs
            // inside it can be searched with Contains.
            return Encoding.Latin1.GetString(File.ReadAllBytes(m.Groups[1].Value));
        }

        [Fact]
        public void PersonalDataShowsTheUserWithTheFamily()
        {
            var screen = Open(Mine, "Dades personals");
            Assert.Contains("== DADES PERSONALS ==", screen);
            Assert.Contains("Martí Puig, Jordi", screen);
            // Family members are numbered from #0 and carry their relationship in upper case.
            Assert.Contains("#0 CÒNJUGE | Núria Vilà Soler", screen);
            Assert.Contains("#2 FILLA | Laia Martí Vilà", screen);
            Assert.Contains("ES00 9999 0001 0000 1234 5678", screen);
        }

        [Fact]
        public void MenuDocumentsAreMadeFromTheUserDataSavedAndShown()
        {
            SignInAsJordi();
            Run("menu " + Mine);
            // Each document entry must show a file and save a PDF that holds both its own
            // distinctive line and the user's full name; the group stays open, so its entries are
            // tapped one after another.
            foreach (var (entry, file, line) in new[]
            {
                ("Formació", "FORMACIO.pdf", "Primers auxilis"), ("Certificat desplaçament", "CERTIFICAT DESPLACAMENT.pdf", "centre de treball de Vilanord"),
                ("Albarà uniformitat", "ALBARA UNIFORMITAT.pdf", "calçat de seguretat"), ("Confirmació dades IRPF", "CONFIRMACIO DADES IRPF.pdf", "Descendents: 2")
            })
            {
                var screen = Run("menu " + entry);
                Assert.Contains("[show file] ", screen);
                Assert.Contains(file, screen);
                Assert.Contains(line, SavedPdf(screen));
                Assert.Contains("Jordi Martí Puig", SavedPdf(screen));
            }
            // The COVID results entry has no file for this user and raises an alert instead.
            Assert.Contains("[alert Notificació] El teus resultats de l'estudi de la COVID-19 encara no estan disponibles.", Run("menu Resultats COVID-19"));
            Jordi.Remove("Info"); // no personal data: the document still opens
            // The alert is answered before the next menu tap; without Info, the document still
            // opens.
            Assert.Contains("[show file] ", Run("answer OK", "menu Formació"));
        }

        [Fact]
        public void PayslipsOfAYearAndTheTaxCertificateOpen()
        {
            var screen = Open(Mine, "Nòmines i retencions");
            // The year picker defaults to the first year listed and the list shows that year's
            // payslips; tapping a row's icon saves its PDF.
            Assert.Contains("[picker YearPicker: 2025 | 2025, 2024]", screen);
            Assert.Contains("#0 Nòmina de març de 2025", screen);
            Assert.Contains("Import net: 2.054,10", SavedPdf(Run("tap ic_nomines.png")));
            // Picking another year reloads the list: the tax certificate comes first at #0, ahead
            // of the payslips, and no row of the first year remains.
            screen = Run("pick YearPicker 2024");
            Assert.Contains("#0 Certificat de retencions 2024", screen);
            Assert.Contains("#1 Nòmina de desembre de 2024", screen);
            Assert.DoesNotContain("2025 |", screen);
            Assert.Contains("Retencions practicades: 5.352,00", SavedPdf(Run("tap ic_irpf.png")));
            Server.Data["TokenSegons"] = 0; // the refreshed token is refused too: no error body is saved as the payslip
            Store.AccessToken = "caducat";
            Assert.Contains("[alert Notificació] No s'ha pogut recuperar les dades", Run("tap ic_irpf.png"));
        }

        [Fact]
        public void TheShiftPdfOfALineAndADateOpens()
        {
            Assert.Contains("[picker LinePicker: Xarxa Nord | Xarxa Nord, Xarxa Sud]", Open(Mine, "Torns"));
            // Picking a line reloads the dates picker with that line's dates, three days back and
            // four ahead; CONSULTAR saves the shift PDF for the chosen line and date.
            Assert.Contains($"[picker DatesPicker: {Day(-3, "dd.MM.yyyy")} | {Day(-3, "dd.MM.yyyy")}, {Day(4, "dd.MM.yyyy")}]", Run("pick LinePicker Xarxa Sud"));
            var pdf = SavedPdf(Run("pick DatesPicker " + Day(4, "dd.MM.yyyy"), "tap CONSULTAR"));
            Assert.Contains("Torns de la línia Xarxa Sud del " + Day(4, "dd.MM.yyyy"), pdf);
            Assert.Contains("Torn 303: 08:00 - 16:00", pdf);
        }

        [Fact]
        public void ClockInsOfTodayAndYesterdayThenOfAChosenDay()
        {
            // A type 1 clock-in at today's midnight shows under AVUI as 00:00:00, beside
            // yesterday's seeded pair.
            Clocks.Add(new JsonObject { ["TipusMarcatge"] = 1, ["Temps"] = Iso(DateTime.Today) });
            SignInAsJordi();
            var screen = Run("menu " + Mine, "menu Formació", "menu Marcades");
            Assert.Contains("AVUI | [list HoresRepeaterView] | #0 00:00:00", screen);
            Assert.Contains("AHIR | [list HoresRepeaterView] | #0 08:02:00 | 08:02:00 | #1 11:30:00", screen);
            // Turning off the AVUI I AHIR switch lets DesdePicker choose a single day, whose list
            // replaces AHIR; going back from the page returns to the news.
            Assert.Contains("[switch: off]", Run("tap ic_filter.png", "toggle AVUI I AHIR"));
            screen = Run("date DesdePicker " + Day(-2, "yyyy-MM-dd"));
            Assert.Contains(Day(-2) + " | [list HoresRepeaterView] | #0 07:58:00 | 07:58:00 | #1 15:04:00", screen);
            Assert.DoesNotContain("AHIR", screen);
            Assert.Contains("== NOTÍCIES ==", Run("back"));
        }

        [Fact]
        public void ClockingInAndOutFollowsTheStateAndTheHistoryShowsIt()
        {
            // BotoNocturn makes the night checkBox appear; toggling it stores Nocturn true on the
            // new clock-in, and the position's coordinates are kept as strings.
            Jordi["BotoNocturn"] = true;
            SignInAsJordi();
            var screen = Run("menu " + Tools, "menu Temps");
            Assert.Contains("[tabs MARCAR (open) | HISTÒRIC]", screen);
            Assert.Contains("[picker TipusTreballPicker: Presencial |", screen);
            // The position is set before MARCAR ENTRADA so the clock-in carries it; after clocking
            // in, the page offers the reasons picker and MARCAR SORTIDA.
            screen = Run("position 41.5 2.25", "pick TipusTreballPicker Teletreball", "toggle checkBox", "tap MARCAR ENTRADA");
            Assert.Contains("[picker MotiuPicker: Fi de jornada |", screen);
            Assert.Contains("[button MARCAR SORTIDA]", screen);
            var entry = Clocks.Last();
            Assert.Equal(("41.5", "2.25", true), ((string)entry["Latitude"], (string)entry["Longitude"], (bool)entry["Nocturn"]));
            Server.Data["Teempo"]["TipusTreball"].AsArray().Clear(); // clocking out wants no work type
            // Refresh reloads the page with the work types now empty; clocking out with Visita
            // mèdica brings MARCAR ENTRADA back.
            Assert.Contains("[button MARCAR ENTRADA]", Run("tap Refresh", "pick MotiuPicker Visita mèdica", "tap MARCAR SORTIDA"));
            screen = Run("tap HISTÒRIC", "tap Refresh");
            // The history lists today first, with the entry and then the exit followed by its
            // reason in brackets; the filter then shows the day two days ago as seeded.
            Assert.Matches(@"#0 AVUI \| \[list HoresRepeaterView\] \| #0 Entrada \d\d:\d\d:\d\d \| .*#1 Sortida \d\d:\d\d:\d\d \(Visita mèdica\)", screen);
            Assert.Contains("#1 AHIR", screen);
            screen = Run("tap ic_filter.png", "toggle AVUI I AHIR", "date DesdePicker " + Day(-2, "yyyy-MM-dd"));
            Assert.Contains(Day(-2) + " | [list HoresRepeaterView] | #0 Entrada 07:58:00 | Entrada 07:58:00 | #1 Sortida 15:04:00 (Fi de jornada)", screen);
        }

        [Fact]
        public void TheTimeWorkedCountsFromTheOpenEntryAndClockingInWantsAWorkType()
        {
            var today = DateTime.Today;
            Clocks.Add(new JsonObject { ["TipusMarcatge"] = 1, ["Temps"] = Iso(today) });
            SignInAsJordi();
            // The page opens between two readings of the clock, so the time worked since the open
            // midnight entry matches one of the two, in case a minute ticks over; at 9:05 it reads
            // 9 h 05 min.
            var before = DateTime.Now - today;
            var screen = Run("menu " + Tools, "menu Temps");
            var after = DateTime.Now - today;
            Assert.Contains(new[] { before, after }.Select(t => $"{(int)t.TotalHours} h {t.Minutes:00} min"), screen.Contains);
            Assert.Contains("[button MARCAR SORTIDA]", screen);
            // A seeded exit closes the day, so after Refresh the page offers a clock-in again.
            Clocks.Add(new JsonObject { ["TipusMarcatge"] = 2, ["Temps"] = Iso(DateTime.Now), ["Motiu"] = "Fi de jornada" });
            screen = Run("tap Refresh", "pick TipusTreballPicker 0", "tap MARCAR ENTRADA");
            Assert.Contains("Ha de seleccionar un tipus de treball abans de poder fer un marcatge.", screen);
            // Picking 0 leaves no work type chosen, so the clock-in is refused and the last record
            // is still the exit of type 2.
            Assert.Equal(2, (int)Clocks.Last()["TipusMarcatge"]);
        }

        [Fact]
        public void TheWorkedHoursPdfOfAYearOpens()
        {
            // The picker lists the user's years and defaults to the first; the PDF of the picked
            // year carries its title and its hour total.
            Assert.Contains("[picker YearPicker: 2024 | 2024, 2025]", Open(Mine, "Hores treballades"));
            var pdf = SavedPdf(Run("pick YearPicker 2025", "tap CONSULTAR"));
            Assert.Contains("Hores treballades 2025", pdf);
            Assert.Contains("812", pdf);
        }

        [Fact]
        public void TheHoursDistributionPdfOfAYearAndMonthOpens()
        {
            Assert.Contains("[picker MonthPicker: Gener | Gener, Febrer]", Open(Mine, "Distribució d’hores"));
            // DESCARREGAR PDF names the file after the month and the year. Picking another year
            // reloads the months, and with the server stopped that reload raises the data alert.
            var screen = Run("pick MonthPicker Febrer", "tap DESCARREGAR PDF");
            Assert.Contains("distribucio_hores_Febrer_2025.pdf", screen);
            Assert.Contains("Distribució d'hores: Febrer 2025", SavedPdf(screen));
            Assert.Contains("[picker MonthPicker: Desembre | Desembre]", Run("pick YearPicker 2024"));
            Server.App.StopAsync().GetAwaiter().GetResult();
            Assert.Contains("[alert Notificació] No s'ha pogut recuperar les dades", Run("pick YearPicker 2025"));
        }

        [Fact]
        public void TheRemoteWorkPdfOfAYearAndQuarterOpens()
        {
            SignInAsJordi();
            // The quarter picker defaults to the first quarter listed, and the file is named after
            // its months and the year.
            Assert.Contains("[picker TrimPicker: 2n trimestre Abril-Juny | 2n trimestre Abril-Juny, 1r trimestre Gener-Març]", Run("menu " + Tools, "menu Seg. treball no presencial"));
            var screen = Run("tap DESCARREGAR PDF");
            Assert.Contains("seguiment_no_presencial_Abril_Juny_2025.pdf", screen);
            Assert.Contains("Hores: 112,5", SavedPdf(screen));
            Assert.Contains("TrimPicker: 4t trimestre Octubre-Desembre |", Run("pick YearPicker 2024"));
            Server.App.StopAsync().GetAwaiter().GetResult();
            Assert.Contains("[alert Notificació] No s'ha pogut recuperar les dades", Run("pick YearPicker 2025"));
        }

        [Fact]
        public void HolidaysAndAdjustmentsOfAMonthWithTheYearCounts()
        {
            // Last year is seeded so that every date falls in a complete past year. The counts
            // cover the whole year, while the lists show only the chosen month. Holidays: 3 dates
            // done and 23 - 3 = 20 left, but only the two July dates listed. Adjustments: 2 done
            // and 4 - 2 = 2 left, with only the July date listed and the September one absent.
            int year = DateTime.Today.Year - 1;
            Jordi["Vacances"] = new JsonObject { ["Dies"] = 23, ["Dates"] = new JsonArray($"{year}-07-01", $"{year}-07-02", $"{year}-08-03") };
            Jordi["AjustosJornada"] = new JsonObject { ["Dies"] = 4, ["Dates"] = new JsonArray($"{year}-07-20", $"{year}-09-01") };
            Open(Mine, "Vacances");
            var screen = Run("tap ic_filter.png", "pick YearPicker " + year, "pick MonthPicker Juliol");
            Assert.Contains($"VACANCES\nDies realitzats: 3\nDies per realitzar: 20\n[list VacancesView]\n  #0 01/07/{year}\n  #1 02/07/{year}\nAJUSTOS DE JORNADA", screen);
            Assert.Contains($"AJUSTOS DE JORNADA\nDies realitzats: 2\nDies per realitzar: 2\n[list AjustosJornadaView]\n  #0 20/07/{year}", screen);
            Assert.DoesNotContain("09/" + year, screen);
        }

        [Fact]
        public void CoursesOpenTheirPracticesAndAPracticeItsDetail()
        {
            var screen = Open(Tools, "Seguiment pràctiques");
            Assert.Contains("[tabs ACTIUS (open) | HISTÒRIC]", screen);
            // ACTIUS lists the courses with an icon for the user's side of each. ic_curs shows the
            // trainee and the number of practices awaiting validation; ic_alumne shows the
            // practice count and the hours left.
            Assert.Contains("#0 [image ic_curs.png] | Habilitació de maniobres | Alumne: Anna Garcia López | 2 pràctiques per validar", screen);
            Assert.Contains("#1 [image ic_alumne.png] | Habilitació de conducció | 6 pràctiques | 12/12 hores per realitzar", screen);
            screen = Run("tap HISTÒRIC");
            Assert.Contains("Reciclatge de seguretat | 1 pràctica", screen);
            Assert.Contains("Prevenció d'incendis", screen);
            Assert.Contains($"Pràctica {Day(-350)} 08:00 a 11:00", Run("tap Prevenció d'incendis"));
            // Reopening the page returns to ACTIUS. The trainee course lists its practices with
            // date, times, shift, instructor and state icon, future ones included, and none may
            // carry an unset date, which would show as 01/01/0001.
            screen = Run("menu Seguiment pràctiques", "tap ACTIUS", "tap Habilitació de conducció");
            Assert.Contains($"#0 Pràctica {Day(-10)} 07:05 a 11:00 | Torn: Matí | Habilitació de conducció | Instructor: Maria Serra Vidal | [image ic_estat_aprobat.png]", screen);
            Assert.Contains($"Pràctica {Day(2)} 07:00 a 11:00", screen);
            Assert.DoesNotContain("01/01/0001", screen);
            screen = Run($"tap Pràctica {Day(-10)}");
            Assert.Contains("Detall de la pràctica", screen);
            Assert.Contains("Conducció en línia S1", screen);
            Assert.Contains("Molt bé.", screen);
        }

        [Fact]
        public void TheTraineeSendsCancelsAndPlansPractices()
        {
            Open(Tools, "Seguiment pràctiques");
            Run("tap Habilitació de conducció");
            // The trainee fills a past practice and sends it: the row's end time becomes 10:30,
            // and Practice(11) is stored with state 2 and the typed tasks.
            var screen = Run($"tap Pràctica {Day(-2)}", "type Tasques Conducció nocturna", "date HoraFi 10:30", "tap ENVIAR");
            Assert.Contains($"Pràctica {Day(-2)} 07:00 a 10:30 | Torn: Matí | Habilitació de conducció | Instructor: Maria Serra Vidal | [image ic_proxim.png]", screen);
            Assert.Equal((2, "Conducció nocturna"), ((int)Practice(11)["Estat"], (string)Practice(11)["Tasques"]));

            // Cancelling with no reason is refused; with a reason and Acceptar, the cancellation
            // is kept and the row shows the reason.
            Assert.Contains("[alert Pràctica] El motiu no pot estar buït", Run($"tap Pràctica {Day(2)}", "tap ANUL·LAR", "tap ANUL·LAR"));
            screen = Run("answer OK", "type Motiu Baixa mèdica", "tap ANUL·LAR", "answer Acceptar");
            Assert.Contains($"Pràctica {Day(2)} 07:00 a 11:00 | Torn: Matí | Habilitació de conducció | Instructor: Maria Serra Vidal | Motiu anul·lació: Baixa mèdica", screen);

            // Choosing the date and the instructor fills the start time with 14:00; the practice
            // sent at 15:00 falls in the Tarda shift.
            screen = Run("tap Nova pràctica", "date Data " + Day(5, "yyyy-MM-dd"), "pick Instructor Xavier Castelló Oñate");
            Assert.Contains("[time HoraInici: 14:00]", screen);
            screen = Run("date HoraInici 15:00", "date HoraFi 17:00", "tap ENVIAR");
            Assert.Contains($"Pràctica {Day(5)} 15:00 a 17:00 | Torn: Tarda | Habilitació de conducció | Instructor: Xavier Castelló Oñate", screen);
        }

        [Fact]
        public void TheInstructorValidatesAndRejectsWithAComment()
        {
            Open(Tools, "Seguiment pràctiques");
            Run("tap Habilitació de maniobres");
            // Validating with a comment switches the row to the approved icon. Rejecting without a
            // comment is refused; with one, Practice(8) is stored with state 4 and the comment.
            var screen = Run($"tap Pràctica {Day(-2)}", "type Comentaris Correcte", "tap VALIDAR");
            Assert.Contains($"#0 Pràctica {Day(-2)} 08:00 a 12:00 | Torn: Matí | Habilitació de maniobres | Alumne: Anna Garcia López | [image ic_estat_aprobat.png]", screen);
            Assert.Contains("[alert Pràctica] El comentari no pot estar buït", Run($"tap Pràctica {Day(-1)}", "tap REBUTJAR"));
            screen = Run("answer OK", "type Comentaris Cal repetir-la", "tap REBUTJAR");
            Assert.Contains($"#1 Pràctica {Day(-1)} 09:15 a 11:00 | Torn: Matí | Habilitació de maniobres | Alumne: Anna Garcia López | [image ic_estat_rebutjat.png]", screen);
            Assert.Equal((4, "Cal repetir-la"), ((int)Practice(8)["Estat"], (string)Practice(8)["Comentaris"]));
        }

        [Fact]
        public void ANewPracticeNeedsAnInstructorFreeInShiftAndAFreeHourOfTheCourse()
        {
            var today = DateTime.Today;
            // Adds a practice of the same course with that instructor id, eight days ahead from
            // 10:00 to 12:00, so the last check below has a course hour to collide with.
            Server.Data["Practiques"].AsArray().Add(new JsonObject
            {
                ["Id"] = Guid.NewGuid().ToString(), ["CursId"] = "c0000000-0000-4000-8000-000000000001", ["AgentInstructorId"] = "1a000000-0000-4000-8000-000000000002",
                ["DataIniciPrevista"] = Iso(today.AddDays(8).AddHours(10)), ["DataFiPrevista"] = Iso(today.AddDays(8).AddHours(12)), ["Estat"] = 1
            });
            Open(Tools, "Seguiment pràctiques");
            Run("tap Habilitació de conducció", "tap Nova pràctica");
            // Send appends ENVIAR so that each step reports the first failing check: no
            // instructor, a start after the end, hours outside the shift, a busy instructor, and
            // finally 11:00 to 13:00 overlapping the 10:00 to 12:00 practice added above.
            string Send(params string[] commands) => Run(commands.Append("tap ENVIAR").ToArray());
            Assert.Contains("sense l'instructor", Send());
            Assert.Contains("hora de inici menor o igual", Send("answer OK", "pick Instructor Maria Serra Vidal", "date HoraInici 12:00", "date HoraFi 10:00"));
            Assert.Contains("fora del torn", Send("answer OK", "date HoraInici 13:00", "date HoraFi 15:00"));
            Assert.Contains("l'instructor té un altra pràctica", Send("answer OK", "date Data " + today.AddDays(2).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "pick Instructor Maria Serra Vidal", "date HoraInici 08:00", "date HoraFi 10:00"));
            Assert.Contains("ja hi ha una pràctica en aquesta data i hora", Send("answer OK", "date Data " + today.AddDays(8).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "pick Instructor Maria Serra Vidal", "date HoraInici 11:00", "date HoraFi 13:00"));
            // None of the refused sends may add a record, so the count stays at the seeded
            // practices plus the one added here.
            Assert.Equal(12, Server.Data["Practiques"].AsArray().Count);
        }

        /// <summary>
        /// Offline, each page reports it on opening: Torns shows the text on the page rather than
        /// in an alert, and Seguiment pràctiques titles its alert Pràctica.
        /// </summary>
        [Theory]
        [InlineData(Mine, "Nòmines i retencions", "[alert Notificació] Dispositiu sense connexió a internet")]
        [InlineData(Mine, "Torns", "Dispositiu sense connexió a internet")]
        [InlineData(Mine, "Hores treballades", "[alert Notificació] Dispositiu sense connexió a internet")]
        [InlineData(Tools, "Temps", "[alert Notificació] Dispositiu sense connexió a internet")]
        [InlineData(Tools, "Seguiment pràctiques", "[alert Pràctica] Dispositiu sense connexió a internet")]
        public void WithoutAConnectionThePagesSaySo(string group, string entry, string alert)
        {
            SignInAsJordi();
            Assert.Contains(alert, Run("offline", "menu " + group, "menu " + entry));
        }

        [Fact]
        public void WithNoYearsTheWorkedHoursCannotBeAsked()
        {
            // An empty HoresTreballades record leaves the picker with no years, so the page says
            // so and keeps CONSULTAR disabled.
            Jordi["HoresTreballades"] = new JsonObject();
            var screen = Open(Mine, "Hores treballades");
            Assert.Contains("No hi ha anys per a seleccionar", screen);
            Assert.Contains("[button CONSULTAR] (disabled)", screen);
        }
    }
}
