/*
 * Holds one employee's day with its number of hours and optional start and end times.
 */
using System;

namespace SolvoRo.WCF.Serwis
{
    public sealed class DzienDormaKaba
    {
        public DateTime Dzien { get; set; }

        public TimeSpan Godzin { get; set; }

        public TimeSpan? GodzinaOd { get; set; }

        public TimeSpan? GodzinaDo { get; set; }

        public int Nrewid { get; set; } = 0;

        /// <summary>
        /// A null time counts as zero, so Od equals Dzien. A GodzinaOd of 8:00 gives Dzien plus
        /// eight hours.
        /// </summary>
        public DateTime Od { get => Dzien.Add(GodzinaOd ?? new TimeSpan(0)); }

        public DateTime Do { get => Dzien.Add(GodzinaDo ?? new TimeSpan(0)); }
    }
}
