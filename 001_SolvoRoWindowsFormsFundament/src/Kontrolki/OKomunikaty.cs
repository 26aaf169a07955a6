/*
 * Shows a Komunikaty collection in a modal window whose list fills the client area. Pokaz creates,
 * configures, shows and disposes that window in a single call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public class OKomunikaty : Form
	{
		private ZaawansowanaListaKomunikatow _lista;

		private System.ComponentModel.IContainer components = null;

		public OKomunikaty() {
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor so that _lista exists before the messages are
		/// added.
		/// </summary>
		public OKomunikaty(Komunikaty pKomunikaty) : this() {
			_lista.Dodaj(pKomunikaty);
		}

		public static void Pokaz(Komunikaty pKomunikaty, string pText, IWin32Window pRodzic = null) {
			using(var o = new OKomunikaty(pKomunikaty)) {
				o.Icon = Properties.Resources.Horyzont;
				if(pRodzic != null) {
					o.StartPosition = FormStartPosition.CenterParent;
					o.ShowInTaskbar = false;
				}
				else {
					o.StartPosition = FormStartPosition.CenterScreen;
					o.ShowInTaskbar = true;
				}
				// A null title falls back to the default caption, while an empty string is kept as
				// given.
				o.Text = pText ?? "Komunikaty";
				o.ShowDialog(pRodzic);
			}
		}

		#region Dispose
		protected override void Dispose(bool disposing) {
			if(disposing && ( components != null )) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent() {
			this._lista = new SolvoRo.WindowsForms.Fundament.Kontrolki.ZaawansowanaListaKomunikatow();
			this.SuspendLayout();
			// 
			// _lista
			// 
			this._lista.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lista.Location = new System.Drawing.Point(0, 0);
			this._lista.Name = "_lista";
			this._lista.Size = new System.Drawing.Size(800, 450);
			this._lista.TabIndex = 0;
			// 
			// OKomunikaty
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this._lista);
			this.Name = "OKomunikaty";
			this.Text = "Komunikaty:";
			this.ResumeLayout(false);

		}
	}
}
