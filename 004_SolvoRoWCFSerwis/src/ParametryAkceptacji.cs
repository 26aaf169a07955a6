/*
 * Parameters for accepting a day, always built for a user passed to ParametryWyboru, which keeps
 * the result of Klonuj on that user. Values come from an AkceptujDzienZadanie or from the setters.
 * An implicit conversion turns the object into ParametryKontroliIPrzeliczenia with the same user,
 * day, number and ERCP flag, so code that expects the check-and-recalculate parameters can take
 * acceptance parameters directly.
 */
using System;

namespace SolvoRo.WCF.Serwis {
  public sealed class ParametryAkceptacji:ParametryWyboru {
    private bool _czyAktualizowacERCP = false;
    private DateTime _dzien = DateTime.Today.Date;
    private int _numerEwidencyjny = 0;

    public ParametryAkceptacji(Uzytkownik pUzytkownik) : base(pUzytkownik) { }

    /// <summary>
    /// A null request leaves today's date and zero in place; CzyAktualizowacERCP is not on the
    /// request and stays false until it is set.
    /// </summary>
    public ParametryAkceptacji(AkceptujDzienZadanie pZadanie,Uzytkownik pUzytkownik) : base(pUzytkownik) {
      if(pZadanie!=null) {
        Dzien = pZadanie.Dzien;
        NumeryEwidencyjny=pZadanie.NumeryEwidencyjny;
      }
    }

    public bool CzyAktualizowacERCP {
      get { return _czyAktualizowacERCP; }
      set { _czyAktualizowacERCP = value; }
    }

    public DateTime Dzien {
      get { return _dzien; }
      set { _dzien = value; }
    }

    public int NumeryEwidencyjny {
      get { return _numerEwidencyjny; }
      set { _numerEwidencyjny = value; }
    }

    /// <summary>
    /// A null source converts to null rather than throwing, so the user check in the base
    /// constructor is only reached with an object.
    /// </summary>
    public static implicit operator ParametryKontroliIPrzeliczenia(ParametryAkceptacji pParametry) {
      if(pParametry!=null) {
        return new ParametryKontroliIPrzeliczenia(pParametry.Uzytkownik) {
          Dzien=pParametry.Dzien,
          NumeryEwidencyjny=pParametry.NumeryEwidencyjny,
          CzyAktualizowacERCP=pParametry.CzyAktualizowacERCP
        };
      }
      return null;
    }
  }
}
