using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    /// <summary>
    /// Napis (etykieta) biblioteki.
    /// </summary>
    public class Napis : Label
    {
    }
}
