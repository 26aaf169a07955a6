using System.Windows.Forms;


namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    /// <summary>
    /// Reprezentuje zaznaczenie.
    /// </summary>
    public sealed class Zaznaczenie
        : CheckBox
    {


        /// <summary>
        /// Inicjuje nową instancję kontrolki typu <see cref="Zaznaczenie"/>.
        /// </summary>
        public Zaznaczenie()
            : base()
        {
        }


    }
}
