/*
 * Keeps a login session as one row of the K_RCP2016_SESJE table, keyed by GID. Each database
 * method opens its own connection from the given connection string. SELECT first purges every row
 * whose validity window does not contain the current time and then reads the live row for a GID.
 * UPDATE falls back to INSERT when no row has that GID. Domyslna builds a new in-memory session;
 * Kultura is carried only in memory and never stored.
 */
using System;
using System.Data.SqlClient;

using SolvoRo.Fundament;

namespace SolvoRo.WCF.Serwis
{
    /// <summary>
    /// Being a struct, each assignment copies it, so setters called on a copy leave the caller's
    /// value unchanged.
    /// </summary>
    public struct Sesja : ICloneable
    {
        #region public

        /// <summary>
        /// MemberwiseClone copies every field; the Karta and Kultura strings are shared by
        /// reference.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        public Sesja Klonuj()
        {
            return (Sesja)Clone();
        }

        /// <summary>
        /// Deletes the row with this Gid; when none matches, nothing happens and no error is
        /// raised.
        /// </summary>
        public void DELETE(String pStringPolaczenia)
        {
            using (SqlConnection Polaczenie = new SqlConnection(pStringPolaczenia))
            {
                Polaczenie.Open();

                String Zapytanie = "DELETE FROM K_RCP2016_SESJE WHERE GID = @GID";

                using (SqlCommand Komenda = new SqlCommand(Zapytanie, Polaczenie))
                {
                    Komenda.Parameters.AddWithValue("GID", this.Gid);

                    Komenda.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Writes every stored column except Kultura, which has none. Returns true whenever
        /// ExecuteNonQuery does not throw.
        /// </summary>
        public Boolean INSERT(String pStringPolaczenia)
        {
            using (SqlConnection Polaczenie = new SqlConnection(pStringPolaczenia))
            {
                Polaczenie.Open();

                String Zapytanie = "INSERT INTO K_RCP2016_SESJE (DATA_NAWIAZANIA,DATA_WYGASNIECIA,GID,KARTA,NREWID) VALUES (@DATA_NAWIAZANIA,@DATA_WYGASNIECIA,@GID,@KARTA,@NREWID)";

                using (SqlCommand Komenda = new SqlCommand(Zapytanie, Polaczenie))
                {
                    Komenda.Parameters.AddWithValue("DATA_NAWIAZANIA", this.DataNawiazania);
                    Komenda.Parameters.AddWithValue("DATA_WYGASNIECIA", this.DataWygasniecia);
                    Komenda.Parameters.AddWithValue("GID", this.Gid);
                    Komenda.Parameters.AddWithValue("KARTA", this.Karta);
                    Komenda.Parameters.AddWithValue("NREWID", this.NumerEwidencyjny);

                    Komenda.ExecuteNonQuery();
                }

                return true;
            }
        }

        /// <summary>
        /// On a miss, returns false with pSesja holding a fresh default session with a new Gid,
        /// unrelated to pGid.
        /// </summary>
        public static Boolean SELECT(Guid pGid, String pStringPolaczenia, out Sesja pSesja)
        {
            pSesja = Sesja.Domyslna;
            // The purge runs on a separate connection before the lookup, so every SELECT also
            // deletes expired sessions of all users.
            DELETEMartwe(pStringPolaczenia);

            using (SqlConnection Polaczenie = new SqlConnection(pStringPolaczenia))
            {
                Polaczenie.Open();

                String Zapytanie = "SELECT DATA_NAWIAZANIA,DATA_WYGASNIECIA,GID,KARTA,NREWID FROM K_RCP2016_SESJE WHERE GID = @GID AND DATA_NAWIAZANIA <= @DATA AND DATA_WYGASNIECIA >= @DATA";

                using (SqlCommand Komenda = new SqlCommand(Zapytanie, Polaczenie))
                {
                    Komenda.Parameters.AddWithValue("GID", pGid);
                    // DateTime.Now is local time, so stored dates must be in the same local time
                    // for the window test to hold.
                    Komenda.Parameters.AddWithValue("DATA", DateTime.Now);

                    using (SqlDataReader Czytnik = Komenda.ExecuteReader())
                    {
                        // Only the first matching row is read; the loop returns on its first pass.
                        while (Czytnik.Read())
                        {
                            pSesja.DataNawiazania = Czytnik.GetDateTime(0);
                            pSesja.DataWygasniecia = Czytnik.GetDateTime(1);
                            pSesja.Gid = Czytnik.GetGuid(2);
                            pSesja.Karta = Czytnik.GetString(3);
                            // NREWID is read as a decimal and truncated toward zero, e.g. 1234.9
                            // becomes 1234; values outside the int range make Convert.ToInt32
                            // throw OverflowException.
                            pSesja.NumerEwidencyjny = Convert.ToInt32(Math.Truncate(Czytnik.GetDecimal(4)));

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Upsert: when the UPDATE affects zero rows, INSERT runs on a second connection while this
        /// one is still open. Returns true unless a call throws.
        /// </summary>
        public Boolean UPDATE(String pStringPolaczenia)
        {
            using (SqlConnection Polaczenie = new SqlConnection(pStringPolaczenia))
            {
                Polaczenie.Open();

                String Zapytanie = "UPDATE K_RCP2016_SESJE SET DATA_NAWIAZANIA = @DATA_NAWIAZANIA,DATA_WYGASNIECIA = @DATA_WYGASNIECIA,KARTA = @KARTA,NREWID = @NREWID WHERE GID = @GID";

                using (SqlCommand Komenda = new SqlCommand(Zapytanie, Polaczenie))
                {
                    Komenda.Parameters.AddWithValue("DATA_NAWIAZANIA", this.DataNawiazania);
                    Komenda.Parameters.AddWithValue("DATA_WYGASNIECIA", this.DataWygasniecia);
                    Komenda.Parameters.AddWithValue("GID", this.Gid);
                    Komenda.Parameters.AddWithValue("KARTA", this.Karta);
                    Komenda.Parameters.AddWithValue("NREWID", this.NumerEwidencyjny);

                    if (Komenda.ExecuteNonQuery() == 0)
                        INSERT(pStringPolaczenia);
                }
            }

            return true;
        }

        #endregion public

        #region pola_prywatne

        private DateTime _dataNawiazania;
        private DateTime _dataWygasniecia;
        private Guid _gid;
        private int _numerEwidencyjny;
        private String _karta;

        #endregion pola_prywatne

        #region prywatne

        /// <summary>
        /// Deletes each row whose window does not contain now: not yet begun or already expired. A
        /// row whose start or end equals now counts as live and stays.
        /// </summary>
        private static void DELETEMartwe(String pStringPolaczenia)
        {
            using (SqlConnection Polaczenie = new SqlConnection(pStringPolaczenia))
            {
                Polaczenie.Open();

                String Zapytanie = "DELETE FROM K_RCP2016_SESJE WHERE NOT (DATA_NAWIAZANIA <= @DATA AND DATA_WYGASNIECIA >= @DATA)";

                using (SqlCommand Komenda = new SqlCommand(Zapytanie, Polaczenie))
                {
                    Komenda.Parameters.AddWithValue("DATA", DateTime.Now);

                    Komenda.ExecuteNonQuery();
                }
            }
        }

        #endregion prywatne

        #region właściwości

        public DateTime DataNawiazania
        {
            get
            {
                // Both accessors apply MSSQL(), so the stored and the returned value each go
                // through it.
                return _dataNawiazania.MSSQL();
            }

            set
            {
                _dataNawiazania = value.MSSQL();
            }
        }

        public DateTime DataWygasniecia
        {
            get
            {
                return _dataWygasniecia.MSSQL();
            }

            set
            {
                _dataWygasniecia = value.MSSQL();
            }
        }

        /// <summary>
        /// Each read builds a new session: a new Guid, start now, expiry LimitCzasuSesji minutes
        /// later. With a limit of 30, a session begun at 10:00 expires at 10:30. Karta is empty and
        /// NumerEwidencyjny is 0.
        /// </summary>
        public static Sesja Domyslna
        {
            get
            {
                Sesja s = new Sesja();
                s.DataNawiazania = DateTime.Now;
                // The expiry is computed from the MSSQL() form of the start, not from the raw
                // DateTime.Now.
                s.DataWygasniecia = s.DataNawiazania.AddMinutes(ParametryUslugi.Domyslne.LimitCzasuSesji);
                s.Gid = Guid.NewGuid();
                s.Karta = String.Empty;
                s.NumerEwidencyjny = 0;

                return s;
            }
        }

        public Guid Gid
        {
            get
            {
                return _gid;
            }

            set
            {
                _gid = value;
            }
        }

        /// <summary>
        /// No SQL method in this struct reads or writes Kultura, so it is lost on a round trip
        /// through the table.
        /// </summary>
        public String Kultura { get; set; }

        public String Karta
        {
            get
            {
                return _karta;
            }

            set
            {
                _karta = value;
            }
        }

        public int NumerEwidencyjny
        {
            get
            {
                return _numerEwidencyjny;
            }

            set
            {
                _numerEwidencyjny = value;
            }
        }

        #endregion właściwości
    }
}
