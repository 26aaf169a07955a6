namespace SolvoRo.WCF.Serwis.RejestrKodow
{
  [System.Runtime.Serialization.DataContract]
  sealed public class DajKodyZadanie : Zadanie
  {
    /// <summary>
    /// Grupa kodów (K_BKODY.KODNUM), np. 51 nieobecności, 138 czynności, 140 miejsca
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public int Grupa { get; set; }
  }
}
