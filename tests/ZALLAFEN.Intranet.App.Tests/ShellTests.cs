/*
 * Drives the app's shell through the AppTest helpers. Start launches the app, optionally with
 * arguments such as --push, --version or --tablet, and returns the first screen. Run sends text
 * commands such as menu, tap, type, pick, answer and offline, and returns the screen that results.
 * SignIn fills and sends the login form. Each test asserts on substrings of that screen text and,
 * where it matters, on the tokens Store keeps or on the user records Server holds. Start may be
 * called again within a test to relaunch the app on the session Store kept, and each alert is
 * answered before acting on the page beneath it.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace ZALLAFEN.Intranet.App.Tests
{
    public class ShellTests : AppTest
    {
        [Fact]
        public void WithNoSessionTheLoginShowsAndASavedSessionOpensTheNews()
        {
            // A phone with no stored session opens on the login page.
            Assert.Contains("== LoginPage ==", Start());
            SignInAsJordi();
            // Only the access token is spoiled, yet the relaunch still lands on the news, so a
            // stored session whose access token is refused is renewed rather than sent back to
            // login.
            Store.AccessToken = "caducat";
            Assert.Contains("== NOTÍCIES ==", Start());
            // The --push argument picks the landing page: notification opens NOTIFICACIONS and
            // avis opens AVISOS instead of the news.
            Assert.Contains("== NOTIFICACIONS ==", Start("--push", "notification"));
            Assert.Contains("== AVISOS ==", Start("--push", "avis"));
        }

        [Fact]
        public void SigningInOpensTheMenuWithoutTheOptionsTheServiceHides()
        {
            Start();
            Assert.Contains("[picker DominiPicker: ZALLAFEN | ZALLAFEN, EXTERN]", Phone.StartScreen);
            // The domain is chosen before the credentials are sent; this external account signs in
            // under EXTERN.
            Run("pick DominiPicker EXTERN");
            Assert.Contains("== NOTÍCIES ==", SignIn("agarcia", "Hivern2025"));
            // The service hides Nòmines for this account, so the group lists Dades personals but
            // not that entry, and the header shows code, full name and mail on separate lines.
            var menu = Run("menu", "menu Les meves dades");
            Assert.Contains("E0042\nAnna Garcia López\nagarcia@extern.example", menu);
            Assert.Contains("| Dades personals", menu);
            Assert.DoesNotContain("Nòmines", menu);
        }

        [Fact]
        public void SigningInIsRefusedWithItsReason()
        {
            // With the version argument, the update alert takes the place of both sign-in and
            // password recovery, and Acceptar opens the download address.
            Start("--version", "0.1");
            Assert.Contains("[alert Notificació] Hi ha una nova versió de l'app.", SignIn("jmarti", "Primavera24"));
            Assert.Contains("[open url] https://apps.intranet.example/", Run("answer Acceptar"));
            Assert.Contains("[alert Notificació] Hi ha una nova versió de l'app.", Run("tap He oblidat la meva contrasenya"));

            // Relaunches without the argument so the credential checks can be reached: empty
            // fields, then a password the service refuses, then no connection.
            Start();
            Assert.Contains("Cal introduir un usuari i un contrasenya", Run("tap ENTRAR"));
            Run("answer OK"); // an alert left open would let the phone settle before the next alert, which opens off the UI thread
            Assert.Contains("[alert Notificació] Usuari o contrasenya incorrectes.", SignIn("jmarti", "Estiu"));
            Run("answer OK", "offline");
            Assert.Contains("Dispositiu sense connexió a internet", Run("tap ENTRAR"));
        }

        [Fact]
        public void TheMenuOpensItsGroupsItsPagesAndShowsTheCounters()
        {
            SignInAsJordi();
            var menu = Run("menu");
            // Notificacions carries its unread counter, 2 for this user. Tapping a group header
            // toggles it: the first tap shows Dades personals and the second hides it again.
            Assert.Contains("| Notificacions | 2", menu);
            Assert.DoesNotContain("| Dades personals", menu);
            Assert.Contains("| Dades personals", Run("menu Les meves dades"));
            Assert.DoesNotContain("| Dades personals", Run("menu Les meves dades"));
            Assert.Contains("== DIRECTORI TELEFÒNIC ==", Run("menu Directori telefònic"));
        }

        [Fact]
        public void OnATabletTheMenuOpensPagesAfterTheFullScreenAvisOfTheStart()
        {
            Start("--tablet");
            // On a tablet the pending avis opens full screen after sign-in; once it is accepted,
            // the menu must still open pages, with no [crash] line on screen.
            Assert.Contains("== DETALL D'AVÍS ==", SignIn("jmarti", "Primavera24"));
            Assert.Contains("| Avisos | 1", Run("menu Notícies", "menu"));
            var page = Run("toggle HE LLEGIT I ACCEPTO", "answer OK", "menu Directori telefònic");
            Assert.Contains("== DIRECTORI TELEFÒNIC ==", page);
            Assert.DoesNotContain("[crash]", page);
        }

        [Fact]
        public void SigningOutAsksFirstAndEndsTheSession()
        {
            SignInAsJordi();
            // Sign-out always asks first: No keeps the session, Sí returns to login, and the
            // relaunch shows login too, so the stored session was dropped.
            Assert.Contains("[alert Desconnectar] Estàs segur que vols sortir de la sessió? [Sí] [No]", Run("menu", "menu Desconnectar"));
            Assert.DoesNotContain("LoginPage", Run("answer No"));
            Assert.Contains("== LoginPage ==", Run("menu Desconnectar", "answer Sí"));
            Assert.Contains("== LoginPage ==", Start());
        }

        [Fact]
        public void AForcedPasswordChangeIsCheckedThenLeadsToTheConfiguration()
        {
            Start();
            // This account must change its password at sign-in. The form reports an empty
            // password, then a mismatch, then the service's refusal of Clau; only an accepted
            // change leads on to Configuració and updates Password on the server record.
            Assert.Contains("== NOVA CONTRASENYA ==", SignIn("mserra", "Canviar2025"));
            Assert.Contains("La contrasenya no pot estar buida", Run("tap GUARDAR CONTRASENYA"));
            Assert.Contains("La contrasenya i la repetició de contrasenya són diferents", Run("type newPassEntry Clau", "tap GUARDAR CONTRASENYA"));
            Assert.Contains("No s'ha pogut canviar la contrasenya.", Run("type repeatPassEntry Clau", "tap GUARDAR CONTRASENYA"));
            Run("answer OK", "type newPassEntry NovaClau2026", "type repeatPassEntry NovaClau2026");
            Assert.Contains("S'ha canviat la contrasenya.", Run("tap GUARDAR CONTRASENYA"));
            Assert.Contains("== CONFIGURACIÓ ==", Run("answer Acceptar"));
            Assert.Equal("NovaClau2026", User("mserra")["Password"].ToString());
        }

        [Fact]
        public void TheConfigurationLoadsChecksAndSavesTheRecoveryOptions()
        {
            SignInAsJordi();
            var page = Run("menu", "menu Configuració");
            Assert.Contains("[entry mailEntry \"Correu electrònic\": jordi.marti@correu.example]", page);
            Assert.Contains("[entry mobileEntry \"Telèfon mòbil\": 612345678]", page);
            // Blank entries fail together with one message; a mail in the corporate domain and a
            // mobile with letters each get their own message in the same save.
            Assert.Contains("Cal informar el correu o el telèfon mòbil", Run("type mailEntry  ", "type mobileEntry  ", "tap DESAR"));
            page = Run("type mailEntry jordi@intranet.example", "type mobileEntry 12ab", "tap DESAR");
            Assert.Contains("Els correus corportatius no són vàlids", page);
            Assert.Contains("No és un telèfon mòbil vàlid", page);
            Assert.Contains("No és un correu vàlid", Run("type mailEntry jordi", "tap DESAR"));
            Assert.Contains("La configuració s'ha guardat correctament", Run("type mailEntry jordi@correu.example", "type mobileEntry 699000111", "tap DESAR"));
            Assert.Equal("699000111", User("jmarti")["Config"]["Mobile"].ToString());
        }

        [Fact]
        public void APasswordIsRecoveredWithThePinSentToTheUser()
        {
            Start();
            // Recovery has three steps: ask for a PIN by username, verify it, then set a new
            // password. A wrong PIN fails, and the right one is read straight from the user's
            // server record.
            Run("tap He oblidat la meva contrasenya", "type usernameEntry jmarti");
            Assert.Contains("T'hem enviat un PIN", Run("tap ENVIAR PIN"));
            Assert.Contains("No s'ha pogut generar una nova contrasenya.", Run("answer OK", "type pinEntry 0", "tap VERIFICAR PIN"));
            Run("type pinEntry " + User("jmarti")["Pin"], "tap VERIFICAR PIN", "type newPassEntry Tardor2026", "type repeatPassEntry Tardor2026");
            Assert.Contains("S'ha canviat la contrasenya", Run("tap GUARDAR CONTRASENYA"));
            Assert.Contains("== LoginPage ==", Run("answer Acceptar"));
            Assert.Contains("== DETALL D'AVÍS ==", SignIn("jmarti", "Tardor2026"));
        }

        [Fact]
        public void MenuLinksOpenTheirAddressOrSayWhyNot()
        {
            SignInAsJordi();
            // Menu links open their address; the mail link carries the account as login_hint, with
            // @ escaped as %40, followed by a ticket.
            Assert.Contains("[open url] https://console.vidsigner.net", Run("menu", "menu Les meves eines", "menu Signatura digital"));
            Assert.Contains("[open url] https://correu.intranet.example/?login_hint=jmarti%40intranet.example&ticket=", Run("menu", "menu Correu corporatiu"));
            // With the server stopped, the Pla d'Accessos link fails with its own message, so that
            // link needs a service call before it can open.
            Server.App.StopAsync().GetAwaiter().GetResult();
            Assert.Contains("No es pot obrir el Pla d'Accessos", Run("menu", "menu Pla d'Accessos"));
        }

        [Fact]
        public void AnExpiredTokenIsRefreshedOnceAndARefusedRefreshSignsOut()
        {
            SignInAsJordi();
            // An expired access token is refreshed and the page still loads; the stored token is
            // replaced.
            Store.AccessToken = "caducat";
            Assert.Contains("jordi.marti@correu.example", Run("menu", "menu Configuració"));
            Assert.NotEqual("caducat", Store.AccessToken);
            // With the refresh token refused as well, the next reload signs the user out to login.
            Store.AccessToken = Store.RefreshToken = "caducat";
            Assert.Contains("== LoginPage ==", Run("tap Refresh"));
        }
    }
}
