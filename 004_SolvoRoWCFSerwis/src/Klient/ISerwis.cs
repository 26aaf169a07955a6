// Client side of the service contract, as a service reference generates it beside SerwisClient:
// the operations of SolvoRo.WCF.Serwis.ISerwis with their Task-based twins.
namespace SolvoRo.WindowsForms.Fundament.Serwis
{
    using SolvoRo.WCF.Serwis;
    using SolvoRo.WCF.Serwis.RejestrGrafikow;
    using SolvoRo.WCF.Serwis.RejestrKierownikow;
    using SolvoRo.WCF.Serwis.RejestrKodow;
    using SolvoRo.WCF.Serwis.RejestrNadgodzin;
    using SolvoRo.WCF.Serwis.RejestrOdbic;
    using SolvoRo.WCF.Serwis.RejestrPracownikow;
    using SolvoRo.WCF.Serwis.RejestrZgloszen;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(Namespace = "http://tempuri.org/", Name = "ISerwis")]
    public interface ISerwis
    {
        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajLimitNadgodzin", ReplyAction = "http://tempuri.org/ISerwis/DajLimitNadgodzinResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajLimitNadgodzinOdpowiedz DajLimitNadgodzin(TokenLogowania pToken, DajLimitNadgodzinZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajLimitNadgodzin", ReplyAction = "http://tempuri.org/ISerwis/DajLimitNadgodzinResponse")]
        System.Threading.Tasks.Task<DajLimitNadgodzinOdpowiedz> DajLimitNadgodzinAsync(TokenLogowania pToken, DajLimitNadgodzinZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/AkceptujDzien", ReplyAction = "http://tempuri.org/ISerwis/AkceptujDzienResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        AkceptujDzienOdpowiedz AkceptujDzien(TokenLogowania pToken, AkceptujDzienZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/AkceptujDzien", ReplyAction = "http://tempuri.org/ISerwis/AkceptujDzienResponse")]
        System.Threading.Tasks.Task<AkceptujDzienOdpowiedz> AkceptujDzienAsync(TokenLogowania pToken, AkceptujDzienZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajKody", ReplyAction = "http://tempuri.org/ISerwis/DajKodyResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajKodyOdpowiedz DajKody(TokenLogowania pToken, DajKodyZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajKody", ReplyAction = "http://tempuri.org/ISerwis/DajKodyResponse")]
        System.Threading.Tasks.Task<DajKodyOdpowiedz> DajKodyAsync(TokenLogowania pToken, DajKodyZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajNumeryDni", ReplyAction = "http://tempuri.org/ISerwis/DajNumeryDniResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajNumeryDniOdpowiedz DajNumeryDni(TokenLogowania pToken, DajNumeryDniZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajNumeryDni", ReplyAction = "http://tempuri.org/ISerwis/DajNumeryDniResponse")]
        System.Threading.Tasks.Task<DajNumeryDniOdpowiedz> DajNumeryDniAsync(TokenLogowania pToken, DajNumeryDniZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajNumeryDniPoNowemu", ReplyAction = "http://tempuri.org/ISerwis/DajNumeryDniPoNowemuResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajNumeryDniOdpowiedz DajNumeryDniPoNowemu(TokenLogowania pToken, DajNumeryDniZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajNumeryDniPoNowemu", ReplyAction = "http://tempuri.org/ISerwis/DajNumeryDniPoNowemuResponse")]
        System.Threading.Tasks.Task<DajNumeryDniOdpowiedz> DajNumeryDniPoNowemuAsync(TokenLogowania pToken, DajNumeryDniZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajOdbicia", ReplyAction = "http://tempuri.org/ISerwis/DajOdbiciaResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajOdbiciaOdpowiedz DajOdbicia(TokenLogowania pToken, DajOdbiciaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajOdbicia", ReplyAction = "http://tempuri.org/ISerwis/DajOdbiciaResponse")]
        System.Threading.Tasks.Task<DajOdbiciaOdpowiedz> DajOdbiciaAsync(TokenLogowania pToken, DajOdbiciaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajOdbiciaOstatniegoDnia", ReplyAction = "http://tempuri.org/ISerwis/DajOdbiciaOstatniegoDniaResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajOdbiciaOstatniegoDniaOdpowiedz DajOdbiciaOstatniegoDnia(TokenLogowania pToken, DajOdbiciaOstatniegoDniaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajOdbiciaOstatniegoDnia", ReplyAction = "http://tempuri.org/ISerwis/DajOdbiciaOstatniegoDniaResponse")]
        System.Threading.Tasks.Task<DajOdbiciaOstatniegoDniaOdpowiedz> DajOdbiciaOstatniegoDniaAsync(TokenLogowania pToken, DajOdbiciaOstatniegoDniaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajParametryDnia", ReplyAction = "http://tempuri.org/ISerwis/DajParametryDniaResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajParametryDniaOdpowiedz DajParametryDnia(TokenLogowania pToken, DajParametryDniaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajParametryDnia", ReplyAction = "http://tempuri.org/ISerwis/DajParametryDniaResponse")]
        System.Threading.Tasks.Task<DajParametryDniaOdpowiedz> DajParametryDniaAsync(TokenLogowania pToken, DajParametryDniaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajParametryDni", ReplyAction = "http://tempuri.org/ISerwis/DajParametryDniResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajParametryDniOdpowiedz DajParametryDni(TokenLogowania pToken, DajParametryDniZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajParametryDni", ReplyAction = "http://tempuri.org/ISerwis/DajParametryDniResponse")]
        System.Threading.Tasks.Task<DajParametryDniOdpowiedz> DajParametryDniAsync(TokenLogowania pToken, DajParametryDniZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajPracownikow", ReplyAction = "http://tempuri.org/ISerwis/DajPracownikowResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajPracownikowOdpowiedz DajPracownikow(TokenLogowania pToken, DajPracownikowZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajPracownikow", ReplyAction = "http://tempuri.org/ISerwis/DajPracownikowResponse")]
        System.Threading.Tasks.Task<DajPracownikowOdpowiedz> DajPracownikowAsync(TokenLogowania pToken, DajPracownikowZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajKierownikow", ReplyAction = "http://tempuri.org/ISerwis/DajKierownikowResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajKierownikowOdpowiedz DajKierownikow(TokenLogowania pToken, DajKierownikowZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajKierownikow", ReplyAction = "http://tempuri.org/ISerwis/DajKierownikowResponse")]
        System.Threading.Tasks.Task<DajKierownikowOdpowiedz> DajKierownikowAsync(TokenLogowania pToken, DajKierownikowZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajGodzineRozpoczecia", ReplyAction = "http://tempuri.org/ISerwis/DajGodzineRozpoczeciaResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajRozpoczeciePracyWDniuOdpowiedz DajGodzineRozpoczecia(TokenLogowania pToken, DajRozpoczeciePracyWDniuZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajGodzineRozpoczecia", ReplyAction = "http://tempuri.org/ISerwis/DajGodzineRozpoczeciaResponse")]
        System.Threading.Tasks.Task<DajRozpoczeciePracyWDniuOdpowiedz> DajGodzineRozpoczeciaAsync(TokenLogowania pToken, DajRozpoczeciePracyWDniuZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/EdytujOdbicie", ReplyAction = "http://tempuri.org/ISerwis/EdytujOdbicieResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        EdytujOdbicieOdpowiedz EdytujOdbicie(TokenLogowania pToken, EdytujOdbicieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/EdytujOdbicie", ReplyAction = "http://tempuri.org/ISerwis/EdytujOdbicieResponse")]
        System.Threading.Tasks.Task<EdytujOdbicieOdpowiedz> EdytujOdbicieAsync(TokenLogowania pToken, EdytujOdbicieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/KontrolujPrzeliczDzien", ReplyAction = "http://tempuri.org/ISerwis/KontrolujPrzeliczDzienResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        KontrolujPrzeliczDzienOdpowiedz KontrolujPrzeliczDzien(TokenLogowania pToken, KontrolujPrzeliczDzienZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/KontrolujPrzeliczDzien", ReplyAction = "http://tempuri.org/ISerwis/KontrolujPrzeliczDzienResponse")]
        System.Threading.Tasks.Task<KontrolujPrzeliczDzienOdpowiedz> KontrolujPrzeliczDzienAsync(TokenLogowania pToken, KontrolujPrzeliczDzienZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/PrzetwarzajOdbicie", ReplyAction = "http://tempuri.org/ISerwis/PrzetwarzajOdbicieResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        PrzetwarzajOdbicieOdpowiedz PrzetwarzajOdbicie(TokenLogowania pToken, PrzetwarzajOdbicieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/PrzetwarzajOdbicie", ReplyAction = "http://tempuri.org/ISerwis/PrzetwarzajOdbicieResponse")]
        System.Threading.Tasks.Task<PrzetwarzajOdbicieOdpowiedz> PrzetwarzajOdbicieAsync(TokenLogowania pToken, PrzetwarzajOdbicieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/UsunOdbicie", ReplyAction = "http://tempuri.org/ISerwis/UsunOdbicieResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        UsunOdbicieOdpowiedz UsunOdbicie(TokenLogowania pToken, UsunOdbicieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/UsunOdbicie", ReplyAction = "http://tempuri.org/ISerwis/UsunOdbicieResponse")]
        System.Threading.Tasks.Task<UsunOdbicieOdpowiedz> UsunOdbicieAsync(TokenLogowania pToken, UsunOdbicieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/Wyloguj", ReplyAction = "http://tempuri.org/ISerwis/WylogujResponse")]
        void Wyloguj(TokenLogowania pToken, WylogujZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/Wyloguj", ReplyAction = "http://tempuri.org/ISerwis/WylogujResponse")]
        System.Threading.Tasks.Task WylogujAsync(TokenLogowania pToken, WylogujZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/Zaloguj", ReplyAction = "http://tempuri.org/ISerwis/ZalogujResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        ZalogujOdpowiedz Zaloguj(TokenLogowania pToken);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/Zaloguj", ReplyAction = "http://tempuri.org/ISerwis/ZalogujResponse")]
        System.Threading.Tasks.Task<ZalogujOdpowiedz> ZalogujAsync(TokenLogowania pToken);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/DajZgloszenieResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajZgloszenieOdpowiedz DajZgloszenie(TokenLogowania pToken, DajZgloszenieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/DajZgloszenieResponse")]
        System.Threading.Tasks.Task<DajZgloszenieOdpowiedz> DajZgloszenieAsync(TokenLogowania pToken, DajZgloszenieZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajZgloszenia", ReplyAction = "http://tempuri.org/ISerwis/DajZgloszeniaResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        DajZgloszeniaOdpowiedz DajZgloszenia(TokenLogowania pToken, DajZgloszeniaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DajZgloszenia", ReplyAction = "http://tempuri.org/ISerwis/DajZgloszeniaResponse")]
        System.Threading.Tasks.Task<DajZgloszeniaOdpowiedz> DajZgloszeniaAsync(TokenLogowania pToken, DajZgloszeniaZadanie pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DodajZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/DodajZgloszenieResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        Odpowiedz DodajZgloszenie(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/DodajZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/DodajZgloszenieResponse")]
        System.Threading.Tasks.Task<Odpowiedz> DodajZgloszenieAsync(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/EdytujZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/EdytujZgloszenieResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        Odpowiedz EdytujZgloszenie(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/EdytujZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/EdytujZgloszenieResponse")]
        System.Threading.Tasks.Task<Odpowiedz> EdytujZgloszenieAsync(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/UsunZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/UsunZgloszenieResponse")]
        [System.ServiceModel.FaultContract(typeof(WyjatekPotrzebyPonownegoLogowania))]
        Odpowiedz UsunZgloszenie(TokenLogowania pToken, ZadanieUsunieciaZgloszenia pZadanie);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/ISerwis/UsunZgloszenie", ReplyAction = "http://tempuri.org/ISerwis/UsunZgloszenieResponse")]
        System.Threading.Tasks.Task<Odpowiedz> UsunZgloszenieAsync(TokenLogowania pToken, ZadanieUsunieciaZgloszenia pZadanie);
    }
}
