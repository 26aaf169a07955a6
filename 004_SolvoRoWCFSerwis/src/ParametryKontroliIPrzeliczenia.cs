/*
 * Parameters for checking and recalculating a day, built for a user through ParametryWyboru,
 * filled from a KontrolujPrzeliczDzienZadanie or through the setters, and also produced from
 * ParametryAkceptacji by that class's implicit conversion.
 */
using System;

namespace SolvoRo.WCF.Serwis {
  public sealed class ParametryKontroliIPrzeliczenia:ParametryWyboru {
    private bool _czyAktualizowacERCP = false;
    private DateTime _dzien = DateTime.Today.Date;
    private int _numerEwidencyjny = 0;

    public ParametryKontroliIPrzeliczenia(Uzytkownik pUzytkownik) : base(pUzytkownik) { }

    /// <summary>
    /// Only Dzien and NumeryEwidencyjny come from the request, and a null request keeps the
    /// defaults; CzyAktualizowacERCP stays false unless it is set afterwards.
    /// </summary>
    public ParametryKontroliIPrzeliczenia(KontrolujPrzeliczDzienZadanie pZadanie,Uzytkownik pUzytkownik) : base(pUzytkownik) {
      if(pZadanie!=null) {
        Dzien = pZadanie.Dzien;
        NumeryEwidencyjny=pZadanie.NumeryEwidencyjny;
      }
    }

    public DateTime Dzien {
      get { return _dzien; }
      set { _dzien = value; }
    }

    public bool CzyAktualizowacERCP {
      get { return _czyAktualizowacERCP; }
      set { _czyAktualizowacERCP = value; }
    }

    public int NumeryEwidencyjny {
      get { return _numerEwidencyjny; }
      set { _numerEwidencyjny = value; }
    }
  }
}
