/*
 * Drives the Tràmits requests from the side menu: the home with its pending count, the pending and
 * history lists with their search, one form per request type, and the detail and info pages. Each
 * test signs in as the default user, whose server record (Jordi) holds the seeded requests, and
 * checks both the screens Run returns and what that record stores after a save. A file is attached
 * by first naming it with a file command and then tapping an attach button. The small files the
 * constructor writes have known sizes, which are checked when an attachment is opened again.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace ZALLAFEN.Intranet.App.Tests
{
    /// <summary>The Tràmits jobs, from the side menu, against the server stand-in's data for jmarti.</summary>
    public class TramitsTests : AppTest
    {
        /// <summary>
        /// Paths of two small files in Folder, written for each test and attached by the forms.
        /// </summary>
        readonly string Doc, Photo;

        public TramitsTests()
        {
            Doc = Path.Combine(Folder, "tramits-test-doc.pdf");
            Photo = Path.Combine(Folder, "tramits-test-foto.jpg");
            // Their sizes are known: the PDF text is 20 ASCII characters and the photo text 9, the
            // byte counts the app shows when these attachments are opened.
            File.WriteAllText(Doc, "%PDF-1.4 justificant");
            File.WriteAllText(Photo, "JPEG foto");
        }

        /// <summary>Signs in and opens a new request of the home's row (0 ulleres … 6 conciliació).</summary>
        string NewRequest(int row)
        {
            SignInAsJordi();
            // The item command taps the ic_plus.png icon inside the row rather than the row
            // itself, which opens a blank form of that type.
            return Run("menu Tràmits", "item TramitsListView " + row + " ic_plus.png");
        }

        /// <summary>The user's request most recently saved, as the server keeps it.</summary>
        JsonObject LastSaved() => Jordi["Tramits"].AsArray().OfType<JsonObject>().Last();


        /// <summary>
        /// Escapes part so that brackets and dots match literally; counting "[image ic_estat_"
        /// gives the number of rows that carry a state icon.
        /// </summary>
        static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void HomeShowsThePendingCountAndTheRequestTypes()
        {
            SignInAsJordi();
            var home = Run("menu Tràmits");
            // The seeded requests leave 3 pending, and the seven request types are listed #0 to
            // #6.
            Assert.Contains("Tràmits pendents\n3", home);
            Assert.Contains("#0 Petició d'ulleres", home);
            Assert.Contains("#6 Conciliació", home);
        }

        [Fact]
        public void WithNoRequestsTheCountIsZeroAndTheListsAreEmpty()
        {
            // An empty list gives a zero count and a pending list with no rows.
            Jordi["Tramits"] = new JsonArray();
            SignInAsJordi();
            Assert.Contains("Tràmits pendents\n0", Run("menu Tràmits"));
            Assert.DoesNotContain("#0", Run("tap Tràmits pendents"));
        }

        [Fact]
        public void PendingAndHistoryListsSearchAndOpenADraftInItsFormAndTheRestInTheirDetail()
        {
            SignInAsJordi();
            var pending = Run("menu Tràmits", "tap Tràmits pendents");
            // Each pending row carries one state icon, so there are 3 rows. The search filters the
            // list: nomina keeps the payroll-advance row and drops Conciliació, and zzz leaves no
            // rows.
            Assert.Equal(3, Count(pending, "[image ic_estat_"));
            var found = Run("type SearchEntry nomina");
            Assert.Contains("Avançament de nòmina", found);
            Assert.DoesNotContain("Conciliació", found);
            Assert.DoesNotContain("#0", Run("type SearchEntry zzz"));
            // Clearing the search restores the list. A draft opens in its editable form with its
            // saved observations, while a history row opens the read-only detail.
            var draft = Run("type SearchEntry ", "item TramitsListView 0");
            Assert.Contains("== NOU TRÀMIT ==", draft);
            Assert.Contains("[editor Observacions: Certificat d'empresa per a la beca.]", draft);

            var history = Run("menu Tràmits", "tap Històric de tràmits");
            Assert.Equal(8, Count(history, "[image ic_estat_"));
            var detail = Run("type SearchEntry ulleres", "item TramitsListView 0");
            Assert.Contains("== DETALL DE TRÀMIT ==", detail);
            Assert.Contains("Aprovat", detail);
        }

        [Fact]
        public void UlleresFormChecksItsFieldsAttachesADocumentAndAPhotoAndSends()
        {
            NewRequest(0);
            // Checks run in order and stop at the first failure: the permit type first, then the
            // mobile 12 is refused.
            Assert.Contains("No s'ha seleccionat cap tipus de permís", Run("tap GUARDAR I ENVIAR"));
            Assert.Contains("El telèfon mòbil introduït no és vàlid", Run("answer OK", "pick TipusPermis Familiar", "type Mobil 12", "tap GUARDAR I ENVIAR"));
            Run("answer OK", "type Mobil 612345678", "type MotiuSolicitud Ulleres per al meu fill",
                "file " + Doc, "tap ADJUNTAR DOCUMENT", "file " + Photo, "tap ADJUNTAR FOTO");
            // The sent request raises the pending count from 3 to 4 and heads the list as pending
            // approval, with its permit type and both attachments; opening the PDF shows its 20
            // bytes.
            Assert.Contains("La petició de tramit s'ha guardat correctament.", Run("tap GUARDAR I ENVIAR"));
            Assert.Contains("Tràmits pendents\n4", Run("answer OK"));
            var detail = Run("tap Tràmits pendents", "item TramitsListView 0");
            Assert.Contains("Pendent d'aprovació\nDATA", detail);
            Assert.Contains("Familiar", detail);
            Assert.Contains("tramits-test-doc.pdf", detail);
            Assert.Contains("tramits-test-foto.jpg", detail);
            Assert.Contains("tramits-test-doc.pdf (20 bytes)", Run("tap tramits-test-doc.pdf"));
        }

        [Fact]
        public void PassiFormChecksItsPickersSavesADraftAndSendsItAfterAnEdit()
        {
            Assert.Contains("Caducitat, Deteriorament, Pèrdua, Furt o robatori", NewRequest(1));
            // GUARDAR alone stores a draft with state 1. Reopening it keeps FamiliarNom, and
            // GUARDAR I ENVIAR then stores state 2, with the Comentaris text saved as
            // Observacions.
            Assert.Contains("No s'ha seleccionat cap tipus de passi", Run("tap GUARDAR"));
            Assert.Contains("No s'ha seleccionat cap tipus de sol·licitud", Run("answer OK", "pick TipusPassi Familiar", "type Mobil 612345678", "tap GUARDAR"));
            Run("answer OK", "pick MotiuSolicitud Caducitat", "type FamiliarNom Pau", "tap GUARDAR", "answer OK");
            Assert.Equal(1, (int)LastSaved()["Estat"]);
            var draft = Run("tap Tràmits pendents", "item TramitsListView 0");
            Assert.Contains("[entry FamiliarNom: Pau]", draft);
            Run("type Comentaris Renovació", "tap GUARDAR I ENVIAR", "answer OK");
            Assert.Equal(2, (int)LastSaved()["Estat"]);
            Assert.Equal("Renovació", (string)LastSaved()["Observacions"]);
        }

        [Fact]
        public void PermisMatrimonialFormWantsAReasonAndSendsTheDate()
        {
            NewRequest(2);
            // The reason is checked first; the chosen date comes back in the detail as dd/MM/yyyy.
            Assert.Contains("No s'han introduït un motiu de la sol·licitud", Run("tap GUARDAR I ENVIAR"));
            Run("answer OK", "date DataPicker 2027-05-20", "type Observacions Casament", "tap GUARDAR I ENVIAR", "answer OK");
            var detail = Run("tap Tràmits pendents", "item TramitsListView 0");
            Assert.Contains("DATA MATRIMONI\n20/05/2027", detail);
        }

        [Fact]
        public void CertificatsDraftIsEditedAndSent()
        {
            NewRequest(3);
            // A new form saved without a type is refused. The seeded certificats draft is then
            // opened from the pending list, given a type and sent, which leaves that record with
            // state 2 and TipusSolicitud 1.
            Assert.Contains("No s'ha seleccionat cap tipus de sol·licitud", Run("tap GUARDAR"));
            Run("answer OK", "menu Tràmits", "tap Tràmits pendents", "type SearchEntry certificats", "item TramitsListView 0",
                "pick TipusSolicitud Documentació", "tap GUARDAR I ENVIAR", "answer OK");
            var sent = Jordi["Tramits"].AsArray().OfType<JsonObject>().First(t => (int)t["TipusTramit"] == 13);
            Assert.Equal(2, (int)sent["Estat"]);
            Assert.Equal(1, (int)sent["TipusSolicitud"]);
        }

        [Fact]
        public void AvancamentAmountSurvivesADraftEdit()
        {
            NewRequest(4);
            // 12.50 with a dot is refused as if no amount were given, while 1234,5 with a comma is
            // saved, shown again as 1234,50 and stored as the number 1234.5 once the draft is
            // sent.
            Assert.Contains("No s'ha seleccionat cap quantitat", Run("type Mobil 612345678", "tap GUARDAR"));
            Assert.Contains("No s'ha seleccionat cap quantitat", Run("answer OK", "type Quantitat 12.50", "type Observacions Rentadora", "tap GUARDAR"));
            Run("answer OK", "type Quantitat 1234,5", "tap GUARDAR", "answer OK");
            var draft = Run("tap Tràmits pendents", "item TramitsListView 0");
            Assert.Contains("[entry Quantitat: 1234,50]", draft);
            Run("tap GUARDAR I ENVIAR", "answer OK");
            Assert.Equal(1234.5, (double)LastSaved()["Quantitat"]);
            Assert.Contains("QUANTITAT SOL·LICITADA\n1234,50", Run("tap Tràmits pendents", "item TramitsListView 0"));
        }

        [Fact]
        public void EnviamentJustificantsChecksTypePhoneAndReason()
        {
            NewRequest(5);
            // Checked in order: the justificant type, then the mobile, then the reason; the photo
            // attached before sending is listed in the detail.
            Assert.Contains("No s'ha seleccionat cap tipus de justificant", Run("tap GUARDAR"));
            Assert.Contains("El telèfon mòbil introduït no és vàlid", Run("answer OK", "pick TipusJustificant Examen extern", "tap GUARDAR"));
            Assert.Contains("No s'han introduït un motiu de la sol·licitud", Run("answer OK", "type Mobil 612345678", "tap GUARDAR"));
            Run("answer OK", "type Observacions Examen de conduir", "file " + Photo, "tap ADJUNTAR FOTO", "tap GUARDAR I ENVIAR", "answer OK");
            var detail = Run("tap Tràmits pendents", "item TramitsListView 0");
            Assert.Contains("Examen extern", detail);
            Assert.Contains("tramits-test-foto.jpg", detail);
        }

        [Fact]
        public void ConciliacioFormChecksItsDatesKeepsMedicalDocumentsAndSendsForApproval()
        {
            NewRequest(6);
            // Choosing both the type and the subtype adds the medical documents section. The start
            // must be at least 5 days ahead, so today plus 4 is refused, and a start after the end
            // is refused as well.
            var form = Run("pick Tipus de tàmit de conciliació Reducció de jornada", "pick Tipus de subtàmit Cura de familiar malalt");
            Assert.Contains("DOCUMENTS MÈDICS ADJUNTS", form);
            var today = System.DateTime.Today;
            Assert.Contains("com a mínim 5 dies", Run("date DATA INICI " + today.AddDays(4).ToString("yyyy-MM-dd"), "tap GUARDAR"));
            Assert.Contains("La data d'inici no pot ser més gran que la data de fi.", Run("answer OK",
                "date DATA INICI " + today.AddDays(20).ToString("yyyy-MM-dd"), "date DATA FI " + today.AddDays(10).ToString("yyyy-MM-dd"), "tap GUARDAR"));
            // Both files are attached, but only the photo added with FOTO MÈDICA is listed as a
            // medical document. The detail shows an approval step pending with Recursos Humans,
            // and opening the photo shows its 9 bytes.
            Run("answer OK", "date DATA FI " + today.AddDays(90).ToString("yyyy-MM-dd"), "type MOTIU DE LA SOL·LICITUD Cura de la meva mare",
                "file " + Doc, "tap DOCUMENT", "file " + Photo, "tap FOTO MÈDICA", "tap GUARDAR", "answer OK");
            var draft = Run("tap Tràmits pendents", "item TramitsListView 0");
            Assert.Contains("[picker Tipus de subtàmit: Cura de familiar malalt", draft);
            Assert.Contains("[editor : Cura de la meva mare]", draft);
            Run("tap GUARDAR I ENVIAR", "answer OK");
            var detail = Run("tap Tràmits pendents", "item TramitsListView 0");
            Assert.Contains("DOCUMENTS MÈDICS\n[list]\n  #0 [image ic_document_gris.png] | tramits-test-foto.jpg", detail);
            Assert.Contains("ÀREA | Recursos Humans | ESTAT | Pendent d'aprovació", detail);
            Assert.Contains("tramits-test-foto.jpg (9 bytes)", Run("tap tramits-test-foto.jpg"));
        }

        [Fact]
        public void DetailsShowStateReasonsAndOpenEachDocumentOnce()
        {
            SignInAsJordi();
            var detail = Run("menu Tràmits", "tap Històric de tràmits", "type SearchEntry justificants", "item TramitsListView 0");
            Assert.Contains("Rebutjat", detail);
            Assert.Contains("El justificant no porta la signatura del metge.", detail);
            // Tapping an attachment opens it once, so the screen holds a single [show file] line.
            Assert.Equal(1, Count(Run("tap Justificant.pdf"), "[show file]"));
            var ulleres = Run("back", "type SearchEntry ulleres", "item TramitsListView 0");
            Assert.Contains("Factura òptica.pdf", ulleres);
            // Attachments kept on the server open from their /files address.
            Assert.Contains("/files/Abonament.pdf", Run("tap Abonament.pdf"));
        }

        [Fact]
        public void ConciliacioDetailShowsItsApprovalStepsAndOpensTheirMedicalAndApproverDocuments()
        {
            // A first group of the same name without the request's subtype
            Server.Data["Subtramits"].AsArray().Insert(0, new JsonObject { ["Id"] = "5a000000-0000-4000-8000-000000000009", ["Descripcio"] = "Reducció de jornada", ["Subtipus"] = new JsonArray() });
            SignInAsJordi();
            // The detail must still resolve the subtype and its approval steps past the inserted
            // group, raising no alert.
            var detail = Run("menu Tràmits", "tap Històric de tràmits", "type SearchEntry concilia", "item TramitsListView 0");
            Assert.Contains("ÀREA | Comandament directe | ESTAT | Aprovat | MOTIU | D'acord amb el servei.", detail);
            Assert.DoesNotContain("[alert", detail);
            Assert.Contains("/files/Vistiplau.pdf", Run("tap Vistiplau.pdf"));
            // The second conciliació in history is the rejected one, with a medical report to
            // open.
            var medic = Run("back", "type SearchEntry concilia", "item TramitsListView 1");
            Assert.Contains("/files/Informe mèdic.pdf", Run("tap Informe mèdic.pdf"));
            Assert.Contains("Rebutjat", medic);
        }

        [Fact]
        public void InfoPagesShowTheServiceTextOfTheTypeAndOfTheSubtypeAndOpenTheirLinks()
        {
            NewRequest(0);
            // The info page shows the service text for the request type and opens its document
            // links; back returns to the form.
            var info = Run("tap Info");
            Assert.Contains("Ajut per a ulleres graduades", info);
            Assert.Contains("[show file]", Run("tap https://intranet.example/docs/d0000000-0000-4000-8000-000000000001.pdf"));
            Assert.Contains("== NOU TRÀMIT ==", Run("back"));
            Run("menu Tràmits", "item TramitsListView 6 ic_plus.png");
            // Before a type and subtype are chosen, the conciliació info asks for them; afterwards
            // it shows the subtype's text, and back keeps both picks.
            Assert.Contains("Tria el tipus i el subtipus", Run("tap Info"));
            Run("back", "pick Tipus de tàmit de conciliació Reducció de jornada", "pick Tipus de subtàmit Cura de familiar malalt");
            Assert.Contains("Cal adjuntar l'informe mèdic del familiar.", Run("tap Info"));
            Assert.Contains("[picker Tipus de subtàmit: Cura de familiar malalt", Run("back"));
        }

        [Fact]
        public void WithNoConnectionNothingLoadsOrSaves()
        {
            NewRequest(2);
            // Offline, saving is refused and the user's requests stay at 8; going back to the
            // home, whose reload also fails, reports no connection again.
            Assert.Contains("Dispositiu sense connexió a internet", Run("type Observacions Casament", "offline", "tap GUARDAR"));
            Assert.Equal(8, Jordi["Tramits"].AsArray().Count);
            Assert.Contains("Dispositiu sense connexió", Run("answer OK", "back"));
        }
    }
}
