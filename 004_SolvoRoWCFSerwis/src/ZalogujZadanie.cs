namespace SolvoRo.WCF.Serwis
{
    /// <summary>
    /// Login request with no members of its own; unlike the other requests it has no DataContract
    /// attribute.
    /// </summary>
    public sealed class ZalogujZadanie : Zadanie { }
}
