/*
 * A Przycisk preset with DialogResult Cancel and the caption fixed to Przerwij, read-only and not
 * saved by the designer. In a modal form, clicking it closes the form with Cancel.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class PrzyciskPrzerwij : Przycisk
	{
		public PrzyciskPrzerwij() : base()
		{
			this.DialogResult = DialogResult.Cancel;
			this.Text = "Przerwij";
		}

		[DefaultValue(DialogResult.Cancel)]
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

		[DefaultValue("Przerwij"), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
