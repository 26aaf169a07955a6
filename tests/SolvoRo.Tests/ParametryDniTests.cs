/*
 * Calls UzupelnijParametryDniAsync on a list with one ParametryDnia per requested day and checks
 * the fields it fills. Each test clears its own employee number and calendar with Wyczysc, then
 * seeds rows for a contract, a person, day hours, an absence and sometimes a holiday.
 * UzupelnijAsync passes an opened connection to Baza.Komax into the call. The fixed days match the
 * OKRES '203103' that DodajDni writes.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using SolvoRo.WCF.Serwis;
using Xunit;

namespace SolvoRo.Tests
{
    /// <summary>
    /// ParametryDniRozszerzenia.UzupelnijParametryDniAsync on the SQL stand-in: contracts (K_K1),
    /// persons (K_OSOBY), schedules and calendars (K_DNI), absences (K_NIEOBEC, K_BKODY 51) and
    /// holidays (K_SWIETA), read through the Platan stand-in. Days lie in March 2031.
    /// </summary>
    public class ParametryDniTests
    {
        private static readonly DateTime Dzien11 = new DateTime(2031, 3, 11);
        private static readonly DateTime Dzien12 = new DateTime(2031, 3, 12);

        /// <summary>Text of 'hhmm' blocks with pBlok on day pDzien of the month.</summary>
        private static string Bloki(int pDzien, string pBlok) => new string(' ', (pDzien - 1) * 4) + pBlok;

        private static void Wyczysc(int pNrewid, string pKalendarz)
        {
            foreach (var tabela in new[] { "K_K1", "K_OSOBY", "K_NIEOBEC", "K_HARMONOGRAMY" })
                Baza.Wykonaj(Baza.Komax, $"DELETE FROM {tabela} WHERE NREWID = @N", "@N", pNrewid);
            // K_DNI holds the employee's own rows and also calendar rows under NREWID 0 whose
            // NUMER is the calendar name; both are removed.
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_DNI WHERE NREWID = @N OR (NREWID = 0 AND NUMER = @K)", "@N", pNrewid, "@K", pKalendarz);
        }

        private static void DodajUmowe(int pNrewid, string pOd, decimal pEtat, string pKalendarz)
        {
            // pOd goes to DU as yyyyMMdd; in the third test a day before it counts as being
            // without a contract. DR and ZN are written as fixed values.
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_K1 (NREWID, DU, DR, ZN, ETAT, KALENDARZ) VALUES (@N, @DU, '', 'U', @E, @K)",
                "@N", pNrewid, "@DU", pOd, "@E", pEtat, "@K", pKalendarz);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_OSOBY (NREWID, GID, IMIE, NAZWISKO) VALUES (@N, @G, 'Jan', 'Testowy')",
                "@N", pNrewid, "@G", Guid.NewGuid());
        }

        private static void DodajDni(int pNrewid, string pNumer, int pDzien, string pGodziny, string pOd, string pDo)
        {
            // Each field is one 4-character block per day of the month, so Bloki(12, "0400") is 44
            // spaces followed by "0400".
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_DNI (NREWID, NUMER, OKRES, GODZINY, GODZINYOD, GODZINYDO) VALUES (@N, @NUMER, '203103', @G, @OD, @DO)",
                "@N", pNrewid, "@NUMER", pNumer, "@G", Bloki(pDzien, pGodziny), "@OD", Bloki(pDzien, pOd), "@DO", Bloki(pDzien, pDo));
        }

        private static void DodajNieobecnosc(int pNrewid, string pKod, string pOpis, DateTime pDzien)
        {
            // The code under KODNUM 51 is replaced each time, so its description is exactly the
            // one given.
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_BKODY WHERE KODNUM = 51 AND KODSYMB = @K", "@K", pKod);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (51, @K, @T)", "@K", pKod, "@T", pOpis);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_NIEOBEC (NREWID, DATAOD, DATADO, KODNIE) VALUES (@N, @D, @D, @K)",
                "@N", pNrewid, "@D", pDzien.ToString("yyyyMMdd"), "@K", pKod);
        }

        private static async Task<ParametryDni> UzupelnijAsync(int pNrewid, params DateTime[] pDni)
        {
            // Only the number and the day are set; everything else comes from the call.
            var lista = new ParametryDni();
            foreach (var dzien in pDni)
                lista.Add(new ParametryDnia { NumerEwidencyjny = pNrewid, Dzien = dzien });

            using (var polaczenie = new SqlConnection(Baza.Komax))
            {
                // The connection is opened before the call, which only receives it.
                await polaczenie.OpenAsync();
                await lista.UzupelnijParametryDniAsync(polaczenie);
            }

            return lista;
        }

        [Fact]
        public async Task FillsContractScheduleAbsenceAndHoliday()
        {
            const int nrewid = 905001;
            Wyczysc(nrewid, "PDT1");
            DodajUmowe(nrewid, "20310301", 0.5m, "PDT1");
            // NUMER "*" marks the employee's own day row, which needs no calendar match.
            DodajDni(nrewid, "*", 12, "0400", "0800", "1200");
            DodajNieobecnosc(nrewid, "Z9", "Nieobecnosc testowa", Dzien12);
            // K_SWIETA is not cleared by Wyczysc, so the holiday for the day is replaced here.
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_SWIETA WHERE DATA = @D", "@D", Dzien12);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_SWIETA (DATA, OPIS) VALUES (@D, 'Swieto testowe')", "@D", Dzien12);

            var dzien = (await UzupelnijAsync(nrewid, Dzien12))[0];

            Assert.True(dzien.CzyUmowa);
            Assert.Equal(0.5m, dzien.Etat);
            Assert.Equal("PDT1", dzien.Kalendarz);
            Assert.Equal("Testowy", dzien.Nazwisko);
            // "0400" becomes 4 hours, and "0800" and "1200" become 08:00 and 12:00.
            Assert.Equal(TimeSpan.FromHours(4), dzien.GodzinGrafiku);
            Assert.Equal(TimeSpan.FromHours(8), dzien.GodzinaOdGrafiku);
            Assert.Equal(TimeSpan.FromHours(12), dzien.GodzinaDoGrafiku);
            Assert.Equal("Z9", dzien.NieobecnoscKod);
            Assert.Equal("Nieobecnosc testowa", dzien.NieobecnoscOpis);
            Assert.True(dzien.CzyNieobecnosc);
            // The day is both an absence and a holiday; neither flag hides the other.
            Assert.True(dzien.CzySwieto);
        }

        [Fact]
        public async Task WithoutOwnScheduleTheContractsCalendarCountsAndCode569IsNoAbsence()
        {
            const int nrewid = 905002;
            Wyczysc(nrewid, "PDT2");
            DodajUmowe(nrewid, "20310301", 1m, "PDT2");
            // The employee has no own row, so the hours come from the calendar PDT2 row stored
            // under NREWID 0.
            DodajDni(0, "PDT2", 11, "0800", "0700", "1500");
            DodajNieobecnosc(nrewid, "569", "Kod 569", Dzien11);

            var dzien = (await UzupelnijAsync(nrewid, Dzien11))[0];

            Assert.Equal(TimeSpan.FromHours(8), dzien.GodzinGrafiku);
            Assert.Equal(TimeSpan.FromHours(7), dzien.GodzinaOdGrafiku);
            Assert.Equal(TimeSpan.FromHours(15), dzien.GodzinaDoGrafiku);
            Assert.Equal("569", dzien.NieobecnoscKod);
            Assert.Equal("Kod 569", dzien.NieobecnoscOpis);
            // Code 569 fills the code and description but does not set CzyNieobecnosc.
            Assert.False(dzien.CzyNieobecnosc);
            Assert.False(dzien.CzySwieto);
        }

        [Fact]
        public async Task DayWithoutContractKeepsResetValuesDespiteAbsence()
        {
            const int nrewid = 905003;
            Wyczysc(nrewid, "PDT3");
            // The contract starts on the 12th, one day after the day asked for.
            DodajUmowe(nrewid, "20310312", 1m, "PDT3");
            DodajDni(nrewid, "*", 11, "0800", "0700", "1500");
            DodajNieobecnosc(nrewid, "Z8", "Inna nieobecnosc", Dzien11);

            var dzien = (await UzupelnijAsync(nrewid, Dzien11))[0];

            Assert.False(dzien.CzyUmowa);
            // Without a contract the contract, schedule and absence fields keep their reset
            // values, even though a schedule row and an absence exist.
            Assert.Equal(0m, dzien.Etat);
            Assert.Equal(string.Empty, dzien.Kalendarz);
            Assert.Equal(TimeSpan.Zero, dzien.GodzinGrafiku);
            Assert.Null(dzien.GodzinaOdGrafiku);
            Assert.Equal(string.Empty, dzien.NieobecnoscKod);
            Assert.False(dzien.CzyNieobecnosc);
            // Person data is still filled on a day without a contract.
            Assert.Equal("Jan", dzien.Imie);
        }
    }
}
