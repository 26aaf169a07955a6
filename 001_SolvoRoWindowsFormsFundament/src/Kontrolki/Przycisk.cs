/*
 * A Button anchored to the bottom and right edges by default; the matching DefaultValue means the
 * designer saves only other anchors.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public class Przycisk : Button
	{
		public Przycisk() : base()
		{
			this.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		}

		[DefaultValue(AnchorStyles.Bottom | AnchorStyles.Right)]
		public override AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}
	}
}
