using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class Nomina
    {
        public String Titol { get; set; }

        public Int32 Any { get; set; }

        /// <summary>
        /// Nullable because some payslips, such as the IRPF base ones, are not tied to a month.
        /// </summary>
        public Int32? Mes { get; set; }

        /// <summary>
        /// Diu quan es una nomina tipus IRPF base
        /// </summary>
        public Boolean IsIrpf { get; set; }

    }
}
