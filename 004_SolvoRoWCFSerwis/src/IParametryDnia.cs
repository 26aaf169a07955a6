/*
 * Declares read-write properties describing one date's record for a person with a number and name
 * fields: flags, a decimal, optional start and end times, a total duration, a count and text
 * fields.
 */
namespace SolvoRo.WCF.Serwis
{
    public interface IParametryDnia
    {
        string CharakterPracy { get; set; }

        bool CzyPracaNaProjektach { get; set; }

        bool CzyNieobecnosc { get; set; }

        bool CzySwieto { get; set; }

        bool CzyUmowa { get; set; }

        bool CzyZaakceptowany { get; set; }

        bool CzyZaktualizowanoParametryDnia { get; set; }

        System.DateTime Dzien { get; set; }

        decimal Etat { get; set; }

        /// <summary>
        /// This and the next time are nullable, unlike the total duration, so a record may have no
        /// start or end while the total still holds a value.
        /// </summary>
        System.Nullable<System.TimeSpan> GodzinaOdGrafiku { get; set; }

        System.Nullable<System.TimeSpan> GodzinaDoGrafiku { get; set; }

        System.TimeSpan GodzinGrafiku { get; set; }

        int IloscZarejestrowanychCzynnosci { get; set; }

        string Imie { get; set; }

        string Kalendarz { get; set; }

        string Nazwisko { get; set; }

        string NieobecnoscKod { get; set; }

        string NieobecnoscOpis { get; set; }

        int NumerEwidencyjny { get; set; }

        string OpisDnia { get; set; }
    }
}
