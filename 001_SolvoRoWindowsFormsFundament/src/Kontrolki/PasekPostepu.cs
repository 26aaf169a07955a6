/*
 * A progress bar that starts in Continuous style. Style is redeclared so the designer treats
 * Continuous as its default.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public sealed class PasekPostepu : ProgressBar
	{
		public PasekPostepu() {
			base.Style = ProgressBarStyle.Continuous;
		}

		[DefaultValue(ProgressBarStyle.Continuous)]
		public new ProgressBarStyle Style {
			get { return base.Style; }
			set { base.Style = value; }
		}
	}
}
