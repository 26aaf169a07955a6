using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using SolvoRo.Fundament;
using SolvoRo.WCF.Serwis.RejestrGrafikow;
using SolvoRo.WCF.Serwis.RejestrKalendarzyHarmonogramow;
using SolvoRo.WCF.Serwis.RejestrKierownikow;
using SolvoRo.WCF.Serwis.RejestrKodow;
using SolvoRo.WCF.Serwis.RejestrNadgodzin;
using SolvoRo.WCF.Serwis.RejestrOdbic;
using SolvoRo.WCF.Serwis.RejestrPracownikow;
using SolvoRo.WCF.Serwis.RejestrSwiat;
using SolvoRo.WCF.Serwis.RejestrZgloszen;
using SolvoRo.WindowsForms.Fundament;

namespace SolvoRo.WCF.Serwis
{
    /// <summary>
    /// Usługa REST
    /// </summary>
    public partial class Serwis : ISerwis
    {
        /// <summary>
        /// Zdarzenie generowane w momencie obsłużenia błędu
        /// </summary>
        public event EventHandler<ArgumentBleduUslugi> BladUslugi;

        /// <summary>
        /// Parametry usługi
        /// </summary>
        private ParametryUslugi _parametry = ParametryUslugi.Domyslne;

        /// <summary>
        /// Zapamiętane parametry
        /// </summary>
        private ParametryUslugi _parametrySave = null;

        /// <summary>
        /// Sesja
        /// </summary>
        private Sesja _sesja = Sesja.Domyslna;

        /// <summary>
        /// Użytkownik
        /// </summary>
        private Uzytkownik _uzytkownik = null;

        /// <summary>
        /// Tworzy nową instancję usługi REST
        /// </summary>
        public Serwis()
        {
        }

        /// <summary>
        /// Tworzy nową instancję usługi REST z parametrami
        /// </summary>
        public Serwis(ParametryUslugi pParametry)
        {
            // Replaces the ParametryUslugi.Domyslne value that the field initializer sets. From
            // then on, every connection string and the overtime limit (LimitNadgodzin) are read
            // from this object.
            _parametry = pParametry;
        }

        /// <summary>
        /// Weryfikacja tokenu i utworzenie odpowiedzi dla zadania domyślnego
        /// </summary>
        /// <typeparam name="O">Typ oczekiwanej odpowiedzi</typeparam>
        /// <param name="pToken">Token</param>
        /// <returns>Odpowiedź</returns>
        private O WeryfikujZadanie<O>(TokenLogowania pToken)
            where O : Odpowiedz
        {
            // Used for requests that carry no data of their own. It passes a fresh base Zadanie
            // only so that the two-type overload's null check succeeds.
            return WeryfikujZadanie<O, Zadanie>(pToken, new Zadanie());
        }

        /// <summary>
        /// Obsługa czynności wykonywanej przez niektóre API - weryfikacja tokenu, zadania i utworzenie odpowiedzi
        /// </summary>
        /// <typeparam name="O">Typ oczekiwanej odpowiedzi</typeparam>
        /// <typeparam name="Z">Typ zadania</typeparam>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie</param>
        /// <returns>Odpowiedź</returns>
        private O WeryfikujZadanie<O, Z>(TokenLogowania pToken, Z pZadanie)
            where O : Odpowiedz
            where Z : Zadanie
        {
            #region Weryfikacja wejścia

            // A null request is rejected here, before the try block. This fault therefore skips
            // BladUslugi and the log, and it reaches the client directly.
            if (pZadanie == null)
                throw new FaultException(Properties.Resources.Serwis_S31);

            #endregion
            #region Obsługa

            try
            {
                #region 1. Weryfikacja tokena i inicjacja sesji

                // Every public method that reads Uzytkownik after this call depends on this check.
                // CzySesjaZainicjowana needs a non-null user, a non-empty session Gid and equal
                // employee numbers on the user and the session. If the check passed, the
                // Uzytkownik property cannot return null.
                if (
                    !InicjujSesje(pToken) ||
                    !CzySesjaZainicjowana)
                {
                    throw new FaultException(Properties.Resources.Serwis_S32);
                }

                #endregion
                #region 2. Tworzenie odpowiedzi

                // Only the login response is built with data: the session Gid, the parameters, the
                // user and the culture. Any other O is created by Activator.CreateInstance, so it
                // needs a public parameterless constructor. Without one, a MissingMethodException
                // reaches the general catch and becomes a fault.
                if (typeof(O) == typeof(ZalogujOdpowiedz))
                {
                    return new ZalogujOdpowiedz(Sesja.Gid, Parametry, Uzytkownik, Sesja.Kultura) as O;
                }
                else
                {
                    return Activator.CreateInstance<O>();
                }

                #endregion
            }
            catch (FaultException<WyjatekPotrzebyPonownegoLogowania>)
            {
                // The re-login fault is rethrown unchanged, without raising the event or writing a
                // log entry, so the client still receives that exact fault type. This catch must
                // stay before catch (FaultException): FaultException<T> derives from
                // FaultException, and catch clauses are tried in order.
                throw;
            }
            catch (FaultException e)
            {
                // This overload raises BladUslugi, logs the exception and throws the same
                // FaultException again, so the method does not continue past this point.
                GdyBladUslugi(e);
            }
            catch (Exception e)
            {
                // Any other exception is logged in full and then rethrown as a new FaultException.
                // That fault carries only the exception's Message text.
                GdyBladUslugi(e);
            }

            // This line runs only when an override of GdyBladUslugi returns instead of throwing.
            // The callers then receive null in place of a response.
            return null;

            #endregion
        }

        #region Zaloguj (API, WCF, INTERFACE)

        /// <summary>
        /// Tworzy nową sesję i zwraca jej token
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <returns>Token nowej sesji</returns>
        public ZalogujOdpowiedz Zaloguj(TokenLogowania pToken)
        {
            // A login needs no extra data: WeryfikujZadanie checks the token and fills
            // ZalogujOdpowiedz with the session Gid the client must send in later calls.
            return WeryfikujZadanie<ZalogujOdpowiedz, ZalogujZadanie>(pToken, new ZalogujZadanie());
        }


        #endregion

        #region Wyloguj (API, WCF, INTERFACE)

        /// <summary>
        /// Usunięcie sesji
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie usunięcia sesji</param>
        public void Wyloguj(TokenLogowania pToken, WylogujZadanie pZadanie)
        {
            // This does not go through WeryfikujZadanie. It deletes the session record whose Gid
            // the token names, and an empty Gid skips the delete.
            if (pToken.GidSesji != Guid.Empty)
                new Sesja { Gid = pToken.GidSesji }.DELETE(_parametry.StringPolaczeniaKomax);
            // Copies the three connection strings saved in _parametry.Save back into the field and
            // then clears Save, so a second logout restores nothing. The code writes to _parametry
            // directly because the Parametry property returns the result of Klonuj.
            if (_parametry.Save != null)
            {
                _parametry.StringPolaczeniaGlobe = _parametry.Save.StringPolaczeniaGlobe;
                _parametry.StringPolaczeniaKomax = _parametry.Save.StringPolaczeniaKomax;
                _parametry.StringPolaczeniaRaportow = _parametry.Save.StringPolaczeniaRaportow;
                _parametry.Save = null;
            }
        }

        #endregion

        #region DajPracownikow (API, WCF, INTERFACE)

