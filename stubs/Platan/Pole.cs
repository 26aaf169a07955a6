// Stand-in for the outside library whose namespaces start with Platan, written from its callers in
// this project (004 ParametryDniRozszerzenia.cs, Integracja/PrzetwarzanieKartAllalix.cs).
// Conversions of Komax column values that the readers of this stand-in share.
using System;
using System.Globalization;

namespace Platan
{
    internal static class Pole
    {
        public static string Tekst(object pWartosc) => pWartosc == null || pWartosc is DBNull ? string.Empty : pWartosc.ToString().Trim();

        public static int Calkowita(object pWartosc) => pWartosc == null || pWartosc is DBNull ? 0 : Convert.ToInt32(pWartosc);

        public static decimal Dziesietna(object pWartosc) => pWartosc == null || pWartosc is DBNull ? 0M : Convert.ToDecimal(pWartosc);

        /// <summary>A date held as datetime or as 'yyyyMMdd' text; '' or NULL (an open end) gives null.</summary>
        public static DateTime? Data(object pWartosc)
        {
            if (pWartosc is DateTime data)
                return data.Date;

            string tekst = Tekst(pWartosc);

            return tekst.Length == 0 ? (DateTime?)null : DateTime.ParseExact(tekst, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>Untrimmed text, so that the day blocks keep their places.</summary>
        public static string Bloki(object pWartosc) => pWartosc as string ?? string.Empty;

        /// <summary>Day pNumerDnia (1-based) of a text of 4-character 'hhmm' blocks; a blank block or "-1" gives null.</summary>
        public static TimeSpan? Godzina(string pBloki, int pNumerDnia)
        {
            if (pBloki.Length < pNumerDnia * 4)
                return null;

            string blok = pBloki.Substring((pNumerDnia - 1) * 4, 4).Trim();

            if (blok.Length != 4 || !int.TryParse(blok.Substring(0, 2), out int godziny) || !int.TryParse(blok.Substring(2, 2), out int minuty))
                return null;

            return new TimeSpan(godziny, minuty, 0);
        }
    }
}
