/*
 * Plain settable data holders with no logic. Each item pairs a DateTime, a string, a Color, a
 * width and a Thickness with a sequence of entries, and each entry holds a string and a Color.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Marcades
{
    public class HistoricHoraViewModel
    {
        public string Hora
        {
            get;
            set;
        }

        public Color Color
        {
            get;
            set;
        }
    }

    public class HistoricItemViewModel
    {
        public Color Color { get; set; }

        public string Dia { get; set; }

        public DateTime Data { get; set; }

        /// <summary>
        /// No default is set, so this stays null until a caller assigns a sequence.
        /// </summary>
        public IEnumerable<HistoricHoraViewModel> Hores { get; set; }

        public int Width { get; set; }

        public Thickness Padding { get; set; }
    }
}
