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

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SerwisClient : System.ServiceModel.ClientBase<ISerwis>, ISerwis
    {

        public SerwisClient()
        {
        }

        public SerwisClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public SerwisClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SerwisClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SerwisClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public DajLimitNadgodzinOdpowiedz DajLimitNadgodzin(TokenLogowania pToken, DajLimitNadgodzinZadanie pZadanie)
        {
            return base.Channel.DajLimitNadgodzin(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajLimitNadgodzinOdpowiedz> DajLimitNadgodzinAsync(TokenLogowania pToken, DajLimitNadgodzinZadanie pZadanie)
        {
            return base.Channel.DajLimitNadgodzinAsync(pToken, pZadanie);
        }

        public AkceptujDzienOdpowiedz AkceptujDzien(TokenLogowania pToken, AkceptujDzienZadanie pZadanie)
        {
            return base.Channel.AkceptujDzien(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<AkceptujDzienOdpowiedz> AkceptujDzienAsync(TokenLogowania pToken, AkceptujDzienZadanie pZadanie)
        {
            return base.Channel.AkceptujDzienAsync(pToken, pZadanie);
        }

        public DajKodyOdpowiedz DajKody(TokenLogowania pToken, DajKodyZadanie pZadanie)
        {
            return base.Channel.DajKody(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajKodyOdpowiedz> DajKodyAsync(TokenLogowania pToken, DajKodyZadanie pZadanie)
        {
            return base.Channel.DajKodyAsync(pToken, pZadanie);
        }

        public DajNumeryDniOdpowiedz DajNumeryDni(TokenLogowania pToken, DajNumeryDniZadanie pZadanie)
        {
            return base.Channel.DajNumeryDni(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajNumeryDniOdpowiedz> DajNumeryDniAsync(TokenLogowania pToken, DajNumeryDniZadanie pZadanie)
        {
            return base.Channel.DajNumeryDniAsync(pToken, pZadanie);
        }

        public DajNumeryDniOdpowiedz DajNumeryDniPoNowemu(TokenLogowania pToken, DajNumeryDniZadanie pZadanie)
        {
            return base.Channel.DajNumeryDniPoNowemu(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajNumeryDniOdpowiedz> DajNumeryDniPoNowemuAsync(TokenLogowania pToken, DajNumeryDniZadanie pZadanie)
        {
            return base.Channel.DajNumeryDniPoNowemuAsync(pToken, pZadanie);
        }

        public DajOdbiciaOdpowiedz DajOdbicia(TokenLogowania pToken, DajOdbiciaZadanie pZadanie)
        {
            return base.Channel.DajOdbicia(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajOdbiciaOdpowiedz> DajOdbiciaAsync(TokenLogowania pToken, DajOdbiciaZadanie pZadanie)
        {
            return base.Channel.DajOdbiciaAsync(pToken, pZadanie);
        }

        public DajOdbiciaOstatniegoDniaOdpowiedz DajOdbiciaOstatniegoDnia(TokenLogowania pToken, DajOdbiciaOstatniegoDniaZadanie pZadanie)
        {
            return base.Channel.DajOdbiciaOstatniegoDnia(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajOdbiciaOstatniegoDniaOdpowiedz> DajOdbiciaOstatniegoDniaAsync(TokenLogowania pToken, DajOdbiciaOstatniegoDniaZadanie pZadanie)
        {
            return base.Channel.DajOdbiciaOstatniegoDniaAsync(pToken, pZadanie);
        }

        public DajParametryDniaOdpowiedz DajParametryDnia(TokenLogowania pToken, DajParametryDniaZadanie pZadanie)
        {
            return base.Channel.DajParametryDnia(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajParametryDniaOdpowiedz> DajParametryDniaAsync(TokenLogowania pToken, DajParametryDniaZadanie pZadanie)
        {
            return base.Channel.DajParametryDniaAsync(pToken, pZadanie);
        }

        public DajParametryDniOdpowiedz DajParametryDni(TokenLogowania pToken, DajParametryDniZadanie pZadanie)
        {
            return base.Channel.DajParametryDni(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajParametryDniOdpowiedz> DajParametryDniAsync(TokenLogowania pToken, DajParametryDniZadanie pZadanie)
        {
            return base.Channel.DajParametryDniAsync(pToken, pZadanie);
        }

        public DajPracownikowOdpowiedz DajPracownikow(TokenLogowania pToken, DajPracownikowZadanie pZadanie)
        {
            return base.Channel.DajPracownikow(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajPracownikowOdpowiedz> DajPracownikowAsync(TokenLogowania pToken, DajPracownikowZadanie pZadanie)
        {
            return base.Channel.DajPracownikowAsync(pToken, pZadanie);
        }

        public DajKierownikowOdpowiedz DajKierownikow(TokenLogowania pToken, DajKierownikowZadanie pZadanie)
        {
            return base.Channel.DajKierownikow(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajKierownikowOdpowiedz> DajKierownikowAsync(TokenLogowania pToken, DajKierownikowZadanie pZadanie)
        {
            return base.Channel.DajKierownikowAsync(pToken, pZadanie);
        }

        public DajRozpoczeciePracyWDniuOdpowiedz DajGodzineRozpoczecia(TokenLogowania pToken, DajRozpoczeciePracyWDniuZadanie pZadanie)
        {
            return base.Channel.DajGodzineRozpoczecia(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajRozpoczeciePracyWDniuOdpowiedz> DajGodzineRozpoczeciaAsync(TokenLogowania pToken, DajRozpoczeciePracyWDniuZadanie pZadanie)
        {
            return base.Channel.DajGodzineRozpoczeciaAsync(pToken, pZadanie);
        }

        public EdytujOdbicieOdpowiedz EdytujOdbicie(TokenLogowania pToken, EdytujOdbicieZadanie pZadanie)
        {
            return base.Channel.EdytujOdbicie(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<EdytujOdbicieOdpowiedz> EdytujOdbicieAsync(TokenLogowania pToken, EdytujOdbicieZadanie pZadanie)
        {
            return base.Channel.EdytujOdbicieAsync(pToken, pZadanie);
        }

        public KontrolujPrzeliczDzienOdpowiedz KontrolujPrzeliczDzien(TokenLogowania pToken, KontrolujPrzeliczDzienZadanie pZadanie)
        {
            return base.Channel.KontrolujPrzeliczDzien(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<KontrolujPrzeliczDzienOdpowiedz> KontrolujPrzeliczDzienAsync(TokenLogowania pToken, KontrolujPrzeliczDzienZadanie pZadanie)
        {
            return base.Channel.KontrolujPrzeliczDzienAsync(pToken, pZadanie);
        }

        public PrzetwarzajOdbicieOdpowiedz PrzetwarzajOdbicie(TokenLogowania pToken, PrzetwarzajOdbicieZadanie pZadanie)
        {
            return base.Channel.PrzetwarzajOdbicie(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<PrzetwarzajOdbicieOdpowiedz> PrzetwarzajOdbicieAsync(TokenLogowania pToken, PrzetwarzajOdbicieZadanie pZadanie)
        {
            return base.Channel.PrzetwarzajOdbicieAsync(pToken, pZadanie);
        }

        public UsunOdbicieOdpowiedz UsunOdbicie(TokenLogowania pToken, UsunOdbicieZadanie pZadanie)
        {
            return base.Channel.UsunOdbicie(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<UsunOdbicieOdpowiedz> UsunOdbicieAsync(TokenLogowania pToken, UsunOdbicieZadanie pZadanie)
        {
            return base.Channel.UsunOdbicieAsync(pToken, pZadanie);
        }

        public void Wyloguj(TokenLogowania pToken, WylogujZadanie pZadanie)
        {
            base.Channel.Wyloguj(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task WylogujAsync(TokenLogowania pToken, WylogujZadanie pZadanie)
        {
            return base.Channel.WylogujAsync(pToken, pZadanie);
        }

        public ZalogujOdpowiedz Zaloguj(TokenLogowania pToken)
        {
            return base.Channel.Zaloguj(pToken);
        }

        public System.Threading.Tasks.Task<ZalogujOdpowiedz> ZalogujAsync(TokenLogowania pToken)
        {
            return base.Channel.ZalogujAsync(pToken);
        }

        public DajZgloszenieOdpowiedz DajZgloszenie(TokenLogowania pToken, DajZgloszenieZadanie pZadanie)
        {
            return base.Channel.DajZgloszenie(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajZgloszenieOdpowiedz> DajZgloszenieAsync(TokenLogowania pToken, DajZgloszenieZadanie pZadanie)
        {
            return base.Channel.DajZgloszenieAsync(pToken, pZadanie);
        }

        public DajZgloszeniaOdpowiedz DajZgloszenia(TokenLogowania pToken, DajZgloszeniaZadanie pZadanie)
        {
            return base.Channel.DajZgloszenia(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<DajZgloszeniaOdpowiedz> DajZgloszeniaAsync(TokenLogowania pToken, DajZgloszeniaZadanie pZadanie)
        {
            return base.Channel.DajZgloszeniaAsync(pToken, pZadanie);
        }

        public Odpowiedz DodajZgloszenie(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie)
        {
            return base.Channel.DodajZgloszenie(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<Odpowiedz> DodajZgloszenieAsync(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie)
        {
            return base.Channel.DodajZgloszenieAsync(pToken, pZadanie);
        }

        public Odpowiedz EdytujZgloszenie(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie)
        {
            return base.Channel.EdytujZgloszenie(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<Odpowiedz> EdytujZgloszenieAsync(TokenLogowania pToken, ZadanieEdycjiZgloszenia pZadanie)
        {
            return base.Channel.EdytujZgloszenieAsync(pToken, pZadanie);
        }

        public Odpowiedz UsunZgloszenie(TokenLogowania pToken, ZadanieUsunieciaZgloszenia pZadanie)
        {
            return base.Channel.UsunZgloszenie(pToken, pZadanie);
        }

        public System.Threading.Tasks.Task<Odpowiedz> UsunZgloszenieAsync(TokenLogowania pToken, ZadanieUsunieciaZgloszenia pZadanie)
        {
            return base.Channel.UsunZgloszenieAsync(pToken, pZadanie);
        }
    }
}
