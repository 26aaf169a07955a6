using System.Runtime.Serialization;


namespace SolvoRo.WindowsForms.Fundament
{
    /// <summary>
    /// Implementuje wyliczenie rodzajów komunikatów używanych w aplikacji.
    /// </summary>
    public enum RodzajeKomunikatu
    {


        /// <summary>
        /// Wyrażają błędy wykonania i wywołania operacji np. niezgodność operacji z ograniczeniami
        /// użytkownika lub błędy w przetwarzaniu danych wejściowych oraz problemy systemowe.
        /// </summary>
        [EnumMember]
        Blad = -4,


        /// <summary>
        /// Wyrażają błędy wprowadzenia danych z poziomu interfejsu użytkownika.
        /// </summary>
        [EnumMember]
        BladWalidacji = -3,


        /// <summary>
        /// Implementuje wartość domyślną wyliczenia.
        /// </summary>
        [EnumMember]
        Brak = 0,


        /// <summary>
        /// Wyrażają informację, która nie wymaga natychmiastowego działania ze strony użytkownika
        /// oraz traci na wartośći po pewnym czasie.
        /// </summary>
        [EnumMember]
        Informacja = 2,


        /// <summary>
        /// Wyraża pozytywny wynik wykonania operacji.
        /// </summary>
        [EnumMember]
        Ok = 4,


        /// <summary>
        /// Wyrażają niezbyt istotne problemy aplikacji które powinny być zgłaszane użytkownikowi,
        /// jednakże mogą ewentualnie zostać pominięte.
        /// </summary>
        [EnumMember]
        OstrzezenieMiekkie = 1,


        /// <summary>
        /// Wyrażają potencjalnie niebezpieczne sytuacje niewymagające ani nie zalecające
        /// interwencji użytkownika.
        /// </summary>
        [EnumMember]
        OstrzezenieTwarde = -1,


        /// <summary>
        /// Wyraża negatywny wynik wykonania operacji.
        /// </summary>
        [EnumMember]
        Porazka = -2,


        /// <summary>
        /// Wyraża pozytywny wynik lub informację o wykonaniu znaczącej operacji.
        /// </summary>
        [EnumMember]
        Sukces = 3,


    }
}