        /// <summary>
        /// Wyszukanie pracowników
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania pracowników</param>
        /// <returns>Odpowiedź</returns>
        public DajPracownikowOdpowiedz DajPracownikow(TokenLogowania pToken, DajPracownikowZadanie pZadanie)
        {
            // On failure WeryfikujZadanie throws, so the code below runs only with a non-null
            // response of the right type and a user on the session.
            DajPracownikowOdpowiedz odpowiedz = WeryfikujZadanie<DajPracownikowOdpowiedz, DajPracownikowZadanie>(pToken, pZadanie);

            try
            {
                #region Ustal parametry wyszukania

                // The search filter is built from the request together with the logged-in user, so
                // which employees come back depends on that user's data.
                ParametryWyboruPracownikow parametry = new ParametryWyboruPracownikow(pZadanie, Uzytkownik);

                #endregion
                #region Dokonaj wyszukania

                odpowiedz.Rezultat = InformatorPracownikow.Daj(parametry, Parametry.StringPolaczeniaKomax);

                #endregion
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
        #region DajKierownikow (API, WCF, INTERFACE)

        /// <summary>
        /// Wyszukanie kierowników
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania kierowników</param>
        /// <returns>Odpowiedź</returns>
        public DajKierownikowOdpowiedz DajKierownikow(TokenLogowania pToken, DajKierownikowZadanie pZadanie)
        {
            DajKierownikowOdpowiedz odpowiedz = WeryfikujZadanie<DajKierownikowOdpowiedz, DajKierownikowZadanie>(pToken, pZadanie);

            try
            {
                #region Ustal parametry wyszukania

                // The manager search takes only the user. The request is used just for token
                // verification.
                ParametryWyboruKierownikow parametry = new ParametryWyboruKierownikow(Uzytkownik);

                #endregion
                #region Dokonaj wyszukania

                odpowiedz.Rezultat = InformatorKierownikow.Daj(parametry, Parametry.StringPolaczeniaKomax);

                #endregion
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
        #region DajOdbicia (API, WCF, INTERFACE)

        /// <summary>
        /// Zwraca listę odbić przy zadanych parametrach
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania odbić</param>
        /// <returns>Odpowiedź</returns>
        public DajOdbiciaOdpowiedz DajOdbicia(TokenLogowania pToken, DajOdbiciaZadanie pZadanie)
        {
            DajOdbiciaOdpowiedz odpowiedz = WeryfikujZadanie<DajOdbiciaOdpowiedz, DajOdbiciaZadanie>(pToken, pZadanie);

            try
            {
                #region Ustal parametry wyszukania odbić

                ParametryWyboruOdbic parametry = new ParametryWyboruOdbic(pZadanie, Uzytkownik);

                #endregion
                #region Dokonaj wyszukania

                // Loads the entries that match the filter. Day details are filled into this same
                // collection below, on one shared connection.
                odpowiedz.Rezultat = InformatorOdbic.Daj(parametry, Parametry.StringPolaczeniaKomax, false);

                // The connection stays open until the day parameters are complete, because the
                // async fill uses it and the using block disposes it only after Wait returns.
                using (SqlConnection polaczenie = new SqlConnection(Parametry.StringPolaczeniaKomax))
                {
                    polaczenie.Open();

                    #region Uzupełnij parametry dnia

                    // Task.Run(...).Wait() blocks the request until the async fill completes. An
                    // exception thrown inside it arrives wrapped in an AggregateException, which
                    // the general catch turns into a fault carrying the AggregateException
                    // message.
                    Task.Run(async () =>
                    {
                        #region 1 - Znajdź numery dni

                        await ParametryDniRozszerzenia.UzupelnijParametryDniAsync(odpowiedz.Rezultat, polaczenie);

                        #endregion
                    }).Wait();

                    #endregion
                }

                #endregion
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
        #region DajOdbiciaOstatniegoDnia (API, WCF, INTERFACE)

        /// <summary>
        /// Zwraca listę odbić pracownika (podany przez numer ewidencyjny) niekompletną 
        /// (brak wyjścia) z poprzedniego dnia
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania odbić</param>
        /// <returns>Odpowiedź</returns>
        public DajOdbiciaOstatniegoDniaOdpowiedz DajOdbiciaOstatniegoDnia(TokenLogowania pToken, DajOdbiciaOstatniegoDniaZadanie pZadanie)
        {
            DajOdbiciaOstatniegoDniaOdpowiedz odpowiedz = WeryfikujZadanie<DajOdbiciaOstatniegoDniaOdpowiedz, DajOdbiciaOstatniegoDniaZadanie>(pToken, pZadanie);

            try
            {
                #region Znajdź ostatni dzień

                // Finds the employee's most recent arrival entry. When there is none, the rest of
                // the method is skipped and Odbicia keeps the value it had when the response was
                // created.
                Odbicie ostatnie_przyjscie = InformatorOdbic.DajOstatniePrzyjscie(pZadanie.NumerEwidencyjny, Parametry.StringPolaczeniaKomax);

                #endregion
                #region Jeśli ostatni dzień istnieje, pobierz odbicia z tego dnia

                if (ostatnie_przyjscie != null)
                {
                    #region Ustal parametry wyszukania odbić

                    // The date range starts and ends on the arrival's day, so only entries from
                    // that single day are returned.
                    ParametryWyboruOdbic parametry = new ParametryWyboruOdbic(Uzytkownik)
                    {
                        NumeryEwidencyjne = new Collection<int> { pZadanie.NumerEwidencyjny },
                        OkresDo = ostatnie_przyjscie.Dzien,
                        OkresOd = ostatnie_przyjscie.Dzien
                    };

                    #endregion
                    #region Dokonaj wyszukania odbić

                    odpowiedz.Odbicia = InformatorOdbic.Daj(parametry, Parametry.StringPolaczeniaKomax, false);

                    #endregion
                }

                #endregion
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
        #region DajZgloszenie (API, WCF, INTERFACE

        /// <summary>
        /// Daje zgłoszenie
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania</param>
        /// <returns>Odpowiedź</returns>
        public DajZgloszenieOdpowiedz DajZgloszenie(TokenLogowania pToken, DajZgloszenieZadanie pZadanie)
        {
            DajZgloszenieOdpowiedz odpowiedz = WeryfikujZadanie<DajZgloszenieOdpowiedz, DajZgloszenieZadanie>(pToken, pZadanie);

            try
            {
                #region Pobierz zgłoszenie

                // Takes the first ticket that matches the request, or null when the query finds
                // none.
                odpowiedz.Zgloszenie = InformatorZgloszen.Daj(Parametry.StringPolaczeniaKomax, pZadanie).FirstOrDefault();

                #endregion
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
        #region DajZgloszenia (API, WCF, INTERFACE

        /// <summary>
        /// Daje zgłoszenia
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania</param>
        /// <returns>Odpowiedź</returns>
        public DajZgloszeniaOdpowiedz DajZgloszenia(TokenLogowania pToken, DajZgloszeniaZadanie pZadanie)
        {
            DajZgloszeniaOdpowiedz odpowiedz = WeryfikujZadanie<DajZgloszeniaOdpowiedz, DajZgloszeniaZadanie>(pToken, pZadanie);

            try
            {
                #region Pobierz zgłoszenia

                // The query result replaces the contents of the response's existing Zgloszenia
                // collection through Zastap.
                odpowiedz.Zgloszenia.Zastap(InformatorZgloszen.Daj(Parametry.StringPolaczeniaKomax, pZadanie));

                #endregion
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
        #region DodajZgloszenie (API, WCF, INTERFACE)

        /// <summary>
        /// Dodaje zgłoszenie
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie dodania zgłoszenia</param>
        /// <returns>Odpowiedź</returns>
        public Odpowiedz DodajZgloszenie(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie)
        {
            Odpowiedz odpowiedz = WeryfikujZadanie<Odpowiedz, ZadanieEdycjiZgloszenia>(pToken, pZadanie);

            try
            {
                #region Weryfikacja zgłoszenia i inne prerekwizyty

                // A missing ticket only adds an error message. The insert below is guarded solely
                // by the status of the collected messages.
                if (pZadanie.Zgloszenie == null)
                {
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S5));
                }
                else
                {
                    // The server overwrites these fields whatever the client sent. Both timestamps
                    // become the current time, the status becomes Otwarte, and the reporter
                    // becomes "Nazwisko Imie" of the logged-in user. The client's Gid is kept, and
                    // a new one is generated only when the client sent an empty one.
                    pZadanie.Zgloszenie.Data = DateTime.Now;
                    pZadanie.Zgloszenie.DataZmiany = DateTime.Now;
                    pZadanie.Zgloszenie.Gid = pZadanie.Zgloszenie.Gid == Guid.Empty ? Guid.NewGuid() : pZadanie.Zgloszenie.Gid;
                    pZadanie.Zgloszenie.Status = StatusyZgloszenia.Otwarte;
                    pZadanie.Zgloszenie.Zglaszajacy = _uzytkownik.Nazwisko + " " + _uzytkownik.Imie;

                    // Kontroluj validates the prepared ticket, so the server-set fields above are
                    // already in place when it runs.
                    odpowiedz.Komunikaty.Dodaj(pZadanie.Zgloszenie.Kontroluj());
                }

                #endregion
                #region Dodaj zgłoszenie

                // The insert runs only when the message status is above Bledny, that is, when no
                // error came from the null check or from Kontroluj.
                if (odpowiedz.Komunikaty.Status > Komunikat.StatusKomunikatu.Bledny)
                {
                    #region Dodaj zgłoszenie 

                    pZadanie.Zgloszenie.INSERT(Parametry.StringPolaczeniaKomax);

                    #endregion
                    #region Wyślij informację o sukcesie

                    // Clear removes any warnings Kontroluj produced, so after a successful insert
                    // the client sees only the single success message.
                    odpowiedz.Komunikaty.Clear();
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Informacja, Properties.Resources.Serwis_S6));

                    #endregion
                }

                #endregion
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
        #region EdytujZgloszenie (API, WCF, INTERFACE)

        /// <summary>
        /// Modyfikuje zgłoszenie
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie modyfikacji zgłoszenia</param>
        /// <returns>Odpowiedź</returns>
        public Odpowiedz EdytujZgloszenie(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie)
        {
            Odpowiedz odpowiedz = WeryfikujZadanie<Odpowiedz, ZadanieEdycjiZgloszenia>(pToken, pZadanie);

            try
            {
                #region Weryfikacja zgłoszenia

                // Unlike DodajZgloszenie, a missing ticket ends the method at once. The lookup
                // below would otherwise fail on the null Zgloszenie.
                if (pZadanie.Zgloszenie == null)
                {
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S7));
                    return odpowiedz;
                }
                else
                {
                    odpowiedz.Komunikaty.Dodaj(pZadanie.Zgloszenie.Kontroluj());
                }

                #endregion
                #region Znajdź stare zgłoszenie

                // The stored version is fetched by Gid only so its status can be compared with the
                // incoming one.
                ParametryWyboruZgloszen parametry = new ParametryWyboruZgloszen() { Gid = pZadanie.Zgloszenie.Gid };

                Zgloszenia sprawdzanie = InformatorZgloszen.Daj(Parametry.StringPolaczeniaKomax, parametry);

                // Null when the query returns null or an empty list. Otherwise it is the first
                // row.
                Zgloszenie stare_zgloszenie = sprawdzanie != null ? sprawdzanie.Any() ? sprawdzanie[0] : null : null;

                #endregion
                #region Nazwij zmieniającego

                if (stare_zgloszenie != null)
                {
                    // Zmieniajacy is set to the current user only when the status actually
                    // changes. Otherwise, and also when no stored ticket is found, the value sent
                    // by the client is written as it is.
                    if (stare_zgloszenie.Status != pZadanie.Zgloszenie.Status)
                    {
                        pZadanie.Zgloszenie.Zmieniajacy = _uzytkownik.Nazwisko + " " + _uzytkownik.Imie;
                    }
                }

                #endregion
                #region Edytuj zgłoszenie

                // Saves only when Kontroluj reported nothing at error level. The success message
                // is added to any warnings already present; they are not cleared as they are in
                // DodajZgloszenie.
                if (odpowiedz.Komunikaty.Status > Komunikat.StatusKomunikatu.Bledny)
                {
                    #region Edytuj zgłoszenie 

                    pZadanie.Zgloszenie.UPDATE(Parametry.StringPolaczeniaKomax);

                    #endregion
                    #region Wyślij informację o sukcesie

                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Informacja, Properties.Resources.Serwis_S8));

                    #endregion
                }

                #endregion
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
        #region UsunZgloszenie (API, WCF, INTERFACE)

        /// <summary>
        /// Usuwa zgłoszenie
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie usunięcia zgłoszenia</param>
        /// <returns>Odpowiedź</returns>
        public Odpowiedz UsunZgloszenie(TokenLogowania pToken, ZadanieUsunieciaZgloszenia pZadanie)
        {
            Odpowiedz odpowiedz = WeryfikujZadanie<Odpowiedz, ZadanieUsunieciaZgloszenia>(pToken, pZadanie);

            try
            {
                #region Usuń

                // Deletes by Gid alone. The success message follows whenever DELETE returns
                // without throwing.
                Zgloszenie.DELETE(pZadanie.Gid, Parametry.StringPolaczeniaKomax);

                #endregion
                #region Wyślij informację o sukcesie

                odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Informacja, Properties.Resources.Serwis_S9));

                #endregion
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
        #region DajGodzineRozpoczecia (API)

        /// <summary>
        /// Daje godzinę rozpoczęcia pracy w dniu
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie wyszukania godziny rozpoczęcia pracy w dniu</param>
        /// <returns>Odpowiedź</returns>
        public DajRozpoczeciePracyWDniuOdpowiedz DajGodzineRozpoczecia(TokenLogowania pToken, DajRozpoczeciePracyWDniuZadanie pZadanie)
        {
            var odpowiedz = WeryfikujZadanie<DajRozpoczeciePracyWDniuOdpowiedz, DajRozpoczeciePracyWDniuZadanie>(pToken, pZadanie);

            try
            {
                #region Ustal godzinę rozpoczęcia pracy

                // This is the same scheduled start-time lookup that PrzetwarzajOdbicie uses to
                // round a first arrival to the start of the shift.
                odpowiedz.Godzina = InformatorKalendarzyHarmonogramow.DajGodzineRozpoczeciaPracyWDniu(
                    Parametry.StringPolaczeniaKomax, pZadanie.NumerEwidencyjny, pZadanie.Data);

                #endregion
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
        #region EdytujOdbicie (API, WCF, INTERFACE)

        /// <summary>
        /// Modyfikuje podane odbicie
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie edycji odbicia</param>
        /// <returns>Odpowiedź</returns>
        public EdytujOdbicieOdpowiedz EdytujOdbicie(TokenLogowania pToken, EdytujOdbicieZadanie pZadanie)
        {
            EdytujOdbicieOdpowiedz odpowiedz = WeryfikujZadanie<EdytujOdbicieOdpowiedz, EdytujOdbicieZadanie>(pToken, pZadanie);

            try
            {
                #region Znajdź zadanie

                // Kontroluj writes its findings into the response messages. When the status is not
                // above Bledny, those messages are returned as they are and nothing is saved.
                pZadanie.Odbicie.Kontroluj(odpowiedz.Komunikaty, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow);

                if (!(odpowiedz.Komunikaty.Status > Komunikat.StatusKomunikatu.Bledny))
                    return odpowiedz;

                #endregion
                #region Pobierz reklamowane odbicia

                // Loads every entry of the same employee on the same day, including the stored
                // copy of the entry being edited. That is why each check below skips the row with
                // the edited entry's Gid.
                ParametryWyboruOdbic parametry = new ParametryWyboruOdbic(Uzytkownik);

                parametry.NumeryEwidencyjne.Add(pZadanie.Odbicie.NumerEwidencyjny);
                parametry.OkresDo = pZadanie.Odbicie.Dzien;
                parametry.OkresOd = pZadanie.Odbicie.Dzien;

                Odbicia wiersze = InformatorOdbic.Daj(parametry, Parametry.StringPolaczeniaKomax, false);

                #endregion
                #region Utwórz obiekty do kontroli

                Odbicie poprzedni = null, następny = null;

                // The loop walks from the last index to the first and overwrites on each match, so
                // poprzedni ends as the arrival with the lowest index and następny as the exit
                // with the lowest index. Example: for rows [arrival A, activity, exit B],
                // poprzedni is A and następny is B.
                for (int i = wiersze.Count - 1; i >= 0; i--)
                {
                    Odbicie odbicie = wiersze[i];

                    if (odbicie.Rodzaj == RodzajeOdbic.Przyjscie)
                        poprzedni = odbicie;

                    if (odbicie.Rodzaj == RodzajeOdbic.Wyjscie)
                        następny = odbicie;
                }

                #endregion
                #region Kontrola czy przyjście przed odpowiednim wyjściem

                // A day may hold only one arrival. If any other row of the day is an arrival,
                // editing this entry into an arrival is refused.
                if (pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Przyjscie)
                {
                    for (int i = wiersze.Count - 1; i >= 0; i--)
                    {
                        Odbicie odbicie = wiersze[i];

                        if (odbicie.Gid != pZadanie.Odbicie.Gid)
                        {
                            if (odbicie.Rodzaj == RodzajeOdbic.Przyjscie)
                            {
                                odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S10, Properties.Resources.Serwis_S11));

                                return odpowiedz;
                            }
                        }
                    }
                }

                #endregion
                #region Kontrola czy wyjście przed odpowiednim przyjściem

                // By the same rule a day may hold only one exit, so a second exit on the same day
                // is refused.
                if (pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Wyjscie)
                {
                    for (int i = wiersze.Count - 1; i >= 0; i--)
                    {
                        Odbicie odbicie = wiersze[i];

                        if (odbicie.Gid != pZadanie.Odbicie.Gid)
                        {
                            if (odbicie.Rodzaj == RodzajeOdbic.Wyjscie)
                            {
                                odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S12, Properties.Resources.Serwis_S13));

                                return odpowiedz;
                            }
                        }
                    }
                }

                #endregion
                #region Kontrola czy poprzednie odbicie wcześniej się kończy

                // The edited entry may not start before the day's arrival. If the edited entry is
                // itself that arrival (same Gid), the check is skipped.
                if (poprzedni != null)
                {
                    if (poprzedni.Gid != pZadanie.Odbicie.Gid)
                    {
                        if (pZadanie.Odbicie.GodzinaOd < poprzedni.GodzinaOd)
                        {
                            odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S14, poprzedni.ToString()));

                            return odpowiedz;
                        }
                    }
                }

                #endregion
                #region Kontrola czy następne odbicie wcześniej się zaczyna

                // The edited entry's end (GodzinaDo) is compared with the exit's start
                // (GodzinaOd). Example: an exit at 16:00 and an edited end of 16:30 are refused.
                if (następny != null)
                {
                    if (następny.Gid != pZadanie.Odbicie.Gid)
                    {
                        if (pZadanie.Odbicie.GodzinaDo > następny.GodzinaOd)
                        {
                            odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S15, następny.ToString()));

                            return odpowiedz;
                        }
                    }
                }

                #endregion
                #region Kontrola czy nie nachodzi na poprzednie odbicie

                // Example against another entry from 08:00 to 12:00. An edit from 09:00 to 13:00
                // matches the first test. An edit from 07:00 to 10:00 matches the second. An edit
                // from 07:00 to 13:00 matches the third. An edit from 12:00 to 14:00 matches none.
                // Against a single punch from 08:00 to 08:00, an edit from 08:00 to 10:00 also
                // matches none.
                Odbicie nachodzący_odbicie = null;

                for (int i = wiersze.Count - 1; i >= 0; i--)
                {
                    var odbicie = wiersze[i];
                    if (odbicie.Gid != pZadanie.Odbicie.Gid)
                    {
                        // An entry that starts or ends with another one overlaps it too; one
                        // that only touches it, or a single punch at its edge, does not.
                        if (pZadanie.Odbicie.GodzinaOd >= odbicie.GodzinaOd && pZadanie.Odbicie.GodzinaOd < odbicie.GodzinaDo && pZadanie.Odbicie.GodzinaDo > odbicie.GodzinaOd)
                        {
                            nachodzący_odbicie = odbicie;
                            break;
                        }
                        if (pZadanie.Odbicie.GodzinaDo > odbicie.GodzinaOd && pZadanie.Odbicie.GodzinaDo <= odbicie.GodzinaDo && pZadanie.Odbicie.GodzinaOd < odbicie.GodzinaDo)
                        {
                            nachodzący_odbicie = odbicie;
                            break;
                        }
                        if (pZadanie.Odbicie.GodzinaOd < odbicie.GodzinaOd && pZadanie.Odbicie.GodzinaDo > odbicie.GodzinaDo)
                        {
                            nachodzący_odbicie = odbicie;
                            break;
                        }
                    }
                }

                if (nachodzący_odbicie != null)
                {
                    // The day is formatted with the invariant culture as yyyy.MM.dd, so the
                    // message text does not depend on the server's culture settings.
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, string.Format(Properties.Resources.Serwis_S16, pZadanie.Odbicie.Dzien.ToString("yyyy.MM.dd", System.Globalization.CultureInfo.InvariantCulture)), string.Format(Properties.Resources.Serwis_S17, nachodzący_odbicie.ToString())));

                    return odpowiedz;
                }

                #endregion
                #region Kontrola i przelicz dzień, zaktualizowanie odbicia

                // These acceptance parameters name the employee and the day. The same object feeds
                // both the trial recalculation and the real one after the save.
                ParametryAkceptacji parametrykip = new ParametryAkceptacji(Uzytkownik);

                parametrykip.Dzien = pZadanie.Odbicie.Dzien;
                parametrykip.NumeryEwidencyjny = pZadanie.Odbicie.NumerEwidencyjny;

                // The trial recalculation receives Klonuj() of the edited entry in the last
                // argument position. PrzetwarzajOdbicie passes its new exit in the position before
                // that one instead.
                Odbicia wiersze_z_bazy = MenadzerOdbic.KontrolujPrzeliczDzienTest(
                    parametrykip, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow, null,
                    pZadanie.Odbicie.Klonuj());

                // Overtime = the year's overtime as of the entry's day, plus the 50% and 100%
                // overtime (Czas50, Czas100) of every row the trial returns.
                TimeSpan suma = (new InformatorNadgodzin()).DajIloscNadgodzinPrzepracowanaWRoku(
                    pZadanie.Odbicie.NumerEwidencyjny,
                    Parametry.StringPolaczeniaKomax,
                    pZadanie.Odbicie.Dzien);

                foreach (Odbicie wiersz in wiersze_z_bazy)
                {
                    suma += wiersz.Czas50;
                    suma += wiersz.Czas100;
                }

                // Example with LimitNadgodzin 150: 148 h earlier plus 1.5 h of Czas50 and 1 h of
                // Czas100 gives 150.5 h, which is over 150, so the edit is blocked. It is blocked
                // only if the edited entry has overtime itself or is an exit, and the employee's
                // ZN marker for that day is not "A".
                if (suma.TotalHours > _parametry.LimitNadgodzin)
                {
                    if (pZadanie.Odbicie.Czas50 > TimeSpan.Zero || pZadanie.Odbicie.Czas100 > TimeSpan.Zero || pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Wyjscie)
                    {
                        // DajZNNaDzien returns an empty string when no row is valid for that day,
                        // so an employee without a marker row is blocked as well.
                        if (DajZNNaDzien(pZadanie.Odbicie.NumerEwidencyjny, pZadanie.Odbicie.Dzien) != "A")
                        {
                            odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, string.Format(Properties.Resources.Serwis_S18, _parametry.LimitNadgodzin.ToString(), suma.DajStringGodzin())));

                            return odpowiedz;
                        }
                    }
                }

