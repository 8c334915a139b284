/*
 * Same settable shape as HistoricItemViewModel, and its entries also use HistoricHoraViewModel;
 * nothing here computes or validates values.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Marcades
{
    public class MarcadesItemViewModel
    {
        public Color Color { get; set; }

        public string Dia { get; set; }

        public DateTime Data { get; set; }

        /// <summary>
        /// Stays null until a caller assigns a sequence.
        /// </summary>
        public IEnumerable<HistoricHoraViewModel> Hores { get; set; }

        public int Width { get; set; }

        public Thickness Padding { get; set; }
    }
}
