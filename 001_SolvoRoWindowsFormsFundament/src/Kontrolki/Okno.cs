using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    /// <summary>
    /// Okno podstawowe biblioteki: formularz o stałym rozmiarze.
    /// </summary>
    public class Okno : Form
    {
        public Okno()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }
    }
}
