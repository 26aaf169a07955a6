using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    /// <summary>
    /// Okno biblioteki o zmiennym rozmiarze.
    /// </summary>
    public class OknoZmienne : Okno
    {
        public OknoZmienne()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
        }
    }
}
