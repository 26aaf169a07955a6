using System.Runtime.Serialization;
using SolvoRo.WindowsForms.Fundament;

namespace SolvoRo.WCF.Serwis {
  [DataContract()]
  public class Odpowiedz {
    private Komunikaty _komunikaty = new Komunikaty();

    [DataMember()]
    public Komunikaty Komunikaty {
      get { return _komunikaty; }
      // Keeps this instance and passes value to ZastapKlonami, so the getter's reference never
      // changes. Deserialization skips field initialisers, so the instance may have to be made here.
      set {
        (_komunikaty ?? (_komunikaty = new Komunikaty())).ZastapKlonami(value);
      }
    }
  }

}
