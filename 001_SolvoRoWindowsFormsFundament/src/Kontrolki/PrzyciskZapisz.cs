/*
 * A Przycisk preset with DialogResult OK and the caption fixed to Zapisz, read-only and not saved
 * by the designer. In a modal form, clicking it closes the form with OK.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class PrzyciskZapisz : Przycisk
	{
		public PrzyciskZapisz() : base()
		{
			this.DialogResult = DialogResult.OK;
			this.Text = "Zapisz";
		}

		[DefaultValue(DialogResult.OK)]
		public override DialogResult DialogResult
		{
			get
			{
				return base.DialogResult;
			}
			set
			{
				base.DialogResult = value;
			}
		}

		[DefaultValue("Zapisz"), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
