/*
 * Value type carrying four independent on/off flags that tune how an operation is carried out.
 * Every flag defaults to false, so default(ParametryWykonania) and Domyslne are the same. Static
 * presets give ready-made combinations.
 */
namespace SolvoRo.WCF.Host;



public struct ParametryWykonania
{
        
        private bool _cichyTryb;
        
        private bool _nieNotuj;
        
        private bool _nieWysylaj;
        
        private bool _throw;
        
        public bool CichyTryb
        {
                get => _cichyTryb;
                set => _cichyTryb = value;
        }

        /// <summary>
        /// A new struct each time, with all four flags false.
        /// </summary>
        public static ParametryWykonania Domyslne => new ParametryWykonania();
        
        /// <summary>
        /// Preset that turns on CichyTryb and NieWysylaj and leaves NieNotuj and Throw false.
        /// </summary>
        public static ParametryWykonania WCichymTrybieBezWysylki => new ParametryWykonania { CichyTryb = true, NieWysylaj = true };

        public bool NieNotuj
        {
                get => _nieNotuj;
                set => _nieNotuj = value;
        }

        public bool NieWysylaj
        {
                get => _nieWysylaj;
                set => _nieWysylaj = value;
        }

        public bool Throw
        {
            get => _throw;
            set => _throw = value;
        }

}
