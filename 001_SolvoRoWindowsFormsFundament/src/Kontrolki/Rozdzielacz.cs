/*
 * A Splitter subclass that adds no behaviour of its own.
 */
namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class Rozdzielacz : System.Windows.Forms.Splitter
	{
		public Rozdzielacz() : base()
		{
		}
	}
}
