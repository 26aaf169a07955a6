/*
 * A NumericUpDown subclass that adds no behaviour of its own.
 */
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class PoleNumeryczne : NumericUpDown
	{
		public PoleNumeryczne() : base()
		{
		}
	}
}
