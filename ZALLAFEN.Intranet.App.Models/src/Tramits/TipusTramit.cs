/*
 * Request types, numbered from 1. GetDescripcioTramit spells out PeticioUlleres and RebujNomina
 * and gives each other member its own name.
 */
namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public enum TipusTramit
    {
        Varis = 1,
        PeticioUlleres = 2,
        AfiliacioSindical = 3,
        PassiEmpleatOFamiliar = 4,
        PermisPerVisitaMedica = 5,
        TrasllatDomicili = 6,
        PlaçaVacant = 7,
        ReduccioJornada = 8,
        PermisMaternitat = 9,
        PermisMatrimonial = 10,
        RevisioEscalafo = 11,
        ReclamacioNomina = 12,
        Certificat = 13,
        Adhesio = 14,
        AvancamentNomina = 15,
        Forfaits = 16,
        RebujNomina = 17,
        /// <summary>
        /// No member has 18, so a value of 18 cast to this type reads as "18".
        /// </summary>
        AjudaEstudis = 19,
        RetornAjustosJornada = 20,
        EnviamentJustificants = 21,
        Conciliacio = 22
    }
}
