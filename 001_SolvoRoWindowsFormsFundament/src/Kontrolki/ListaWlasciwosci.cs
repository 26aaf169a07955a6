/*
 * PropertyGrid subclass with an empty constructor, so it adds nothing to the base grid's
 * behaviour.
 */
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    public sealed class ListaWlasciwosci : PropertyGrid
    {
        #region Konstruktor

        public ListaWlasciwosci()
        {
        }

        #endregion
    }
}
