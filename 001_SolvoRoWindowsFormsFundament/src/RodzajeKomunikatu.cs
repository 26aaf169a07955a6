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


        /// <summary>
        /// Wyraża pozytywny stan pustej kolekcji komunikatów (brak zastrzeżeń).
        /// </summary>
        [EnumMember]
        Prawda = 5,


        /// <summary>
        /// Wyraża potwierdzenie wykonania operacji.
        /// </summary>
        [EnumMember]
        Potwierdzenie = 6,


        /// <summary>
        /// Wyraża ostrzeżenie o pominięciu danych, które nie przerywa operacji.
        /// </summary>
        [EnumMember]
        Ostrzezenie = 7,


        /// <summary>
        /// Wyraża istotny problem, który blokuje zapis danych.
        /// </summary>
        [EnumMember]
        Wazne = -5,


        /// <summary>
        /// Wyraża błąd danych przetwarzanej pozycji.
        /// </summary>
        [EnumMember]
        Błąd = -6,


        /// <summary>
        /// Wyraża błędy sprawdzenia poprawności obiektu.
        /// </summary>
        [EnumMember]
        Bledy = -7,


        /// <summary>
        /// Wyraża brak uprawnień do wykonania operacji.
        /// </summary>
        [EnumMember]
        BladDostepu = -8,


        /// <summary>
        /// Wyraża przerwanie operacji przed jej ukończeniem.
        /// </summary>
        [EnumMember]
        Przerwanie = -9,


    }
}
