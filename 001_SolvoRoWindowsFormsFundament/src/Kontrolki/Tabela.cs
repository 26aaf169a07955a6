/*
 * A TableLayoutPanel subclass with no added behaviour; PoleDatyICzasu lays out its fields in one.
 */
namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public class Tabela : System.Windows.Forms.TableLayoutPanel
	{
		public Tabela() : base()
		{
		}
	}
}
