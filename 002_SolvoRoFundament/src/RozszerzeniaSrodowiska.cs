using System;

namespace SolvoRo.Fundament
{
    public static class RozszerzeniaSrodowiska
    {
        #region Data
        /// <summary>
        /// Zwraca pierwszy dzień miesiąca dla daty.
        /// </summary>
        /// <param name="pData">Data bazowa.</param>
        /// <returns>Pierwszy dzień miesiąca.</returns>
        public static DateTime PierwszyDzienMiesiaca(this DateTime pData)
        {
            // The time of day is dropped, so the result is midnight. Kind becomes Unspecified.
            return new DateTime(pData.Year, pData.Month, 1);
        }

        /// <summary>
        /// Zwraca ostatni dzień miesiąca dla daty.
        /// </summary>
        /// <param name="pData">Data bazowa.</param>
        /// <returns>Ostatni dzień miesiąca.</returns>
        public static DateTime OstatniDzienMiesiaca(this DateTime pData)
        {
            // DaysInMonth accounts for leap years, e.g. February 2024 gives the 29th. The result
            // is at midnight, so times later on the last day compare as greater than it.
            return new DateTime(pData.Year, pData.Month, DateTime.DaysInMonth(pData.Year, pData.Month));
        }
        #endregion
    }
}
