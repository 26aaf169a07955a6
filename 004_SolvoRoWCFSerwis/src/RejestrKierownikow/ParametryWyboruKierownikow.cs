/*
 * Kierownik selection parameters; they only pass the user to the base.
 */
namespace SolvoRo.WCF.Serwis.RejestrKierownikow
{
  public class ParametryWyboruKierownikow : ParametryWyboru
  {
    public ParametryWyboruKierownikow(Uzytkownik pUzytkownik) :
      base(pUzytkownik) { }
  }
}
