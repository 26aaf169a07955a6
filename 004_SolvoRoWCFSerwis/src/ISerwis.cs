/*
 * Declares the operations HostUslugi exposes over BasicHttpBinding at the configured address, with
 * metadata at mex. Every operation takes a TokenLogowania first, and all except Zaloguj also take
 * a request object. All operations but Wyloguj declare WyjatekPotrzebyPonownegoLogowania as a
 * fault, so clients can catch it as FaultException<WyjatekPotrzebyPonownegoLogowania>. Other
 * exceptions reach clients without details, except under Mono, where HostUslugi turns details on.
 */
using System.ServiceModel;
using SolvoRo.WCF.Serwis.Host;

namespace SolvoRo.WCF.Serwis
{
	/// <summary>
	/// No SessionMode is set and BasicHttpBinding keeps no session, so nothing ties calls together
	/// and each operation must be given the token again.
	/// </summary>
	[ServiceContract]
  public interface ISerwis
	{
		/// <summary>
		/// A FaultContract puts the fault's data contract into the WSDL; without it a client cannot
		/// read the detail and sees only a plain FaultException.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrNadgodzin.DajLimitNadgodzinOdpowiedz DajLimitNadgodzin(TokenLogowania pToken, RejestrNadgodzin.DajLimitNadgodzinZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		AkceptujDzienOdpowiedz AkceptujDzien(TokenLogowania pToken, AkceptujDzienZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrKodow.DajKodyOdpowiedz DajKody(TokenLogowania pToken, RejestrKodow.DajKodyZadanie pZadanie);

		/// <summary>
		/// Uses the same request and response types as DajNumeryDniPoNowemu, so a client chooses
		/// between the two by operation name alone.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		SolvoRo.WCF.Serwis.RejestrOdbic.DajNumeryDniOdpowiedz DajNumeryDni(SolvoRo.WCF.Serwis.TokenLogowania pToken, SolvoRo.WCF.Serwis.RejestrOdbic.DajNumeryDniZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrOdbic.DajNumeryDniOdpowiedz DajNumeryDniPoNowemu(SolvoRo.WCF.Serwis.TokenLogowania pToken, RejestrOdbic.DajNumeryDniZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrOdbic.DajOdbiciaOdpowiedz DajOdbicia(TokenLogowania pToken, RejestrOdbic.DajOdbiciaZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrOdbic.DajOdbiciaOstatniegoDniaOdpowiedz DajOdbiciaOstatniegoDnia(TokenLogowania pToken, RejestrOdbic.DajOdbiciaOstatniegoDniaZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		DajParametryDniaOdpowiedz DajParametryDnia(TokenLogowania pToken, DajParametryDniaZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		DajParametryDniOdpowiedz DajParametryDni(TokenLogowania pToken, DajParametryDniZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrPracownikow.DajPracownikowOdpowiedz DajPracownikow(TokenLogowania pToken, RejestrPracownikow.DajPracownikowZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrKierownikow.DajKierownikowOdpowiedz DajKierownikow(TokenLogowania pToken, RejestrKierownikow.DajKierownikowZadanie pZadanie);

		/// <summary>
		/// The operation is published as DajGodzineRozpoczecia although its messages are the
		/// DajRozpoczeciePracyWDniu types.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrGrafikow.DajRozpoczeciePracyWDniuOdpowiedz DajGodzineRozpoczecia(TokenLogowania pToken, RejestrGrafikow.DajRozpoczeciePracyWDniuZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrOdbic.EdytujOdbicieOdpowiedz EdytujOdbicie(TokenLogowania pToken, RejestrOdbic.EdytujOdbicieZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		KontrolujPrzeliczDzienOdpowiedz KontrolujPrzeliczDzien(TokenLogowania pToken, KontrolujPrzeliczDzienZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrOdbic.PrzetwarzajOdbicieOdpowiedz PrzetwarzajOdbicie(TokenLogowania pToken, RejestrOdbic.PrzetwarzajOdbicieZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrOdbic.UsunOdbicieOdpowiedz UsunOdbicie(TokenLogowania pToken, RejestrOdbic.UsunOdbicieZadanie pZadanie);

		/// <summary>
		/// Declares no fault contract, and the operation is not one-way, so clients still wait for
		/// the empty reply.
		/// </summary>
		[OperationContract]
		void Wyloguj(TokenLogowania pToken, WylogujZadanie pZadanie);

		/// <summary>
		/// Takes no request object, only the token.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		ZalogujOdpowiedz Zaloguj(TokenLogowania pToken);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrZgloszen.DajZgloszenieOdpowiedz DajZgloszenie(TokenLogowania pToken, RejestrZgloszen.DajZgloszenieZadanie pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		RejestrZgloszen.DajZgloszeniaOdpowiedz DajZgloszenia(TokenLogowania pToken, RejestrZgloszen.DajZgloszeniaZadanie pZadanie);

		/// <summary>
		/// Shares ZadanieEdycjiZgloszenia with EdytujZgloszenie and returns the general Odpowiedz
		/// type, as UsunZgloszenie does.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		Odpowiedz DodajZgloszenie(TokenLogowania pToken, RejestrZgloszen.ZadanieEdycjiZgloszenia pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		Odpowiedz EdytujZgloszenie(TokenLogowania pToken, RejestrZgloszen.ZadanieEdycjiZgloszenia pZadanie);

		[OperationContract]
		[FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
		Odpowiedz UsunZgloszenie(TokenLogowania pToken, RejestrZgloszen.ZadanieUsunieciaZgloszenia pZadanie);

	}
}
