/*
 * Holds a TipusTramit together with its description and, optionally, a subtype string and an
 * IdTramit. The setters are private, so all values are fixed at construction. The two-argument
 * constructor leaves Subtipusconciliacio and IdTramit null.
 */
using ZALLAFEN.Intranet.App.Models.Tramits;
using System;

namespace ZALLAFEN.Intranet.App.BL
{
    public class TipusTramitWithDescription
    {
        public TipusTramit TipusTramit { get; private set; }
        public string Description { get; private set; }
        public string Subtipusconciliacio { get; private set; }
        public Guid? IdTramit { get; private set; }

        public TipusTramitWithDescription(TipusTramit tipus, string descripcio)
        {
            TipusTramit = tipus;
            Description = descripcio;
        }

        public TipusTramitWithDescription(TipusTramit tipus, string descripcio, string Subtipusconciliacio, Guid? idTamit)
        {
            TipusTramit = tipus;
            Description = descripcio;
            this.Subtipusconciliacio = Subtipusconciliacio;
            this.IdTramit = idTamit;
        }
    }
}
