/*
 * Base for parameter objects: it requires a user, throwing ArgumentNullException on null, and
 * exposes the result of that user's Klonuj as read-only.
 */
namespace SolvoRo.WCF.Serwis {
  public class ParametryWyboru {
    private Uzytkownik _uzytkownik = null;

    public ParametryWyboru(Uzytkownik pUzytkownik) {
      if(pUzytkownik==null)throw new System.ArgumentNullException("pUzytkownik","Użytkownik musi zostać przekazany parametrem");
      _uzytkownik=pUzytkownik.Klonuj();
    }

    public Uzytkownik Uzytkownik {
      get { return _uzytkownik; }
    }
  }
}
