using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace SolvoRo.Fundament
{
    public static partial class RozszerzeniaCSharp
    {
        #region StringGodzin
        /// <summary>
        /// Wyciąga string godzin z jakiegoś nadanego czasu
        /// </summary>
        /// <param name="pGodziny">Przekazany TimeSpan godzin do transformacji na string</param>
        /// <returns>Zwraca string z godzinami</returns>
        public static string DajStringGodzin(this TimeSpan pGodziny)
        {
            // Days are folded into the hour count, so the hours can exceed 24. For example, 1 day
            // 2 h 5 min gives "26:05". Minutes are always padded to two digits. A negative span
            // yields a minus sign on both parts, e.g. "-26:-05".
            return ((pGodziny.Days * 24) + pGodziny.Hours).ToString() + ":" + pGodziny.Minutes.ToString().PadLeft(2, '0');
        }
        #endregion

        #region Operacje na kolekcji Guid

        /// <summary>
        /// Przekształca kolekcję Guid na string oddzielony średnikami
        /// </summary>
        /// <param name="pKolekcja">Kolekcja Guid do przekształcenia</param>
        /// <returns>String zawierający Guid oddzielone średnikami</returns>
        public static string JakoString(this Collection<Guid> pKolekcja)
        {
            // Semicolon is the default separator. JakoKolekcjaGuid splits on it, so the output
            // parses back into the same Guids.
            return pKolekcja.JakoString(';');
        }

        /// <summary>
        /// Przekształca kolekcję Guid na string oddzielony podanym separatorem
        /// </summary>
        /// <param name="pKolekcja">Kolekcja Guid do przekształcenia</param>
        /// <param name="pSeparator">Znak używany jako separator</param>
        /// <returns>String zawierający Guid oddzielone podanym separatorem</returns>
        public static string JakoString(this Collection<Guid> pKolekcja, char pSeparator)
        {
            // Null and empty input both give an empty string rather than throwing.
            if (pKolekcja == null || pKolekcja.Count == 0)
                return string.Empty;

            var szBuilder = new StringBuilder();
            foreach (var guid in pKolekcja)
            {
                // The builder is only empty before the first item, because every Guid string is
                // non-empty. So this check places separators only between items, never leading or
                // trailing.
                if (szBuilder.Length == 0)
                {
                    szBuilder.Append(guid.ToString());
                }
                else
                {
                    szBuilder.Append(pSeparator + guid.ToString());
                }
            }

            return szBuilder.ToString();
        }

        /// <summary>
        /// Przekształca kolekcję Guid na string do użycia w zapytaniach IN (dodaje apostrofy)
        /// </summary>
        /// <param name="pKolekcja">Kolekcja Guid do przekształcenia</param>
        /// <returns>String zawierający Guid oddzielone przecinkami z apostrofami</returns>
        public static string JakoStringIN(this Collection<Guid> pKolekcja)
        {
            // Comma-separated and quoted, so three items give 'a','b','c' for an SQL IN list.
            // Empty input yields an empty string, which leaves "IN ()" to the caller.
            return pKolekcja.JakoStringIN(',');
        }

        /// <summary>
        /// Przekształca kolekcję Guid na string do użycia w zapytaniach IN (dodaje apostrofy)
        /// </summary>
        /// <param name="pKolekcja">Kolekcja Guid do przekształcenia</param>
        /// <param name="pSeparator">Znak używany jako separator</param>
        /// <returns>String zawierający Guid oddzielone podanym separatorem z apostrofami</returns>
        public static string JakoStringIN(this Collection<Guid> pKolekcja, char pSeparator)
        {
            // Null or empty gives an empty string, not a quoted empty list.
            if (pKolekcja == null || pKolekcja.Count == 0)
                return string.Empty;

            var szBuilder = new StringBuilder();
            foreach (var guid in pKolekcja)
            {
                if (szBuilder.Length == 0)
                {
                    szBuilder.Append("'" + guid.ToString() + "'");
                }
                else
                {
                    szBuilder.Append(pSeparator + "'" + guid.ToString() + "'");
                }
            }

            return szBuilder.ToString();
        }
        #endregion

        #region Operacje na kolekcji Integer

        /// <summary>
        /// Przekształca kolekcję Integer na string oddzielony średnikami
        /// </summary>
        /// <param name="pKolekcja">Kolekcja Integer do przekształcenia</param>
        /// <returns>String zawierający Integer oddzielone średnikami</returns>
        public static string JakoString(this Collection<int> pKolekcja)
        {
            // Semicolon matches one of the separators JakoKolekcjaInt splits on, so the text
            // round-trips, negative numbers included.
            return pKolekcja.JakoString(';');
        }

        /// <summary>
        /// Przekształca kolekcję Integer na string oddzielony podanym separatorem
        /// </summary>
        /// <param name="pKolekcja">Kolekcja Integer do przekształcenia</param>
        /// <param name="pSeparator">Znak używany jako separator</param>
        /// <returns>String zawierający Integer oddzielone podanym separatorem</returns>
        public static string JakoString(this Collection<int> pKolekcja, char pSeparator)
        {
            if (pKolekcja == null || pKolekcja.Count == 0)
                return string.Empty;

            var szBuilder = new StringBuilder();
            foreach (var intValue in pKolekcja)
            {
                // An int always prints at least one character, so an empty builder means only the
                // first item has been written.
                if (szBuilder.Length == 0)
                {
                    szBuilder.Append(intValue.ToString());
                }
                else
                {
                    szBuilder.Append(pSeparator + intValue.ToString());
                }
            }

            return szBuilder.ToString();
        }
        #endregion

        #region Operacje na kolekcji Stringów

        /// <summary>
        /// Przekształca string na kolekcję Guid
        /// </summary>
        /// <param name="pString">String zawierający Guid oddzielone znakami</param>
        /// <returns>Kolekcja Guid</returns>
        public static Collection<Guid> JakoKolekcjaGuid(this string pString)
        {
            // Null, empty and whitespace-only input give a new empty collection, never null.
            if (string.IsNullOrWhiteSpace(pString))
                return new Collection<Guid>();

            var kolekcja = new Collection<Guid>();

            // Rozdziel string po popularnych separatorach
            var tablicaGuid = pString.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var szGuid in tablicaGuid)
            {
                Guid guid;
                // Tokens that fail to parse are skipped silently, so the result can be shorter
                // than the token count. Duplicates are kept.
                if (Guid.TryParse(szGuid.Trim(), out guid))
                {
                    kolekcja.Add(guid);
                }
            }

            return kolekcja;
        }

        /// <summary>
        /// Przekształca string na kolekcję Integer
        /// </summary>
        /// <param name="pString">String zawierający Integer oddzielone znakami</param>
        /// <returns>Kolekcja Integer</returns>
        public static Collection<int> JakoKolekcjaInt(this string pString)
        {
            if (string.IsNullOrWhiteSpace(pString))
                return new Collection<int>();

            var kolekcja = new Collection<int>();

            // Rozdziel string po popularnych separatorach
            var tablicaInt = pString.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var szInt in tablicaInt)
            {
                int intValue;
                // Unparsable tokens and values outside the int range are skipped without error.
                if (int.TryParse(szInt.Trim(), out intValue))
                {
                    kolekcja.Add(intValue);
                }
            }

            return kolekcja;
        }

        /// <summary>
        /// Przekształca string na kolekcję string z domyślnymi ustawieniami
        /// </summary>
        /// <param name="pString">String do przetworzenia</param>
        /// <returns>Kolekcja string</returns>
        public static Collection<string> JakoKolekcjaString(this string pString)
        {
            return pString.JakoKolekcjaString(TraktowaniaZnakow.Normalne);
        }

        /// <summary>
        /// Przekształca string na kolekcję string z określonym formatowaniem
        /// </summary>
        /// <param name="pString">String do przetworzenia</param>
        /// <param name="pTraktowanieZnakow">Sposób formatowania znaków</param>
        /// <returns>Kolekcja string</returns>
        public static Collection<string> JakoKolekcjaString(this string pString, TraktowaniaZnakow pTraktowanieZnakow)
        {
            if (string.IsNullOrWhiteSpace(pString))
                return new Collection<string>();

            var kolekcja = new Collection<string>();

            // Rozdziel string po popularnych separatorach
            var tablicaString = pString.Split(new char[] { ';', ',', '-' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in tablicaString)
            {
                kolekcja.Add(item.Normalny(pTraktowanieZnakow));
            }

            return kolekcja;
        }

        /// <summary>
        /// Normalizuje string z domyślnymi ustawieniami
        /// </summary>
        /// <param name="pString">String do znormalizowania</param>
        /// <returns>Znormalizowany string</returns>
        public static string Normalny(this string pString)
        {
            return pString.Normalny(TraktowaniaZnakow.Normalne, null);
        }

        /// <summary>
        /// Normalizuje string z określoną maksymalną długością
        /// </summary>
        /// <param name="pString">String do znormalizowania</param>
        /// <param name="pMaksymalnaDlugosc">Maksymalna długość stringa</param>
        /// <returns>Znormalizowany string</returns>
        public static string Normalny(this string pString, int? pMaksymalnaDlugosc)
        {
            return pString.Normalny(TraktowaniaZnakow.Normalne, pMaksymalnaDlugosc);
        }

        /// <summary>
        /// Normalizuje string z określonym sposobem traktowania znaków
        /// </summary>
        /// <param name="pString">String do znormalizowania</param>
        /// <param name="pTraktowanieZnakow">Sposób formatowania znaków</param>
        /// <returns>Znormalizowany string</returns>
        public static string Normalny(this string pString, TraktowaniaZnakow pTraktowanieZnakow)
        {
            return pString.Normalny(pTraktowanieZnakow, null);
        }

        /// <summary>
        /// Normalizuje string z określonym sposobem traktowania znaków i maksymalną długością
        /// </summary>
        /// <param name="pString">String do znormalizowania</param>
        /// <param name="pTraktowanieZnakow">Sposób formatowania znaków</param>
        /// <param name="pMaksymalnaDlugosc">Maksymalna długość stringa</param>
        /// <returns>Znormalizowany string</returns>
        public static string Normalny(this string pString, TraktowaniaZnakow pTraktowanieZnakow, int? pMaksymalnaDlugosc)
        {
            // Null or whitespace gives string.Empty, never null, so callers can skip null checks.
            if (string.IsNullOrWhiteSpace(pString))
                return string.Empty;

            // Przytnij białe znaki z początku i końca
            pString = pString.Trim();

            // Sprawdź maksymalną długość
            if (pMaksymalnaDlugosc.HasValue && pString.Length > pMaksymalnaDlugosc.Value)
            {
                // A negative maximum length makes Substring throw ArgumentOutOfRangeException. A
                // value of 0 returns an empty string.
                pString = pString.Substring(0, pMaksymalnaDlugosc.Value);
            }

            // Zastosuj formatowanie znaków
            switch (pTraktowanieZnakow)
            {
                case TraktowaniaZnakow.MaleLitery:
                    // ToLower and ToUpper use the current culture, so the result can depend on the
                    // thread's culture setting.
                    pString = pString.ToLower();
                    break;
                case TraktowaniaZnakow.DuzeLitery:
                    pString = pString.ToUpper();
                    break;
                case TraktowaniaZnakow.ZapietyDoDługości:
                    if (pMaksymalnaDlugosc.HasValue)
                        pString = pString.PadRight(pMaksymalnaDlugosc.Value);
                    break;
                case TraktowaniaZnakow.Normalne:
                // Any undefined enum value falls through here and leaves the case unchanged.
                default:
                    // Zostaw bez zmian
                    break;
            }

            return pString;
        }
        #endregion

        #region Operacje na kolekcji Int (cd.)

        /// <summary>
        /// Tworzy kopię kolekcji Int
        /// </summary>
        /// <param name="pKolekcja">Kolekcja do skopiowania</param>
        /// <returns>Nowa kolekcja będąca kopią oryginalnej</returns>
        public static Collection<int> Klonuj(this Collection<int> pKolekcja)
        {
            // Always returns a new instance, so changes to the copy do not touch the source. Null
            // input gives an empty collection.
            var kolekcja = new Collection<int>();

            // Skopiuj zawartość kolekcji
            if (pKolekcja != null)
            {
                foreach (var item in pKolekcja)
                    kolekcja.Add(item);
            }

            return kolekcja;
        }
        #endregion

        #region Data
        /// <summary>
        /// Zwraca datę bez sekund
        /// </summary>
        /// <param name="pDateTime">Oryginalna data</param>
        /// <returns>Data bez sekund</returns>
        public static DateTime DoMinuty(this DateTime pDateTime)
        {
            // The Kind is not passed to the constructor, so the result is always
            // DateTimeKind.Unspecified even for UTC or Local input. Sub-millisecond ticks are
            // dropped as well.
            return new DateTime(pDateTime.Year, pDateTime.Month, pDateTime.Day, pDateTime.Hour, pDateTime.Minute, 0, 0);
        }

        /// <summary>
        /// Zwraca datę z zerowymi milisekundami
        /// </summary>
        /// <param name="pDateTime">Oryginalna data</param>
        /// <returns>Data z 0 milisekundami</returns>
        public static DateTime DoSekundy(this DateTime pDateTime)
        {
            // Drops milliseconds and smaller ticks. Kind becomes Unspecified, the same as in
            // DoMinuty.
            return new DateTime(pDateTime.Year, pDateTime.Month, pDateTime.Day, pDateTime.Hour, pDateTime.Minute, pDateTime.Second, 0);
        }
        #endregion

        #region Zastap
        /// <summary>
        /// Zastępuje zawartość kolekcji kolekcją przekazaną jako parametr
        /// </summary>
        /// <param name="pKolekcjaDocelowa">Docelowa kolekcja</param>
        /// <param name="pKolekcjaZrodlowa">Źródłowa kolekcja</param>
        /// <returns>Zaktualizowana kolekcja</returns>
        public static Collection<int> Zastap(this Collection<int> pKolekcjaDocelowa, IEnumerable<int> pKolekcjaZrodlowa)
        {
            // With a null target a new collection is created. The caller's variable stays null, so
            // only the return value carries the result.
            if (pKolekcjaDocelowa == null)
                pKolekcjaDocelowa = new Collection<int>();

            // The target is cleared before copying. If the source enumerates the same collection,
            // the result is therefore empty.
            pKolekcjaDocelowa.Clear();

            if (pKolekcjaZrodlowa != null)
            {
                foreach (var item in pKolekcjaZrodlowa)
                    pKolekcjaDocelowa.Add(item);
            }

            return pKolekcjaDocelowa;
        }

        /// <summary>
        /// Zastępuje zawartość kolekcji pojedynczą wskazaną wartością
        /// </summary>
        /// <param name="pKolekcjaDocelowa">Docelowa kolekcja</param>
        /// <param name="pWartosc">Wartość do ustawienia</param>
        /// <returns>Zaktualizowana kolekcja</returns>
        public static Collection<int> Zastap(this Collection<int> pKolekcjaDocelowa, int pWartosc)
        {
            if (pKolekcjaDocelowa == null)
                pKolekcjaDocelowa = new Collection<int>();

            pKolekcjaDocelowa.Clear();
            // After this call the collection always holds exactly one element.
            pKolekcjaDocelowa.Add(pWartosc);

            return pKolekcjaDocelowa;
        }
        #endregion
    }
}
