/*
 * One row of the phone-directory list. DirectoriDetailViewModel copies its fields when a row is
 * opened. The setters normalize their input: null becomes an empty string, the name and department
 * also get a lowercase copy passed through TextUtility.RemoveAccents, and phone numbers have all
 * whitespace removed.
 */
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models;
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.ViewModels
{
    public class DirectoriItemViewModel
    {
        public string Code { get; set; }
        public string Usuari { get; set; }

        /// <summary>
        /// The setter is the only place that refreshes CognomsINomNormalized. Setting null stores
        /// "" in both properties, so ToLower never sees null.
        /// </summary>
        public string CognomsINom
        {
            get
            {
                return CognomsINom_;
            }
            set
            {
                CognomsINom_ = string.IsNullOrEmpty(value) ? string.Empty : value;
                CognomsINomNormalized_ = TextUtility.RemoveAccents(CognomsINom_.ToLower());
            }
        }
        string CognomsINom_ { get; set; }

        /// <summary>
        /// Read-only. It changes only through the CognomsINom setter.
        /// </summary>
        public string CognomsINomNormalized
        {
            get
            {
                return CognomsINomNormalized_;
            }
        }
        string CognomsINomNormalized_ { get; set; }

        public Color Color { get; set; }
        public UriImageSource Picture
        {
            get
            {
                UriImageSource uri = new UriImageSource();
                uri.CachingEnabled = true;
                uri.CacheValidity = new TimeSpan(24, 0, 0);
                // Unlike the detail screen, this URL carries only the email parameter and no size.
                uri.Uri = new Uri(string.Format("{0}?email={1}", Constants.UrlPicture, Mail));
                return uri;
            }
        }
        public bool HasPicture { get; set; }
        public bool NotHasPicture => !HasPicture;
        public string Mail { get; set; }
        /// <summary>
        /// These backing properties are public, so writing them directly skips the normalization
        /// done in the Departament setter.
        /// </summary>
        public string Departament_ { get; set; }
        public string DepartamentNormalized_ { get; set; }

        /// <summary>
        /// A blank value reads back as "Departament no disponible", but DepartamentNormalized is
        /// built from the stored value. A search on the normalized text therefore never matches the
        /// placeholder, while the detail screen copies the placeholder text.
        /// </summary>
        public string Departament
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Departament_))
                {
                    return Departament_;
                }
                else
                {
                    return "Departament no disponible";
                }

            }
            set
            {
                
                Departament_ = string.IsNullOrEmpty(value) ? string.Empty : value;
                DepartamentNormalized_ = TextUtility.RemoveAccents(Departament_.ToLower());
            }
        }

        public string DepartamentNormalized
        {
            get
            {
                return DepartamentNormalized_;
            }
        }

        public string Telefon
        {
            get
            {
                return Telefon_;
            }
            set
            {
                // Removes every run of whitespace, including tabs, so "93 123 45 67" becomes
                // "931234567". Null or empty input becomes "".
                Telefon_ = string.IsNullOrEmpty(value) ? string.Empty : Regex.Replace(value, @"\s+", "");
            }
        }
        string Telefon_ { get; set; }

        public string TelefonExtensio
        {
            get
            {
                return TelefonExtensio_;
            }
            set
            {
                TelefonExtensio_ = string.IsNullOrEmpty(value) ? string.Empty : Regex.Replace(value, @"\s+", "");
            }
        }
        public string TelefonExtensio_ { get; set; }
    }
}
