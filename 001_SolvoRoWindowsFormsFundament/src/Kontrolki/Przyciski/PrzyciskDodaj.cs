using System.ComponentModel;


namespace SolvoRo.WindowsForms.Fundament.Kontrolki.Przyciski
{
    /// <summary>
    /// Przycisk służący do realizacji operacji typu <i>Dodaj</i> w aplikacji.
    /// </summary>
    public sealed class PrzyciskDodaj : Przycisk
    {


        /// <summary>
        /// Inicjuje nową instancję typu <see cref="PrzyciskDodaj"/>.
        /// </summary>
        public PrzyciskDodaj()
            : base()
        {
            // Text is hidden from designer serialization and read-only in the property grid, so
            // this assignment is the only source of the caption. DefaultValue on Text must stay
            // equal to it.
            Text = "Dodaj";
        }


        /// <summary>
        /// Pobiera i ustawia tekst przycisku.
        /// </summary>
        /// <remarks>
        /// Właściwość nie jest dostępna do modyfikacji, a jej odziedziczony opis/znaczenie nie jest
        /// zachowany.
        /// </remarks>
        [DefaultValue("Dodaj")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public override string Text
        {
            get => base.Text;
            set => base.Text = value;
        }


    }
}
