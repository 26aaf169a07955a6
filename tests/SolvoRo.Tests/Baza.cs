using System;
using System.Data.SqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoRo.Tests
{
    /// <summary>
    /// Connection strings of the SQL Server stand-in that tests/run.sh starts (port in SOLVORO_SQL_PORT),
    /// and a helper that runs seeding statements with parameters.
    /// </summary>
    public static class Baza
    {
        static string Port => Environment.GetEnvironmentVariable("SOLVORO_SQL_PORT") ?? "14330";

        public static string Polaczenie(string pKatalog) =>
            $"Data Source=127.0.0.1,{Port};Initial Catalog={pKatalog};User ID=solvo;Password=solvo;";

        public static string Komax => Polaczenie("Komax");
        public static string Globe => Polaczenie("Globe");
        public static string Raporty => Polaczenie("Raporty");

        /// <summary>Runs one statement; parameters are given as name, value pairs.</summary>
        public static int Wykonaj(string pPolaczenie, string pSql, params object[] pNazwyIWartosci) =>
            Polecenie(pPolaczenie, pSql, pNazwyIWartosci, p => p.ExecuteNonQuery());

        public static object Skalar(string pPolaczenie, string pSql, params object[] pNazwyIWartosci) =>
            Polecenie(pPolaczenie, pSql, pNazwyIWartosci, p => p.ExecuteScalar());

        static T Polecenie<T>(string pPolaczenie, string pSql, object[] pNazwyIWartosci, Func<SqlCommand, T> pWykonaj)
        {
            using (var polaczenie = new SqlConnection(pPolaczenie))
            using (var polecenie = new SqlCommand(pSql, polaczenie))
            {
                // Arguments are read two at a time, name then value: ("N", 850, "G", gid) gives @N
                // = 850 and @G = gid. A null value becomes DBNull.Value so it is sent as SQL NULL,
                // and an odd count fails on the missing value.
                for (int i = 0; i < pNazwyIWartosci.Length; i += 2)
                    polecenie.Parameters.AddWithValue((string)pNazwyIWartosci[i], pNazwyIWartosci[i + 1] ?? DBNull.Value);
                // Parameters are added before opening; both objects are disposed when pWykonaj
                // returns.
                polaczenie.Open();
                return pWykonaj(polecenie);
            }
        }
    }
}
