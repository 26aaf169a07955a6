namespace SolvoRo.Fundament
{
    /// <summary>
    /// Określa ogólne traktowanie znaków
    /// </summary>
    public enum TraktowaniaZnakow
    {
        ///Wszystkie znaki zapisywane z dużej litery
        DuzeLitery = 1,
        ///Wszystkie znaki zapisanie z małej litery
        MaleLitery = -1,
        /// <summary>
        /// Wszystkie znaki zapisanie normalnie - czyli taki sposób w jaki są wpisane
        /// </summary>
        Normalne = 0,
        /// <summary>
        /// Znaki zapisane normalnie, dopełnione spacjami lub przycięte do zadanej długości
        /// </summary>
        ZapietyDoDługości = 2
    }
}
