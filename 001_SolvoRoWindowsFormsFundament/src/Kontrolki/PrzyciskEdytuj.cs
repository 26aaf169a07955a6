/*
 * A Przycisk whose caption is fixed to Edytuj, read-only in the designer and not saved; it sets no
 * DialogResult.
 */
using System.ComponentModel;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class PrzyciskEdytuj : Przycisk
	{
		public PrzyciskEdytuj()
			: base()
		{
			this.Text = "Edytuj";
		}

		[DefaultValue("Edytuj"), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
	}
}
