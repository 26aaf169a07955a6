/*
 * A status strip whose Text is empty at construction, hidden from designer serialisation and shown
 * read-only in the designer.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class PasekStatusu : StatusStrip
	{
		public PasekStatusu() {
			base.Text = string.Empty;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public override string Text {
			get { return base.Text; }
		}
	}
}
