/*
 * Answers three day-oriented requests: the codes of one group, a list of employee days with
 * activity counts and acceptance state, and a list of day parameters. Each request first goes
 * through WeryfikujZadanie, which supplies the response object; any exception in the body is
 * handed to GdyBladUslugi. Both day requests follow the same path. They choose the employees
 * visible to the logged user with DajWidocznychPracownikow, expand each employee over every
 * calendar day of the period, and may pass the resulting rows to UzupelnijParametryDni.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using SolvoRo.WCF.Serwis.RejestrKodow;
using SolvoRo.WCF.Serwis.RejestrOdbic;
using SolvoRo.WCF.Serwis.RejestrPracownikow;

namespace SolvoRo.WCF.Serwis
{
    public partial class Serwis
    {
        #region DajKody (API, WCF, INTERFACE)

        /// <summary>
        /// Zwraca kody z grupy podanej w zadaniu
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie pobrania kodów</param>
        /// <returns>Odpowiedź</returns>
        public DajKodyOdpowiedz DajKody(TokenLogowania pToken, DajKodyZadanie pZadanie)
        {
            DajKodyOdpowiedz odpowiedz = WeryfikujZadanie<DajKodyOdpowiedz, DajKodyZadanie>(pToken, pZadanie);

            try
            {
                // The group is passed through as given, and the query always runs against the main
                // Komax connection string.
                odpowiedz.Rezultat = InformatorKodow.DajKody(pZadanie.Grupa, Parametry.StringPolaczeniaKomax);
            }
            catch (FaultException e)
            {
                GdyBladUslugi(e);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e);
            }

            return odpowiedz;
        }

        #endregion
        #region DajNumeryDni, DajNumeryDniPoNowemu (API, WCF, INTERFACE)

        /// <summary>
        /// Zwraca dni pracowników z okresu zadania z liczbą zarejestrowanych czynności i stanem akceptacji
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania dni</param>
        /// <returns>Odpowiedź</returns>
        public DajNumeryDniOdpowiedz DajNumeryDni(TokenLogowania pToken, DajNumeryDniZadanie pZadanie)
        {
            return DajNumeryDni(pToken, pZadanie, false);
        }

        /// <summary>
        /// Jak DajNumeryDni, a ponadto uzupełnia parametry każdego dnia (umowa, grafik, nieobecność, święto)
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania dni</param>
        /// <returns>Odpowiedź</returns>
        public DajNumeryDniOdpowiedz DajNumeryDniPoNowemu(TokenLogowania pToken, DajNumeryDniZadanie pZadanie)
        {
            return DajNumeryDni(pToken, pZadanie, true);
        }

        private DajNumeryDniOdpowiedz DajNumeryDni(TokenLogowania pToken, DajNumeryDniZadanie pZadanie, bool pCzyUzupelnicParametryDni)
        {
            DajNumeryDniOdpowiedz odpowiedz = WeryfikujZadanie<DajNumeryDniOdpowiedz, DajNumeryDniZadanie>(pToken, pZadanie);

            try
            {
                // Both ends are cut to midnight, so a DataOd with a time of 14:00 counts as the
                // whole day. With no DataDo the period is the single day okresOd. If DataDo is
                // earlier than DataOd, the day loop below never runs and the result stays empty.
                DateTime okresOd = (pZadanie.DataOd ?? DateTime.Today).Date;
                DateTime okresDo = (pZadanie.DataDo ?? okresOd).Date;

                // Visibility is decided as of the last day of the period, okresDo, not for each
                // day separately.
                Dictionary<int, Pracownik> pracownicy = DajWidocznychPracownikow(pZadanie.CzyTylkoDlaZalogowanegoUzytkownika, pZadanie.CzyZwolnieni, okresDo);

                ParametryWyboruOdbic parametry = new ParametryWyboruOdbic(Uzytkownik)
                {
                    NumeryEwidencyjne = new Collection<int>(pracownicy.Keys.ToList()),
                    OkresOd = okresOd,
                    OkresDo = okresDo
                };
                // When no employee is visible, the punch query is skipped, and the employee loop
                // below adds nothing.
                Odbicia odbicia = pracownicy.Count == 0 ? new Odbicia() : InformatorOdbic.Daj(parametry, Parametry.StringPolaczeniaKomax, false);

                foreach (Pracownik pracownik in pracownicy.Values)
                {
                    for (DateTime dzien = okresOd; dzien <= okresDo; dzien = dzien.AddDays(1))
                    {
                        // For each employee, the whole punch set is scanned again on every day.
                        // Only punches whose Dzien equals the loop's midnight value count towards
                        // that day.
                        List<Odbicie> odbiciaDnia = odbicia.Where(o => o.NumerEwidencyjny == pracownik.NumerEwidencyjny && o.Dzien == dzien).ToList();

                        // Bez CzyWszyscyPodlegli tylko dni, w których są odbicia.
                        if (odbiciaDnia.Count == 0 && !pZadanie.CzyWszyscyPodlegli)
                            continue;

                        // CzyZaakceptowany needs at least one punch, and every punch must carry
                        // one of the three acceptances. For example, three punches with two
                        // accepted by a manager and one with no acceptance give false. A day with
                        // no punches, kept by CzyWszyscyPodlegli, is also false. The count
                        // includes only punches of kind Czynnosc.
                        odpowiedz.Rezultat.Add(new NumerDzien
                        {
                            NumerEwidencyjny = pracownik.NumerEwidencyjny,
                            Imie = pracownik.Imie,
                            Nazwisko = pracownik.Nazwisko,
                            Dzien = dzien,
                            IloscZarejestrowanychCzynnosci = odbiciaDnia.Count(o => o.Rodzaj == RodzajeOdbic.Czynnosc),
                            CzyZaakceptowany = odbiciaDnia.Count > 0 && odbiciaDnia.All(o => o.CzyAkcepracjaKierownika || o.CzyAkcepracjaAdministratora || o.CzyAkcepracjaKadr)
                        });
                    }
                }

                // This runs after the whole list is built, so the parameters are filled in one
                // pass over all rows.
                if (pCzyUzupelnicParametryDni)
                    UzupelnijParametryDni(odpowiedz.Rezultat);
            }
            catch (FaultException e)
            {
                GdyBladUslugi(e);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e);
            }

            return odpowiedz;
        }

        #endregion
        #region DajParametryDni (API, WCF, INTERFACE)

        /// <summary>
        /// Zwraca parametry dni (umowa, grafik, nieobecność, święto) pracowników w okresie zadania
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie pobrania parametrów dni</param>
        /// <returns>Odpowiedź</returns>
        public DajParametryDniOdpowiedz DajParametryDni(TokenLogowania pToken, DajParametryDniZadanie pZadanie)
        {
            DajParametryDniOdpowiedz odpowiedz = WeryfikujZadanie<DajParametryDniOdpowiedz, DajParametryDniZadanie>(pToken, pZadanie);

            try
            {
                // Unlike DajNumeryDni, both ends are required here and get no default. Every day
                // from OkresOd to OkresDo is listed, whether or not it has punches.
                DateTime okresOd = pZadanie.OkresOd.Date;
                DateTime okresDo = pZadanie.OkresDo.Date;

                // With no explicit employee numbers and no CzyWszyscyPodlegli, the request falls
                // back to the logged user alone. For example, NumeryPracownikow null and
                // CzyWszyscyPodlegli false give only the user. NumeryPracownikow holding 12 and 15
                // gives all visible employees, narrowed to those numbers below.
                bool czyTylkoUzytkownik = pZadanie.CzyTylkoDlaZalogowanegoUzytkownika || (!pZadanie.CzyWszyscyPodlegli && (pZadanie.NumeryPracownikow?.Length ?? 0) == 0);
                Dictionary<int, Pracownik> pracownicy = DajWidocznychPracownikow(czyTylkoUzytkownik, pZadanie.CzyZwolnieni, okresDo);

                foreach (Pracownik pracownik in pracownicy.Values)
                {
                    // Requested numbers outside the visible set are dropped without notice,
                    // because only visible employees are iterated.
                    if ((pZadanie.NumeryPracownikow?.Length ?? 0) > 0 && !pZadanie.NumeryPracownikow.Contains(pracownik.NumerEwidencyjny))
                        continue;

                    for (DateTime dzien = okresOd; dzien <= okresDo; dzien = dzien.AddDays(1))
                    {
                        odpowiedz.Rezultat.Add(new ParametryDnia
                        {
                            NumerEwidencyjny = pracownik.NumerEwidencyjny,
                            Imie = pracownik.Imie,
                            Nazwisko = pracownik.Nazwisko,
                            Dzien = dzien
                        });
                    }
                }

                // Unlike DajNumeryDni, the parameters are always filled in.
                UzupelnijParametryDni(odpowiedz.Rezultat);
            }
            catch (FaultException e)
            {
                GdyBladUslugi(e);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e);
            }

            return odpowiedz;
        }

        #endregion
        #region Pomocnicze dni

        /// <summary>
        /// Pracownicy widoczni dla użytkownika (sam użytkownik albo pracownicy, których wybiera InformatorPracownikow)
        /// </summary>
        private Dictionary<int, Pracownik> DajWidocznychPracownikow(bool pCzyTylkoUzytkownik, bool pCzyZwolnieni, DateTime pDzien)
        {
            // pDzien is the day against which InformatorPracownikow judges employment.
            DajPracownikowZadanie zadanie = new DajPracownikowZadanie { CzyUwzgledniacZwolnionych = pCzyZwolnieni, Dzien = pDzien };
            Dictionary<int, Pracownik> pracownicy = new Dictionary<int, Pracownik>();

            // The filter down to the user is applied after the full query. Because the dictionary
            // is keyed by employee number, a number returned twice keeps its last record.
            foreach (Pracownik pracownik in InformatorPracownikow.Daj(new ParametryWyboruPracownikow(zadanie, Uzytkownik), Parametry.StringPolaczeniaKomax))
            {
                if (!pCzyTylkoUzytkownik || pracownik.NumerEwidencyjny == Uzytkownik.NumerEwidencyjny)
                    pracownicy[pracownik.NumerEwidencyjny] = pracownik;
            }

            return pracownicy;
        }

        private void UzupelnijParametryDni(IEnumerable<IParametryDnia> pDni)
        {
            // The connection is opened here and stays open until the asynchronous fill has
            // finished, and only then is it disposed. Because of Wait, the calling thread blocks,
            // and a failure inside the async method arrives wrapped in an AggregateException,
            // which the callers' catch (Exception) receives.
            using (SqlConnection polaczenie = new SqlConnection(Parametry.StringPolaczeniaKomax))
            {
                polaczenie.Open();

                Task.Run(async () => await ParametryDniRozszerzenia.UzupelnijParametryDniAsync(pDni, polaczenie)).Wait();
            }
        }

        #endregion
    }
}
