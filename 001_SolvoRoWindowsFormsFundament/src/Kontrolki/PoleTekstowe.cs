/*
 * A TextBox subclass that adds no behaviour of its own.
 */
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class PoleTekstowe : TextBox
	{
		public PoleTekstowe() : base()
		{
		}
	}
}
