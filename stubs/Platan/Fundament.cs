// Stand-in for the outside library whose namespaces start with Platan, written from its callers in
// this project (004 Integracja/PrzetwarzanieKartAllalix.cs): the licence choice, the instance and
// the log entry, as the plain holders their callers use. A licence choice grants nothing and checks
// nothing; a log entry is only held (its caller never saves it).
using System;

namespace Platan.Fundament
{
    public enum SymbolePrzedsiebiorstw
    {
        ALLALIX
    }

    public static class Licencje
    {
        private static SymbolePrzedsiebiorstw? _aktywnaLicencja;

        public static void UstawAktywnaLicencje(SymbolePrzedsiebiorstw pSymbol) => _aktywnaLicencja = pSymbol;
    }
}

namespace Platan.Fundament.RejestrInstancji
{
    /// <summary>A database instance: a name and the connection string the library's readers open.</summary>
    public sealed class Instancja
    {
        public string Nazwa { get; set; } = string.Empty;

        public string StringPolaczenia { get; set; } = string.Empty;
    }

    public static class InformatorInstancji
    {
        private static Instancja _aktywna;

        public static void UstawAktywna(Instancja pInstancja) => _aktywna = pInstancja;
    }
}

namespace Platan.Fundament.RejestrZdarzen
{
    public enum RodzajeWpisow
    {
        Informacja
    }

    /// <summary>A log entry: its id, kind and title, and a text its caller appends to.</summary>
    public sealed class WpisDziennika
    {
        public WpisDziennika(Guid pGid, RodzajeWpisow pRodzaj, string pTytul)
        {
            Gid = pGid;
            Rodzaj = pRodzaj;
            Tytul = pTytul;
        }

        public Guid Gid { get; }

        public RodzajeWpisow Rodzaj { get; }

        public string Tytul { get; }

        public string Tresc { get; set; } = string.Empty;
    }
}
