/*
 * One person's profile as a flat set of text fields, grouped by the prefix of each name
 * (Personals, Contacte, Domicili, Correspondencia, Bancaries), plus Familiars as a Familiar array.
 * Every value is a string, dates included, so nothing here checks or parses their format.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public class MyInfo
    {
        public string PersonalsNom { get; set; }

        public string PersonalsPrimerCognom { get; set; }

        public string PersonalsSegonCognom { get; set; }

        public string PersonalsNacionalitat { get; set; }

        public string PersonalsProvincia { get; set; }

        public string PersonalsDNI { get; set; }

        public string PersonalsDataNaixement { get; set; }

        public string PersonalsLlocNaixement { get; set; }

        public string PersonalsEstatCivil { get; set; }

        public string ContacteCorreuElectronic { get; set; }

        public Familiar[] Familiars { get; set; }

        public string DomiciliDomicili { get; set; }

        public string CorrespondenciaDomiciliCorrespondencia { get; set; }

        public string BancariesClasseDades { get; set; }

        public string BancariesViaPagament { get; set; }

        public string BancariesNomBanc { get; set; }

        public string BancariesIBAN { get; set; }
    }
}
