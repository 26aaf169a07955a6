/*
 * A Tabela subclass that adds no behaviour of its own.
 */
namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class TabelaPrzyciskow : Tabela
	{
		public TabelaPrzyciskow() : base()
		{
		}
	}
}
