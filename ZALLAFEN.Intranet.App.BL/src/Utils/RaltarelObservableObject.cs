/*
 * MvvmLight observable base that adds a bindable IsBusy flag and a helper turning null, empty or
 * whitespace-only strings into String.Empty.
 */
using GalaSoft.MvvmLight;
using System;

namespace ZALLAFEN.Intranet.App.BL.Utils
{
    public class RaltarelObservableObject : ObservableObject
    {
        public bool IsBusy_;

        public bool IsBusy
        {
            set
            {
                // Set notifies only on change, and the literal must match the property name.
                Set(ref IsBusy_, value, "IsBusy");
            }
            get
            {
                return IsBusy_;
            }
        }

        protected string EmptyStringIfNull(string @string)
        {
            if (String.IsNullOrWhiteSpace(@string)) return String.Empty;
            else return @string;
        }
    }
}
