/*
 * Checks the app's pure rules without starting it: which request states can still be edited, the
 * display names of request states, types and reasons, and how accents are stripped for search.
 */
using Xunit;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.Tests
{
    public class RulesTests
    {
        [Theory]
        [InlineData(EstatTramit.Guardat, true)]
        [InlineData(EstatTramit.PendentAprovacio, false)]
        public void OnlyADraftRequestIsEditable(EstatTramit estat, bool editable)
        {
            // Of the two states shown, only a saved draft (Guardat) stays editable; one pending
            // approval does not.
            Assert.Equal(editable, TramitsUtility.IsEditable(estat));
        }

        [Theory]
        [InlineData(TipusTramit.Certificat, "Sol·licitud de certificats o documentació")]
        [InlineData(TipusTramit.RevisioEscalafo, "RevisioEscalafo")]
        [InlineData((TipusTramit)18, "Varis")]
        public void RequestTypesAreShownByTheirName(TipusTramit tipus, string name)
        {
            Assert.Equal(name, tipus.GetName());
        }

        [Fact]
        public void RequestStatesAndReasonsAreShownByTheirName()
        {
            Assert.Equal("Pendent d'enviar", EstatTramit.Guardat.GetName());
            Assert.Equal("Pendent d'aprovació", EstatTramit.PendentAprovacio.GetName());
            // The display name can differ from the member's meaning: Cancelat is shown as
            // "Denegat".
            Assert.Equal("Denegat", EstatTramit.Cancelat.GetName());
            Assert.Equal("Visita al metge", TipusJustificant.VisitaMetge.GetName());
            Assert.Equal("Furt o robatori", MotiuSolicitud.FurtORobatori.GetName());
            Assert.Equal("Certificat", TipusSolicitud.Certificat.GetName());
        }

        [Theory]
        [InlineData("àéèíïóòúüç ÀÉÍÓÚÇ", "aeeiioouuc AEIOUC")]
        public void SearchTextLosesItsAccents(string input, string expected)
        {
            Assert.Equal(expected, input.RemoveAccents());
        }
    }
}
