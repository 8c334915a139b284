/*
 * Exercises the app's information screens end to end: each test starts it, signs in, sends text
 * commands through Run and checks the screen text that comes back. Several tests change
 * Server.Data or the Jordi node between commands. This shows how an already open list or detail
 * reacts when the data under it changes. Other tests read those nodes afterwards to prove that a
 * delete or an accept reached that data. Order matters inside each test, because a command acts on
 * whatever screen the commands before it left open.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace ZALLAFEN.Intranet.App.Tests
{
    /// <summary>Information and communication: news, notifications, avisos, documents, directory, surveys, Relator and on-call duty.</summary>
    public class InfoTests : AppTest
    {

        /// <summary>
        /// Gives a date relative to the day the tests run, formatted for the date commands; for
        /// example, Day(-2) is two days before today. This keeps the date filters valid whenever
        /// the suite runs.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");

        /// <summary>
        /// Opens the "Les meves eines" group and then one of its options. The result is what the
        /// last command shows, as in the other multi-command Run calls below.
        /// </summary>
        string Eines(string option) => Run("menu Les meves eines", "menu " + option);

        [Fact]
        public void NewsOpenAfterThePendingAvisIsAcceptedAndLoadMoreExpandAndOpenTheirDocument()
        {
            // Jordi has a pending avís, so signing in lands straight on its detail. Leaving is
            // refused until it is accepted, and each answer OK dismisses the alert that this
            // raises.
            Start();
            var avis = SignIn("jmarti", "Primavera24");
            Assert.Contains("== DETALL D'AVÍS ==", avis);
            Assert.Contains("Nou protocol de teletreball", avis);
            Assert.Contains("Has d'acceptar l'avís per a poder sortir", Run("back"));
            Run("answer OK");
            Assert.Contains("L'avís ha estat acceptat", Run("toggle HE LLEGIT I ACCEPTO"));
            Run("answer OK");

            var news = Run("menu Notícies");
            Assert.Contains("Nova seu a l'estació central", news);
            Assert.Contains("Jornada de portes obertes", news); // on the second page
            // A scheduled item must stay hidden, while an item on the second page must be loaded.
            Assert.DoesNotContain("Notícia programada", news);
            // The plus icon expands the news body and the minus icon collapses it again. The clip
            // icon lists the attached document with its size in brackets.
            Assert.Contains("a partir del mes vinent", Run("tap ic_plus.png"));
            Assert.DoesNotContain("a partir del mes vinent", Run("tap ic_minus.png"));
            Assert.Contains("Pla de trasllat.pdf (", Run("tap ic_clip.png"));
        }

        [Fact]
        public void NotificationsAreMarkedUntilReadAndDeletedOneOrAllWithTheCounterFollowing()
        {
            SignInAsJordi();
            var list = Run("menu Notificacions");
            // A closed envelope marks an unread notification. Opening item 0 turns it into an open
            // envelope, and the menu counter is checked after each change.
            Assert.Contains("#0 [image ic_sobre_tancat_blanc.png] | Nova nòmina disponible", list);
            Assert.Contains("[image ic_sobre_obert_blanc.png] | Tràmit aprovat", list);
            Assert.Contains("Ja pots consultar la nòmina del mes", Run("item list 0"));
            Assert.Contains("#0 [image ic_sobre_obert_blanc.png] | Nova nòmina disponible", Run("back"));
            Assert.Contains("| Notificacions | 1", Run("menu"));
            Run("back");

            // The single trash icon removes one entry. Tapping the open-envelope icon then leaves
            // no unread marker, so the counter falls to 0.
            Assert.DoesNotContain("Nova nòmina disponible", Run("tap ic_trash.png"));
            Assert.DoesNotContain("ic_sobre_tancat_blanc.png", Run("tap ic_sobre_obert_blanc.png"));
            Assert.Contains("| Notificacions | 0", Run("menu"));
            Run("back");
            // The white trash icon clears the rest. The next line checks that the stored list is
            // empty too, not only the screen.
            Assert.DoesNotContain("Tràmit aprovat", Run("tap ic_trash_blanc.png"));
            Assert.Empty(Jordi["Notificacions"].AsArray());
        }

        [Fact]
        public void AvisosAreSearchedReadAcceptedOpenedAndDeleted()
        {
            SignInAsJordi();
            Assert.Contains("#0 [image ic_sobre_tancat_blanc.png] | Accés provisional a l'estació de Pontsec", Run("menu Avisos"));
            Assert.Contains("| Avisos | 1", Run("menu"));
            Run("back");
            // The search is case-insensitive ("calendari" finds "Calendari laboral"). Typing an
            // empty search afterwards restores the full list.
            var found = Run("type SearchEntry calendari");
            Assert.Contains("Calendari laboral", found);
            Assert.DoesNotContain("Tancament del pàrquing", found);
            Run("type SearchEntry ");
            Assert.DoesNotContain("ic_sobre_tancat_blanc.png", Run("tap ic_sobre_obert_blanc.png"));
            Assert.Contains("| Avisos | 0", Run("menu"));
            Run("back");

            Assert.Contains("Mentre durin les obres", Run("item list 0"));
            Assert.Contains("[show file] /", Run("tap Plànol d'accessos.pdf"));
            Assert.Contains("L'avís ha estat acceptat", Run("toggle HE LLEGIT I ACCEPTO"));
            // Once accepted, the switch stays on and is disabled, so an accepted avís cannot be
            // un-accepted.
            Assert.Contains("[switch: on] (disabled)", Run("answer OK"));
            // Index 3 in Jordi's stored avisos is the one just accepted, so the accept reached the
            // data and not only the switch.
            Assert.True((bool)Jordi["Avisos"][3]["Accepted"]);
            Assert.Contains("Retards a la línia S1", Run("tap ic_relatorWhite.png"));
            Run("back");

            // Going back to the list before deleting matters, because the trash icon acts on the
            // list screen.
            Assert.DoesNotContain("Accés provisional", Run("back", "tap ic_trash.png"));
            Assert.DoesNotContain("Calendari laboral", Run("tap ic_trash_blanc.png"));
            Assert.Empty(Jordi["Avisos"].AsArray());
        }

        [Fact]
        public void DocumentsAreSearchedAndOpened()
        {
            SignInAsJordi();
            Assert.Contains("Conveni col·lectiu.pdf", Eines("Documentació"));
            var found = Run("type SearchEntry IGUALTAT");
            Assert.Contains("Pla d'igualtat.pdf", found);
            Assert.DoesNotContain("Conveni", found);
            Assert.Contains("[show file] /", Run("tap Pla d'igualtat.pdf"));
        }

        [Fact]
        public void TheDirectoryIsSearchedByNameDepartmentOrPhoneWithOrWithoutAccents()
        {
            SignInAsJordi();
            Run("menu Directori telefònic");
            // Each pair tests one way to search. "nuria" finds "Núria" without accents, "Castelló"
            // matches a surname, "explotacio" matches a department and "3552" matches part of a
            // phone. Each search must give exactly one row, so "#1" must not appear.
            foreach (var (search, person) in new[] { ("nuria", "Beltrán Ibáñez, Núria"), ("Castelló", "Castelló Oñate, Xavier"), ("explotacio", "Roig Àlvarez, Elena"), ("3552", "Beltrán Ibáñez, Núria") })
            {
                var found = Run("type SearchEntry " + search);
                Assert.Contains(person, found);
                Assert.DoesNotContain("#1", found);
            }
            // A search with no match leaves not even row 0.
            Assert.DoesNotContain("#0", Run("type SearchEntry zzz"));
        }

        [Fact]
        public void ADirectoryEntryIsCalledAndMailed()
        {
            SignInAsJordi();
            Run("menu Directori telefònic", "type SearchEntry roig");
            var detail = Run("item list 0");
            Assert.Contains("Elena Roig Àlvarez", detail);
            Assert.Contains("Explotació", detail);
            Assert.Contains("[mail] eroig@intranet.example", Run("tap ic_mail.png"));
            Assert.Contains("[dial] 5007", Run("tap ic_phone.png"));
            Assert.Contains("[dial] 645678901", Run("tap ic_mobile.png"));
            Assert.Contains("Manteniment", Run("back", "type SearchEntry ", "item list 1")); // no e-mail, still its department
        }

        [Fact]
        public void OpenSurveysAreSearchedAndOpened()
        {
            SignInAsJordi();
            var list = Run("menu Participa");
            Assert.Contains("Menjador: valora el nou servei", list);
            // A closed survey is never listed; the search then narrows the open ones.
            Assert.DoesNotContain("Enquesta tancada", list);
            Assert.DoesNotContain("Menjador", Run("type SearchEntry clima"));
            Assert.Contains("[open url] https://enquestes.intranet.example/clima", Run("tap Enquesta de clima laboral"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RelatorShowsCurrentNoticesThePastOnesByLineAndDateAndADetail(bool tablet)
        {
            // Runs once with the phone layout and once with "--tablet", so both layouts pass the
            // same steps.
            Start(tablet ? new[] { "--tablet" } : new string[0]);
            SignIn("jmarti", "Primavera24");
            // Accepts the pending avís first, since the tools menu can't be reached until it is
            // accepted.
            Run("toggle HE LLEGIT I ACCEPTO", "answer OK");
            var current = Eines("Relator");
            Assert.Contains("Servei alternatiu per carretera", current);
            Assert.DoesNotContain("Interrupció del servei", current);
            Assert.DoesNotContain("[crash]", current);

            Run("tap ic_filter.png");
            // Turning off "AVISOS ACTUALS" switches to the history, where the past notices appear.
            var past = Run("toggle AVISOS ACTUALS");
            Assert.Contains("HISTÒRIC D'AVISOS", past);
            Assert.Contains("Interrupció del servei", past);
            Assert.Contains("Velocitat reduïda", past);
            Assert.DoesNotContain("Interrupció del servei", Run("pick LiniaPicker Xarxa Sud"));
            // A start date two days back hides the older "Velocitat reduïda" notice.
            Assert.DoesNotContain("Velocitat reduïda", Run("date DesdePicker " + Day(-2)));

            // Widens the date back to 30 days and reselects Xarxa Nord before opening a detail.
            // That detail must hold both the interruption and the restoration message.
            var detail = Run("date DesdePicker " + Day(-30), "pick LiniaPicker Xarxa Nord", "tap ic_squareplus.png");
            Assert.Contains("[image ic_l7.png]", detail);
            Assert.Contains("Servei interromput.", detail);
            Assert.Contains("Servei restablert.", detail);
            Assert.Contains("HISTÒRIC D'AVISOS", Run("back"));
        }

        [Fact]
        public void OnCallStaffAreFilteredByAreaTeamAndDayAndCalled()
        {
            SignInAsJordi();
            var today = Eines("Guàrdies");
            Assert.Contains("Castelló Oñate, Xavier", today);
            Assert.DoesNotContain("Beltrán", today);
            // Checks ordering as well as content: Castelló must be listed before Roig.
            Assert.True(today.IndexOf("Castelló") < today.IndexOf("Roig"), today);
            Assert.DoesNotContain("Roig", Run("pick AreaPicker Sistemes"));
            // Eight days ahead a different roster applies: Beltrán is on call and Martí Puig is
            // not.
            var later = Run("date DiaPicker " + Day(8));
            Assert.Contains("Beltrán Ibáñez, Núria", later);
            Assert.DoesNotContain("Martí Puig", later);
            Assert.DoesNotContain("Beltrán", Run("pick EquipoPicker Sistemes"));
            Assert.Contains("Telefonia i xarxa", Run("pick EquipoPicker Comunicacions", "item GuardiesListView 0"));
            Assert.Contains("[dial] 63552", Run("tap ic_phone.png"));
            Server.Data["Guardies"][1]["Area"] = null; // an entry with no area: the areas fail to load
            Assert.Contains("No s'ha pogut recuperar les dades", Run("menu Guàrdies", "tap Refresh"));
            // After the failed reload, the day and team pickers still work and show today's
            // on-call staff.
            Assert.Contains("Castelló Oñate, Xavier", Run("answer OK", "date DiaPicker " + Day(0), "pick EquipoPicker Catenària"));
        }

        [Fact]
        public void WithNoConnectionEachListSaysSo()
        {
            SignInAsJordi();
            Run("offline");
            // Each list gives the same offline alert, which must be dismissed before the next menu
            // command.
            foreach (var option in new[] { "Notificacions", "Avisos", "Directori telefònic", "Participa" })
            {
                Assert.Contains("[alert Notificació] Dispositiu sense connexió a internet", Run("menu " + option));
                Run("answer OK");
            }
            Assert.Contains("Dispositiu sense connexió a internet", Eines("Documentació"));
            // After the alerts are dismissed, going back lands on the news screen.
            Assert.Contains("== NOTÍCIES ==", Run("answer OK", "menu Directori telefònic", "answer OK", "back"));
        }

        [Fact]
        public void QuietLinesAGoneDocumentAndARefusedAcceptAreTold()
        {
            // With no notice marked current, the Relator shows the message that all lines run
            // normally.
            foreach (var notice in Server.Data["Relator"]["Avisos"].AsArray()) notice["Actual"] = false;
            SignInAsJordi();
            Assert.Contains("totes les línies funcionen amb normalitat", Eines("Relator"));

            Run("menu Documentació"); // the group stays open
            // Removes the second document after the list has loaded, so opening it fails with an
            // alert instead of a file.
            Server.Data["Documents"].AsArray().RemoveAt(1);
            Assert.Contains("[alert Notificació] No s'ha pogut recuperar les dades", Run("tap Pla d'igualtat.pdf"));
            Run("answer OK");

            Run("menu Avisos", "type SearchEntry parquing", "item list 0");
            // Removes the stored avís while its detail is open, so the accept is refused and the
            // switch falls back to off.
            Jordi["Avisos"].AsArray().RemoveAt(1);
            Assert.Contains("No s'ha pogut acceptar l'avís", Run("toggle HE LLEGIT I ACCEPTO"));
            Assert.Contains("[switch: off]", Run("answer OK"));
        }
    }
}