                // When UPDATE returns false, no message is added here. The finally block then
                // reports the generic error S20.
                if (pZadanie.Odbicie.UPDATE(Parametry.StringPolaczeniaKomax))
                {
                    // A failed recalculation is reported in place of the success message.
                    try { MenadzerOdbic.KontrolujPrzeliczDzien(parametrykip, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow); }
                    catch (Exception e) { GdyBladUslugi(e, odpowiedz.Komunikaty); return odpowiedz; }

                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Sukces, Properties.Resources.Serwis_S19));
                }

                #endregion
            }
            catch (FaultException e)
            {
                // In this method the two-argument overloads are used, so failures come back as
                // messages in the response and are not thrown as faults.
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }
            finally
            {
                #region Jeśli suche komunikaty odbicia, wprowadź komunikat

                // The finally block also runs after every early return above. Those returns have
                // already added a message, so only an empty result receives S20.
                if (odpowiedz.Komunikaty.Count == 0)
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S20));

                #endregion
            }

            return odpowiedz;
        }

        /// <summary>
        /// Zwraca znacznik (ZN) pracownika obowiązujący w danym dniu
        /// </summary>
        /// <param name="pNrewid">Numer ewidencyjny pracownika</param>
        /// <param name="pDzien">Dzień</param>
        /// <returns>Znacznik lub pusty tekst</returns> 
        public string DajZNNaDzien(int pNrewid, DateTime pDzien)
        {
            // This uses the _parametry field directly rather than the Parametry property. It opens
            // and closes its own connection.
            using (SqlConnection polaczenie = new SqlConnection(_parametry.StringPolaczeniaKomax))
            {
                polaczenie.Open();

                #region SQL

                // A row is valid when DU is on or before the day and DR is either empty (no end)
                // or on or after it. The day is passed as a yyyyMMdd string, so the comparison
                // works on text, and for eight-digit dates text order is the same as date order.
                string sql =
                    "SELECT ZN FROM K_K1 " +
                    "WHERE " +
                    "NREWID = @NREWID AND DU <= @DZIEN AND (DR = '' OR DR >= @DZIEN)";

                #endregion
                using (SqlCommand polecenie = new SqlCommand(sql, polaczenie))
                {
                    polecenie.Parameters.AddWithValue("NREWID", pNrewid);
                    polecenie.Parameters.AddWithValue("DZIEN", pDzien.ToString("yyyyMMdd"));

                    using (SqlDataReader odczyt = polecenie.ExecuteReader())
                    {
                        while (odczyt.Read())
                        {
                            // Only the first row read counts. The value is converted with
                            // DajDBString, then upper-cased and trimmed, so " a " becomes "A" and
                            // matches the callers' comparison with "A".
                            return RozszerzeniaCSharp.DajDBString(odczyt["ZN"]).ToUpper().Trim();
                        }
                    }
                }
            }

            // Returned when no row matches. No caller treats an empty string as "A", so a missing
            // marker never grants the exemption.
            return string.Empty;
        }

        #endregion
        #region DajLimitNadgodzin (API)

        /// <summary>
        /// Zwraca limit nadgodzin oraz nadgodziny wykorzystane w roku
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie pobrania limitu nadgodzin</param>
        /// <returns>Odpowiedź</returns>
        public DajLimitNadgodzinOdpowiedz DajLimitNadgodzin(TokenLogowania pToken, DajLimitNadgodzinZadanie pZadanie)
        {
            DajLimitNadgodzinOdpowiedz odpowiedz = WeryfikujZadanie<DajLimitNadgodzinOdpowiedz, DajLimitNadgodzinZadanie>(pToken, pZadanie);
            bool czyUstalono = false;

            try
            {
                #region Kto na znaczniku A ?

                // The employee is the one named in the request, or the logged-in user when none is
                // named. The marker is checked for today's date, not for a date from the request.
                if (DajZNNaDzien(
                    pZadanie.NumerEwidencyjny.HasValue
                        ? pZadanie.NumerEwidencyjny.Value
                        : Uzytkownik.NumerEwidencyjny, DateTime.Today) == "A")
                {
                    // The "A" marker removes the limit: the response reports int.MaxValue as the
                    // limit, zero hours used and no excess.
                    odpowiedz.CzyPrzekroczenie = false;
                    odpowiedz.LimitNadgodzin = int.MaxValue;
                    odpowiedz.WykorzystaneNadgodziny = TimeSpan.Zero;
                }
                else
                {
                    InformatorNadgodzin nadgodziny = new InformatorNadgodzin();

                    // The overload without a day argument is used here. EdytujOdbicie and
                    // PrzetwarzajOdbicie pass the entry's day.
                    odpowiedz.WykorzystaneNadgodziny = nadgodziny.DajIloscNadgodzinPrzepracowanaWRoku(
                        pZadanie.NumerEwidencyjny.HasValue
                            ? pZadanie.NumerEwidencyjny.Value
                            : Uzytkownik.NumerEwidencyjny, Parametry.StringPolaczeniaKomax);

                    // The comparison is strict. Example with a limit of 150: exactly 150 h used is
                    // not an excess, and 150.5 h is.
                    odpowiedz.CzyPrzekroczenie = odpowiedz.WykorzystaneNadgodziny > TimeSpan.FromHours(_parametry.LimitNadgodzin);

                    odpowiedz.LimitNadgodzin = _parametry.LimitNadgodzin;
                }

                #endregion

                // The flag is set right before the return, so the finally block knows that the
                // values were read and adds no error message.
                czyUstalono = true;
                return odpowiedz;
            }
            catch (FaultException e)
            {
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }
            finally
            {
                #region Jeśli suche komunikaty odbicia, wprowadź komunikat

                // A successful read carries no message, so the error is added only after a failure.
                if (odpowiedz.Komunikaty.Count == 0 && !czyUstalono)
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, Properties.Resources.Serwis_S21));

                #endregion
            }

            return odpowiedz;
        }

        #endregion

        #region EdytujOdbicie (INTERNAL)

        /// <summary>
        /// Modyfikuje podane odbicie
        /// </summary>
        /// <param name="pOdbicie">Odbicie</param>
        private void EdytujOdbicie(Odbicie pOdbicie)
        {

        }

        #endregion

        #region Obsługa błędów (SUBROUTINE)

        /// <summary>
        /// Obsługa błędu, rzuca FaultException
        /// </summary>
        /// <param name="e">Wyjątek</param>
        public virtual void GdyBladUslugi(Exception e)
        {
            // A null exception is ignored silently: no event, no log and no throw.
            if (e == null)
                return;

            #region Wywołaj zdarzenie

            // The event is raised before logging. If a handler throws, its exception leaves this
            // method, and the logging and the FaultException below are skipped.
            if (BladUslugi != null)
            {
                BladUslugi(this, new ArgumentBleduUslugi(e));
            }

            #endregion
            #region Zanotuj w dzienniku

            ZanotujWDzienniku(e);

            #endregion
            #region Wygeneruj wyjątke

            // The client receives only the Message text. The exception type and stack trace are
            // kept only in the log entry written above.
            throw new FaultException(e.Message);

            #endregion
        }

        /// <summary>
        /// Obsługa błędu, rzuca FaultException
        /// </summary>
        /// <param name="e">Wyjątek</param>
        public virtual void GdyBladUslugi(FaultException e)
        {
            if (e == null)
                return;

            #region Wywołaj zdarzenie

            if (BladUslugi != null)
            {
                BladUslugi(this, new ArgumentBleduUslugi(e));
            }

            #endregion
            #region Zanotuj w dzienniku

            ZanotujWDzienniku(e);

            #endregion
            #region Wygeneruj wyjątke

            // The same FaultException instance is thrown again, so the client sees the original
            // fault and its reason text.
            throw e;

            #endregion
        }

        /// <summary>
        /// Obsługa błędu, dodaje komunikat o błędzie
        /// </summary>
        /// <param name="e">Wyjątek</param>
        /// <param name="pKomunikaty">Komunikaty</param>
        public virtual void GdyBladUslugi(Exception e, Komunikaty pKomunikaty)
        {
            if (e == null)
                return;

            #region Wywołaj zdarzenie

            if (BladUslugi != null)
            {
                BladUslugi(this, new ArgumentBleduUslugi(e));
            }

            #endregion
            #region Zanotuj w dzienniku

            ZanotujWDzienniku(e);

            #endregion
            #region Dodaj komunikat

            // The two-argument overloads never throw. They add the error to the given messages,
            // and with a null collection they only raise the event and write the log.
            if (pKomunikaty != null)
                pKomunikaty.Add(new Komunikat(e));

            #endregion
        }

        /// <summary>
        /// Obsługa błędu, dodaje komunikat o błędzie
        /// </summary>
        /// <param name="e">Wyjątek</param>
        /// <param name="pKomunikaty">Komunikaty</param>
        public virtual void GdyBladUslugi(FaultException e, Komunikaty pKomunikaty)
        {
            if (e == null)
                return;

            #region Wywołaj zdarzenie

            if (BladUslugi != null)
            {
                BladUslugi(this, new ArgumentBleduUslugi(e));
            }

            #endregion
            #region Zanotuj w dzienniku

            ZanotujWDzienniku(e);

            #endregion
            #region Dodaj komunikat

            if (pKomunikaty != null)
                pKomunikaty.Add(new Komunikat(e));

            #endregion
        }

        #region Parametry i logowanie

        /// <summary>
        /// Zanotowuje wyjątek w dzienniku
        /// </summary>
        /// <param name="e">Wyjątek</param>
        private void ZanotujWDzienniku(Exception e)
        {
            #region Zapisz w dzienniku zdarzeń

            try
            {
                // The log name and the source name are the same fixed text.
                string event_log = "Allalix RCP";

                string event_source = "Allalix RCP";

                // Checking for the source and creating it can fail, for example without the rights
                // to create an event source. Any such failure, or a failed write, falls back to
                // the daily file.
                if (!EventLog.SourceExists(event_source))
                {
                    EventLog.CreateEventSource(event_source, event_log);
                }

                EventLog.WriteEntry(event_source, e.ToString(), EventLogEntryType.Error);
            }
            catch
            {
                // ZanotujWPliku is async void, so this call does not wait for the write. The
                // method returns at the first await, and file errors never reach this code.
                ZanotujWPliku(e);
            }

            #endregion
        }

        /// <summary>
        /// Zanotowuje komunikat w dzienniku
        /// </summary>
        /// <param name="k">Komunikat</param>
        private void ZanotujWDzienniku(Komunikat k)
        {
            #region Zapisz w dzienniku zdarzeń

            try
            {
                string event_log = "Allalix RCP";

                string event_source = "Allalix RCP";

                if (!EventLog.SourceExists(event_source))
                {
                    EventLog.CreateEventSource(event_source, event_log);
                }

                // A message is logged as its title, a blank line and its description, at
                // Information level rather than Error.
                EventLog.WriteEntry(event_source, k.Tytul + Environment.NewLine + Environment.NewLine + k.Opis, EventLogEntryType.Information);
            }
            catch
            {
                // The file fallback for messages works like the one for exceptions. It runs
                // without waiting, so this method returns before the entry is written.
                ZanotujWPliku(k);
            }

            #endregion
        }

        /// <summary>
        /// Zanotowuje wyjątek w pliku
        /// </summary>
        /// <param name="e">Wyjątek</param>
        private async void ZanotujWPliku(Exception e)
        {
            #region Weryfikacja

            if (e == null)
                return;

            #endregion
            #region Zapisz w pliku

            // The write is tried at most 1000 times. Each iteration opens the file again from
            // scratch.
            int prob = 0;

            while (prob < 1000)
            {
                try
                {
                    // The folder is created under the current account's ApplicationData directory
                    // when it does not exist yet.
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "Allalix RCP";

                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    // One file per day, named yyyy-MM-dd.txt with the invariant culture, so all
                    // entries from one day append to the same file.
                    string plik = folder + Path.DirectorySeparatorChar + DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + ".txt";

                    // The file is opened in append mode with the system's default encoding. Each
                    // entry is a line of 100 asterisks, a timestamp with hundredths of a second,
                    // and then the exception text.
                    using (StreamWriter pisarz = new StreamWriter(plik, true, Encoding.Default))
                    {
                        await pisarz.WriteLineAsync(string.Empty.PadLeft(100, '*'));
                        await pisarz.WriteLineAsync(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff"));
                        await pisarz.WriteLineAsync(e.ToString());
                        await pisarz.FlushAsync();
                        pisarz.Close();
                        break;
                    }
                }
                catch (IOException)
                {
                    // An IOException, such as the file being held by a write running in parallel,
                    // causes an immediate retry with no delay.
                    continue;
                }
                catch
                {
                    // Any other error ends the attempts, so the entry is lost without notice.
                    break;
                }
                finally
                {
                    // The finally block also runs on break and continue, so each attempt is
                    // counted. Example: two failed opens followed by a success use three of the
                    // 1000 attempts.
                    prob++;
                }
            }

            #endregion
        }

        /// <summary>
        /// Zanotowuje komunikat w pliku
        /// </summary>
        /// <param name="k">Komunikat</param>
        private async void ZanotujWPliku(Komunikat k)
        {
            #region Weryfikacja

            // A null message writes nothing. Apart from this check, the method follows the same
            // retry scheme as the exception version.
            if (k == null)
                return;

            #endregion
            #region Zapisz w pliku

            int prob = 0;

            while (prob < 1000)
            {
                try
                {
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "Allalix RCP";

                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    string plik = folder + Path.DirectorySeparatorChar + DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + ".txt";

                    using (StreamWriter pisarz = new StreamWriter(plik, true, Encoding.Default))
                    {
                        await pisarz.WriteLineAsync(string.Empty.PadLeft(100, '*'));
                        await pisarz.WriteLineAsync(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff"));
                        // The message is written as its title, a blank line and its description,
                        // below the same separator and timestamp lines.
                        await pisarz.WriteLineAsync(k.Tytul + Environment.NewLine + Environment.NewLine + k.Opis);
                        await pisarz.FlushAsync();
                        pisarz.Close();
                        break;
                    }
                }
                catch (IOException)
                {
                    continue;
                }
                catch
                {
                    break;
                }
                finally
                {
                    prob++;
                }
            }

            #endregion
        }

        #endregion

        #endregion
        #region Zmienne

        /// <summary>
        /// Zwraca informację, czy sesja została zainicjowana, tzn. czy ma przypisanego użytkownika
        /// </summary>
        public bool CzySesjaZainicjowana { get { return _uzytkownik != null && _sesja.Gid != Guid.Empty && _uzytkownik.NumerEwidencyjny == _sesja.NumerEwidencyjny; } }

        /// <summary>
        /// Zwraca parametry usługi
        /// </summary>
        public ParametryUslugi Parametry { get { return _parametry.Klonuj(); } }

        /// <summary>
        /// Zwraca sesję
        /// </summary>
        public Sesja Sesja { get { return _sesja.Klonuj(); } }

        /// <summary>
        /// Zwraca użytkownika
        /// </summary>
        public Uzytkownik Uzytkownik { get { return _uzytkownik != null ? _uzytkownik.Klonuj() : null; } }

        #endregion
        #region DajSwierta

        /// <summary>
        /// Zwraca informację, czy w danym dniu pracownik przebywał na nieobecności usprawiedliwionej (pomija 569-wymiar czasu pracy)
        /// </summary>
        /// <param name="pDzien">Dzień</param>
        /// <param name="pNrewid">Numer ewidencyjny pracownika</param>
        /// <returns>Nieobecność</returns>
        public string DajNieobecnoscNaDzien(DateTime pDzien, int pNrewid)
        {
            // Opens its own connection and returns the code of the first matching absence row
            // whose KODNIE is not 569. It returns null when there is none. Errors go through the
            // overloads that throw, so they reach the caller as faults.
            try
            {
                using (SqlConnection polaczenie = new SqlConnection(Parametry.StringPolaczeniaKomax))
                {
                    polaczenie.Open();

                    #region Uzupełnij istotne informacje

                    #region SQL

                    string sql =
                        "SELECT * " +
                        "FROM K_NIEOBEC " +
                        "WHERE " +
                        "NREWID = @NREWID AND DATAOD <= @DZIEN AND DATADO >= @DZIEN";

                    #endregion
                    using (SqlCommand polecenie = new SqlCommand(sql, polaczenie))
                    {
                        // The parameters are matched by name, so the order in which they are added
                        // does not matter.
                        polecenie.Parameters.AddWithValue("DZIEN", pDzien.ToString("yyyyMMdd"));
                        polecenie.Parameters.AddWithValue("NREWID", pNrewid);

                        using (SqlDataReader odczyt = polecenie.ExecuteReader())
                        {
                            while (odczyt.Read())
                            {
                                // Rows with code 569 are skipped and reading continues. The query
                                // has no ORDER BY, so when two other absences cover the day,
                                // whichever row is read first is returned.
                                if (RozszerzeniaCSharp.DajDBString(odczyt["KODNIE"]) != "569")
                                {
                                    return RozszerzeniaCSharp.DajDBString(odczyt["KODNIE"]);
                                }
                            }
                        }
                    }

                    #endregion
                }
            }
            catch (FaultException e)
            {
                GdyBladUslugi(e);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e);
            }

            return null;
        }

        /// <summary>
        /// Zwraca informację, czy w danym dniu pracownik przebywał na nieobecności usprawiedliwionej (pomija 569-wymiar czasu pracy)
        /// </summary>
        /// <param name="pPolaczenie">Połączenie</param>
        /// <param name="pDzien">Dzień</param>
        /// <param name="pNrewid">Numer ewidencyjny pracownika</param>
        /// <returns>Nieobecność</returns>
        public string DajNieobecnoscNaDzien(SqlConnection pPolaczenie, DateTime pDzien, int pNrewid)
        {
            // Same lookup, but on a connection the caller supplies. The caller must have opened it
            // and is responsible for disposing it.
            try
            {
                #region Uzupełnij istotne informacje

                #region SQL

                string sql =
                    "SELECT * " +
                    "FROM K_NIEOBEC " +
                    "WHERE " +
                    "NREWID = @NREWID AND DATAOD <= @DZIEN AND DATADO >= @DZIEN";

                #endregion
                using (SqlCommand polecenie = new SqlCommand(sql, pPolaczenie))
                {
                    polecenie.Parameters.AddWithValue("DZIEN", pDzien.ToString("yyyyMMdd"));
                    polecenie.Parameters.AddWithValue("NREWID", pNrewid);

                    using (SqlDataReader odczyt = polecenie.ExecuteReader())
                    {
                        while (odczyt.Read())
                        {
                            if (RozszerzeniaCSharp.DajDBString(odczyt["KODNIE"]) != "569")
                            {
                                return RozszerzeniaCSharp.DajDBString(odczyt["KODNIE"]);
                            }
                        }
                    }
                }

                #endregion
            }
            catch (FaultException e)
            {
                GdyBladUslugi(e);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e);
            }

            return null;
        }
        #endregion

        #region DajParametryDnia

        /// <summary>
        /// Zwraca informacje o święcie i nieobecności pracownika w danym dniu
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie pobrania parametrów dnia</param>
        /// <returns>Odpowiedź</returns>
        public DajParametryDniaOdpowiedz DajParametryDnia(TokenLogowania pToken, DajParametryDniaZadanie pZadanie)
        {
            var odpowiedz = WeryfikujZadanie<DajParametryDniaOdpowiedz, DajParametryDniaZadanie>(pToken, pZadanie);

            try
            {
                #region Weryfikuj żądanie

                // The requested employee must be on the user's list of subordinates. Otherwise the
                // response returns with an error and with no day fields set.
                if (!Uzytkownik.PodlegliNumeryEwidencyjne.Contains(pZadanie.NumerPracownika))
                {
                    odpowiedz.Komunikaty.Add(
                        new Komunikat(
                            RodzajeKomunikatu.Blad,
                            string.Format(
                                Properties.Resources.Serwis_S4,
                                pZadanie.NumerPracownika.ToString())));
                    return odpowiedz;
                }

                #endregion
                #region Pobierz istotne informacje

                // All holidays are loaded and compared by date only. The first match sets the flag
                // and the holiday description.
                var swieta = new Swieta(Parametry.StringPolaczeniaKomax);

                foreach (var w in swieta)
                {
                    if (w.Dzien.Date == pZadanie.Dzien.Date)
                    {
                        odpowiedz.CzySwieto = true;
                        odpowiedz.SwietoOpis = w.Opis;
                        break;
                    }
                }

                // The absence code list is loaded so that the code found below can be turned into
                // a description with Opisz.
                var kody_nieobecnosci = InformatorKodow.DajKody(51, Parametry.StringPolaczeniaKomax);

                using (var polaczenie = new SqlConnection(Parametry.StringPolaczeniaKomax))
                {
                    polaczenie.Open();

                    #region Znajdź nieobecność

                    #region SQL

                    string sql =
                        "SELECT * " +
                        "FROM K_NIEOBEC " +
                        "WHERE " +
                        "NREWID = @NREWID AND DATAOD <= @DZIEN AND DATADO >= @DZIEN";

                    #endregion
                    using (var polecenie = new SqlCommand(sql, polaczenie))
                    {
                        polecenie.Parameters.AddWithValue("DZIEN", pZadanie.Dzien.ToString("yyyyMMdd"));
                        polecenie.Parameters.AddWithValue("NREWID", pZadanie.NumerPracownika);

                        using (SqlDataReader odczyt = polecenie.ExecuteReader())
                        {
                            while (odczyt.Read())
                            {
                                // The first absence whose code is not 569 sets the flag, the code
                                // and its description. Rows with code 569 are passed over.
                                if (RozszerzeniaCSharp.DajDBString(odczyt["KODNIE"]) != "569")
                                {
                                    odpowiedz.CzyNieobecnosc = true;
                                    odpowiedz.NieobecnoscKod = RozszerzeniaCSharp.DajDBString(odczyt["KODNIE"]);
                                    odpowiedz.NieobecnoscOpis = kody_nieobecnosci.Opisz(odpowiedz.NieobecnoscKod);
                                    break;
                                }
                            }
                        }
                    }

                    #endregion
                }

                #endregion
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
        #region AkceptujDzien (API, WCF, INTERFACE)

        /// <summary>
        /// Akceptuje dzień pracownika, o ile nie przekroczono limitu nadgodzin
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie akceptacji dnia</param>
        /// <returns>Odpowiedź</returns>
        public AkceptujDzienOdpowiedz AkceptujDzien(TokenLogowania pToken, AkceptujDzienZadanie pZadanie)
        {
            AkceptujDzienOdpowiedz odpowiedz = WeryfikujZadanie<AkceptujDzienOdpowiedz, AkceptujDzienZadanie>(pToken, pZadanie);

            try
            {
                #region Kontrola limitu nadgodzin

                InformatorNadgodzin informator_nadgodzin = new InformatorNadgodzin();

                // The year's overtime is read without a day argument and without adding the hours
                // of the day being accepted.
                TimeSpan przepracowano = informator_nadgodzin.DajIloscNadgodzinPrzepracowanaWRoku(pZadanie.NumeryEwidencyjny, Parametry.StringPolaczeniaKomax);

                if (przepracowano.TotalHours > _parametry.LimitNadgodzin)
                {
                    // Even over the limit, an employee with the "A" marker on the accepted day can
                    // still have that day accepted.
                    if (DajZNNaDzien(pZadanie.NumeryEwidencyjny, pZadanie.Dzien) != "A")
                    {
                        odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, string.Format(Properties.Resources.Serwis_S1, _parametry.LimitNadgodzin.ToString(), przepracowano.DajStringGodzin())));

                        return odpowiedz;
                    }
                }

                #endregion
                #region Akceptuj dzień

                ParametryAkceptacji parametry = new ParametryAkceptacji(pZadanie, Uzytkownik);

                // The result of Akceptuj replaces the response's messages. An empty result is
                // turned into the success message S2.
                odpowiedz.Komunikaty = MenadzerOdbic.Akceptuj(parametry, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow);

                if (odpowiedz.Komunikaty.Count == 0)
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Informacja, Properties.Resources.Serwis_S2));

                #endregion
            }
            catch (FaultException e)
            {
                // Failures are added as messages and the method still returns its response. If
                // Akceptuj throws, the error goes into the collection created with the response,
                // because the assignment above never took place.
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }

            return odpowiedz;
        }

        #endregion
        #region KontrolujPrzeliczDzien (API, WCF, INTERFACE)

        /// <summary>
        /// Metoda kontrolująca i przeliczająca dzień odbić
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie kontroli i przeliczenia dnia</param>
        /// <returns>Odpowiedź</returns>
        public KontrolujPrzeliczDzienOdpowiedz KontrolujPrzeliczDzien(TokenLogowania pToken, KontrolujPrzeliczDzienZadanie pZadanie)
        {
            KontrolujPrzeliczDzienOdpowiedz odpowiedz = WeryfikujZadanie<KontrolujPrzeliczDzienOdpowiedz, KontrolujPrzeliczDzienZadanie>(pToken, pZadanie);

            try
            {
                #region Kontroliuj i przelicz dzień

                // The request and the user together define which day and which employees are
                // checked and recalculated.
                ParametryKontroliIPrzeliczenia parametrykip = new ParametryKontroliIPrzeliczenia(pZadanie, Uzytkownik);

                // The messages returned by the recalculation replace those of the response. An
                // empty result becomes the information message S23.
                odpowiedz.Komunikaty = MenadzerOdbic.KontrolujPrzeliczDzien(parametrykip, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow);

                if (odpowiedz.Komunikaty.Count == 0)
                    odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Informacja, Properties.Resources.Serwis_S23));

                #endregion
            }
            catch (FaultException e)
            {
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e, odpowiedz.Komunikaty);
            }

            return odpowiedz;
        }

        #endregion
        #region PrzetwarzajOdbicie (API, WCF, INTERFACE

        /// <summary>
        /// Przetwarza odbicie - kontroluje, oblicza czasy nadgodzinowe
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie przetworzenia odbicia</param>
        /// <returns>Odpowiedź</returns>
        public PrzetwarzajOdbicieOdpowiedz PrzetwarzajOdbicie(TokenLogowania pToken, PrzetwarzajOdbicieZadanie pZadanie)
        {
            PrzetwarzajOdbicieOdpowiedz odpowiedz = WeryfikujZadanie<PrzetwarzajOdbicieOdpowiedz, PrzetwarzajOdbicieZadanie>(pToken, pZadanie);

            #region Try

            try
            {
                #region Weryfikacja zadania

                #region Odbicie

                // These checks throw inside the try block. The FaultException catch then raises
                // the event, writes the log and rethrows the fault to the client.
                if (pZadanie.Odbicie == null)
                    throw new FaultException(Properties.Resources.Serwis_S24);
                if (pZadanie.Odbicie.Gid == Guid.Empty)
                    throw new FaultException(Properties.Resources.Serwis_S25);
                if (pZadanie.Odbicie.NumerEwidencyjny == 0)
                    throw new FaultException(Properties.Resources.Serwis_S26);

                #endregion
                #region Użytkownik

                // The entry's employee must be a subordinate of the user, unless the user has
                // rights to all employees.
                if (!Uzytkownik.CzyUprawnieniaDoWszystkichPracownikow && !Uzytkownik.PodlegliNumeryEwidencyjne.Contains(pZadanie.Odbicie.NumerEwidencyjny))
                    throw new FaultException(Properties.Resources.Serwis_S27);

                #endregion

                #endregion
                #region Weryfikacja czy odbicie ostatnio nie zostało odbite

                // The employee's latest stored entry decides below whether the new punch continues
                // an open day and which kinds of entry are allowed.
                Odbicie poprzednie_odbicie = InformatorOdbic.DajOstatnieOdbicie(pZadanie.Odbicie.NumerEwidencyjny, Parametry.StringPolaczeniaKomax);

                // When the latest entry is not an exit, the new punch is attached to it. The punch
                // takes that entry's day and starts where it ended, and its end keeps only the
                // time of day. Example: the previous entry ends at 22:00 on day D and the punch's
                // time is 06:00. D 06:00 is earlier than D 22:00, so the end moves to 06:00 on day
                // D+1.
                if (poprzednie_odbicie != null && poprzednie_odbicie.Rodzaj != RodzajeOdbic.Wyjscie)
                {
                    pZadanie.Odbicie.Dzien = poprzednie_odbicie.Dzien;
                    pZadanie.Odbicie.GodzinaOd = poprzednie_odbicie.GodzinaDo;
                    pZadanie.Odbicie.GodzinaDo = poprzednie_odbicie.Dzien + pZadanie.Odbicie.GodzinaDo.TimeOfDay;

                    if (pZadanie.Odbicie.GodzinaOd > pZadanie.Odbicie.GodzinaDo)
                    {
                        pZadanie.Odbicie.GodzinaDo = pZadanie.Odbicie.GodzinaDo.AddDays(1);
                    }
                }

                #endregion
                #region Weryfikacja czy odbicie czynności nie powtórzyło zeszłego odbicia

                // Since the block above has already set GodzinaOd to the previous entry's
                // GodzinaDo, this matches only when the previous activity's start and end are
                // equal and the new end is equal to them as well.
                if (pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Czynnosc)
                {
                    if (poprzednie_odbicie != null && poprzednie_odbicie.Rodzaj == RodzajeOdbic.Czynnosc)
                    {
                        if (pZadanie.Odbicie.GodzinaOd == poprzednie_odbicie.GodzinaOd && pZadanie.Odbicie.GodzinaDo == poprzednie_odbicie.GodzinaDo)
                        {
                            throw new FaultException(Properties.Resources.Serwis_S28);
                        }
                    }
                }

                #endregion
                #region Kontrola i przeliczenie dnia

                // Kontroluj validates the entry with the adjusted day and times, not the values
                // the client sent.
                pZadanie.Odbicie.Kontroluj(odpowiedz.Komunikaty, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow);

                if (odpowiedz.Komunikaty.Status > Komunikat.StatusKomunikatu.Bledny)
                {
                    #region Aktualizacja


                    // Each kind of entry ends in its own return. The response carries a Rezultat
                    // only when a new entry was saved.
                    if (pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Przyjscie)
                    {
                        #region 1. Ustaw przyjście

                        // A new arrival is accepted only when no day is open, meaning there is no
                        // previous entry or the previous one is an exit.
                        if (poprzednie_odbicie == null || poprzednie_odbicie.Rodzaj == RodzajeOdbic.Wyjscie)
                        {
                            #region Ustaw godzinę przyjścia na początek zmiany

                            // It must also fall on a different day than the previous entry. A
                            // second arrival on the same day after an exit returns without a
                            // result or a message.
                            if (poprzednie_odbicie == null || poprzednie_odbicie.Dzien != pZadanie.Odbicie.Dzien)
                            {
                                // An absence on the arrival's date (any code except 569) rejects
                                // the arrival with a fault that names that date.
                                if (DajNieobecnoscNaDzien(pZadanie.Odbicie.GodzinaOd.Date, pZadanie.Odbicie.NumerEwidencyjny) != null)
                                {
                                    throw new FaultException(string.Format(Properties.Resources.Serwis_S29, pZadanie.Odbicie.GodzinaOd.Date.ToString("yyyy-MM-dd")));
                                }
                                else
                                {
                                    TimeSpan? harmonogram_godzina_rozpoczecia = InformatorKalendarzyHarmonogramow.DajGodzineRozpoczeciaPracyWDniu(Parametry.StringPolaczeniaKomax, pZadanie.Odbicie.NumerEwidencyjny, pZadanie.Odbicie.GodzinaOd.Date);

                                    // The arrival starts as a single punch, with start and end
                                    // both set to the punch time.
                                    Odbicie odbicie = new Odbicie
                                    {
                                        Dzien = pZadanie.Odbicie.GodzinaOd.Date,
                                        GodzinaOd = pZadanie.Odbicie.GodzinaOd,
                                        GodzinaDo = pZadanie.Odbicie.GodzinaOd,
                                        Gid = pZadanie.Odbicie.Gid,
                                        NumerEwidencyjny = pZadanie.Odbicie.NumerEwidencyjny,
                                        Rodzaj = RodzajeOdbic.Przyjscie
                                    };

                                    // With a scheduled start time, the interval is stretched to
                                    // cover it. Example: a start at 07:00 and a punch at 06:40
                                    // give 06:40 to 07:00. A punch at 07:15 gives 07:00 to 07:15.
                                    // A punch at exactly 07:00 stays as a single punch.
                                    if (harmonogram_godzina_rozpoczecia != null)
                                    {
                                        if (pZadanie.Odbicie.GodzinaOd.TimeOfDay < harmonogram_godzina_rozpoczecia)
                                        {
                                            odbicie.GodzinaDo = odbicie.GodzinaDo.Date + harmonogram_godzina_rozpoczecia.Value;
                                        }
                                        else if (pZadanie.Odbicie.GodzinaOd.TimeOfDay > harmonogram_godzina_rozpoczecia)
                                        {
                                            odbicie.GodzinaOd = odbicie.GodzinaOd.Date + harmonogram_godzina_rozpoczecia.Value;
                                        }
                                    }

                                    // UPDATE is also used to store this new entry, keyed by the
                                    // Gid taken from the request.
                                    odbicie.UPDATE(_parametry.StringPolaczeniaKomax);

                                    odpowiedz.Rezultat = odbicie;

                                    return odpowiedz;
                                }
                            }

                            #endregion
                        }

                        // Reached when the conditions for a new arrival are not met. The response
                        // carries Kontroluj's messages and no Rezultat.
                        return odpowiedz;

                        #endregion
                    }
                    else if (pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Czynnosc)
                    {
                        #region 2. Ustaw czynność

                        // An activity is accepted only after an open arrival or activity. The
                        // request's activity data is copied into a new entry, and that entry is
                        // saved.
                        if (poprzednie_odbicie != null && (poprzednie_odbicie.Rodzaj == RodzajeOdbic.Czynnosc || poprzednie_odbicie.Rodzaj == RodzajeOdbic.Przyjscie))
                        {
                            Odbicie odbicie = new Odbicie
                            {
                                Czynnosc = pZadanie.Odbicie.Czynnosc,
                                Dzien = pZadanie.Odbicie.Dzien,
                                GodzinaOd = pZadanie.Odbicie.GodzinaOd,
                                GodzinaDo = pZadanie.Odbicie.GodzinaDo,
                                Gid = pZadanie.Odbicie.Gid,
                                Komplet = pZadanie.Odbicie.Komplet,
                                Miejsce = pZadanie.Odbicie.Miejsce,
                                NumerEwidencyjny = pZadanie.Odbicie.NumerEwidencyjny,
                                Projekt = pZadanie.Odbicie.Projekt,
                                Rodzaj = RodzajeOdbic.Czynnosc,
                                Rysunek = pZadanie.Odbicie.Rysunek
                            };

                            odbicie.UPDATE(_parametry.StringPolaczeniaKomax);

                            odpowiedz.Rezultat = odbicie;

                            return odpowiedz;
                        }

                        // With no open arrival or activity before it, the activity is not saved,
                        // and no result or message is returned.
                        return odpowiedz;

                        #endregion
                    }
                    else if (pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Wyjscie)
                    {
                        #region 3. Ustaw wyjście

                        // An exit needs an open arrival or activity before it, just like an
                        // activity.
                        if (poprzednie_odbicie != null && (poprzednie_odbicie.Rodzaj == RodzajeOdbic.Czynnosc || poprzednie_odbicie.Rodzaj == RodzajeOdbic.Przyjscie))
                        {
                            #region Dodaj odbicie

                            // The exit is a single punch at GodzinaOd. Because the previous entry
                            // was not an exit, the adjustment above had set GodzinaOd to that
                            // entry's GodzinaDo.
                            Odbicie odbicie = new Odbicie
                            {
                                Dzien = pZadanie.Odbicie.Dzien,
                                GodzinaOd = pZadanie.Odbicie.GodzinaOd,
                                GodzinaDo = pZadanie.Odbicie.GodzinaOd,
                                Gid = pZadanie.Odbicie.Gid,
                                NumerEwidencyjny = pZadanie.Odbicie.NumerEwidencyjny,
                                Rodzaj = RodzajeOdbic.Wyjscie
                            };

                            #endregion
                            #region Sprawdź krytyczne

                            ParametryAkceptacji parametrykip = new ParametryAkceptacji(Uzytkownik);
                            parametrykip.Dzien = odbicie.Dzien;
                            parametrykip.NumeryEwidencyjny = odbicie.NumerEwidencyjny;

                            // The trial recalculation receives the exit's clone in the fifth
                            // argument position and null in the last. EdytujOdbicie fills only the
                            // last position.
                            Odbicia przeliczone_odbicia = MenadzerOdbic.KontrolujPrzeliczDzienTest(parametrykip, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow, odbicie.Klonuj(), null);

                            #region Przekroczenie o nadgodziny

                            InformatorNadgodzin informator_nadgodzin = new InformatorNadgodzin();

                            // The year's overtime up to the exit's day, plus the Czas50 and
                            // Czas100 of every row from the trial. The same limit and "A"
                            // exemption apply as in EdytujOdbicie.
                            TimeSpan przepracowano = informator_nadgodzin.DajIloscNadgodzinPrzepracowanaWRoku(pZadanie.Odbicie.NumerEwidencyjny, Parametry.StringPolaczeniaKomax, pZadanie.Odbicie.Dzien);

                            foreach (Odbicie wiersz in przeliczone_odbicia)
                            {
                                przepracowano += wiersz.Czas50;
                                przepracowano += wiersz.Czas100;
                            }

                            if (przepracowano.TotalHours > _parametry.LimitNadgodzin)
                            {
                                if (pZadanie.Odbicie.Czas50 > TimeSpan.Zero || pZadanie.Odbicie.Czas100 > TimeSpan.Zero || pZadanie.Odbicie.Rodzaj == RodzajeOdbic.Wyjscie)
                                {
                                    if (DajZNNaDzien(pZadanie.Odbicie.NumerEwidencyjny, pZadanie.Odbicie.Dzien) != "A")
                                    {
                                        odpowiedz.Komunikaty.Add(new Komunikat(RodzajeKomunikatu.Blad, string.Format(Properties.Resources.Serwis_S18, _parametry.LimitNadgodzin.ToString(), przepracowano.DajStringGodzin())));

                                        return odpowiedz;
                                    }
                                }
                            }

                            #endregion

                            #endregion
                            #region Dodaj i akceptuj, jeśli wszytko OK

                            // The exit is saved before the real recalculation, which receives the
                            // saved entry as an argument.
                            odbicie.UPDATE(_parametry.StringPolaczeniaKomax);

                            // The recalculation's messages replace the response's messages,
                            // including those from Kontroluj.
                            odpowiedz.Komunikaty = MenadzerOdbic.KontrolujPrzeliczDzien(parametrykip, _parametry.StringPolaczeniaKomax, _parametry.StringPolaczeniaGlobe, _parametry.StringPolaczeniaRaportow, odbicie);

                            if (odpowiedz.Komunikaty.Status > Komunikat.StatusKomunikatu.Bledny)
                            {
                                // When users record their own exit, the day is accepted at once,
                                // and the acceptance messages replace the recalculation messages.
                                // In both branches the saved exit is returned.
                                if (Uzytkownik.NumerEwidencyjny == odbicie.NumerEwidencyjny)
                                {
                                    odpowiedz.Komunikaty = MenadzerOdbic.Akceptuj(parametrykip, Parametry.StringPolaczeniaKomax, Parametry.StringPolaczeniaGlobe, Parametry.StringPolaczeniaRaportow);
                                    odpowiedz.Rezultat = odbicie;
                                }
                                else
                                {
                                    odpowiedz.Rezultat = odbicie;
                                }
                            }

                            #endregion

                            return odpowiedz;
                        }

                        return odpowiedz;

                        #endregion
                    }


                    #endregion
                }

                #endregion
            }
            catch (FaultException e)
            {
                // This method uses the overloads that throw, so every failure reaches the client
                // as a fault and not as a message.
                GdyBladUslugi(e);
            }
            catch (Exception e)
            {
                GdyBladUslugi(e);
            }

            #endregion

            // Reached when Kontroluj's status is not above Bledny: nothing is saved, and only the
            // messages come back.
            return odpowiedz;
        }

        #endregion
        #region UsunOdbicie (API, WCF, INTERFACE)

        /// <summary>
        /// Usuwa podane odbicie
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <param name="pZadanie">Zadanie usunięcia odbicia</param>
        /// <returns>Odpowiedź</returns>
        public UsunOdbicieOdpowiedz UsunOdbicie(TokenLogowania pToken, UsunOdbicieZadanie pZadanie)
        {
            UsunOdbicieOdpowiedz odpowiedz = WeryfikujZadanie<UsunOdbicieOdpowiedz, UsunOdbicieZadanie>(pToken, pZadanie);

            try
            {
                #region Pobierz odbicie docelowe

                // The target entry is looked up by Gid, with selection parameters built for the
                // current user.
                ParametryWyboruOdbic parametry = new ParametryWyboruOdbic(Uzytkownik);
                parametry.Gids = new Collection<Guid> { pZadanie.Gid };
                Odbicia lista_odbic_docelowych = InformatorOdbic.Daj(parametry, Parametry.StringPolaczeniaKomax, false);

                // Zero matches or more than one match both stop the deletion with a fault.
                if (lista_odbic_docelowych.Count != 1)
                {
                    throw new FaultException(Properties.Resources.Serwis_S30);
                }

                // The target is kept as a clone. Its start time and Gid steer the deletion loop
                // below.
                Odbicie odbicie_docelowe = lista_odbic_docelowych[0].Klonuj();

                #endregion
                #region Pobierz listę odbić

                // Loads every entry of the target's employee on the target's day. These are the
                // candidates for deletion.
                parametry = new ParametryWyboruOdbic(Uzytkownik);
                parametry.NumeryEwidencyjne = new Collection<int> { odbicie_docelowe.NumerEwidencyjny };
                parametry.OkresDo = odbicie_docelowe.Dzien;
                parametry.OkresOd = odbicie_docelowe.Dzien;

                Odbicia lista_odbic_dnia = InformatorOdbic.Daj(parametry, Parametry.StringPolaczeniaKomax, false);

                // All rows belong to one day, so the real order is by start time, latest first.
                // This is what lets the loop stop at the first earlier entry.
                var lista_odbic_posortowana = lista_odbic_dnia.OrderBy(wiersz => wiersz.Dzien).ThenByDescending(wiersz => wiersz.GodzinaOd);

                #endregion
                #region Dla każdego rekordu jeżeli istnieje usuwaj od najpóźniejszego

                using (SqlConnection polaczenie = new SqlConnection(Parametry.StringPolaczeniaKomax))
                {
                    polaczenie.Open();

                    // All deletions share one transaction, so either the whole set of entries is
                    // removed or none of them is.
                    var transakcja = polaczenie.BeginTransaction();

                    try
                    {
                        foreach (Odbicie odbicie in lista_odbic_posortowana)
                        {
                            // Example with entries at 08:00, 10:00, 12:00 and 16:00 and a target
                            // at 12:00. With CzyWszystkiePozniejsze set, 16:00 and 12:00 are
                            // deleted and the loop stops at 10:00. Without the flag, only 12:00 is
                            // deleted.
                            if (odbicie.GodzinaOd > odbicie_docelowe.GodzinaOd)
                            {
                                if (pZadanie.CzyWszystkiePozniejsze)
                                    odbicie.DELETE(polaczenie, transakcja);
                            }
                            else if (odbicie.Gid == odbicie_docelowe.Gid)
                            {
                                odbicie.DELETE(polaczenie, transakcja);
                            }
                            else if (odbicie.GodzinaOd < odbicie_docelowe.GodzinaOd)
                            {
                                // Because the rows are sorted latest first, every remaining row is
                                // earlier as well. Another row with exactly the target's start
                                // time is neither deleted nor stops the loop.
                                break;
                            }
                        }

                        // The commit happens only after the loop, and Rezultat becomes true only
                        // once the commit has succeeded.
                        transakcja.Commit();

                        odpowiedz.Rezultat = true;
                    }
                    catch
                    {
                        // Any failed delete undoes every delete made so far. The exception is then
                        // rethrown to the outer catch, which sends it to the client as a fault.
                        transakcja.Rollback();
                        throw;
                    }
                    finally
                    {
                        // The transaction is disposed whether it was committed or rolled back.
                        transakcja.Dispose();
                    }
                }

                #endregion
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
    }
}
