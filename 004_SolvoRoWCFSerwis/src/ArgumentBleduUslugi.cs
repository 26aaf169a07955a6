/*
 * Event argument that carries a service error; the constructor rejects a null exception, so e is
 * never null.
 */
using System;

namespace SolvoRo.WCF.Serwis
{
    public sealed class ArgumentBleduUslugi : EventArgs
    {
        private Exception _e = null;

        public ArgumentBleduUslugi(Exception e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e), "Błąd nie został przekazany parametrem");

            //--
            _e = e;
        }

        public Exception e
        {
            get { return _e; }
        }
    }
}
