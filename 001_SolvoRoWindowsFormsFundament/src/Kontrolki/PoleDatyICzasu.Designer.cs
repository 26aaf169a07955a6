namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	partial class PoleDatyICzasu
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this._tabela = new SolvoRo.WindowsForms.Fundament.Kontrolki.Tabela();
			this._data = new SolvoRo.WindowsForms.Fundament.Kontrolki.PoleDaty();
			this._czas = new SolvoRo.WindowsForms.Fundament.Kontrolki.PoleCzasu();
			this._tabela.SuspendLayout();
			this.SuspendLayout();
			// 
			// _tabela
			// 
			this._tabela.AutoSize = true;
			this._tabela.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tabela.ColumnCount = 2;
			this._tabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tabela.Controls.Add(this._data, 0, 0);
			this._tabela.Controls.Add(this._czas, 1, 0);
			this._tabela.Location = new System.Drawing.Point(0, 0);
			this._tabela.Margin = new System.Windows.Forms.Padding(0);
			this._tabela.Name = "_tabela";
			this._tabela.RowCount = 1;
			this._tabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tabela.Size = new System.Drawing.Size(107, 20);
			this._tabela.TabIndex = 0;
			// 
			// _data
			// 
			this._data.FocusSelect = false;
			this._data.Location = new System.Drawing.Point(0, 0);
			this._data.Margin = new System.Windows.Forms.Padding(0);
			this._data.Name = "_data";
			this._data.Size = new System.Drawing.Size(60, 20);
			this._data.TabIndex = 0;
			this._data.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this._data.TextChanged += new System.EventHandler(this._data_TextChanged);
			// 
			// _czas
			// 
			this._czas.FocusSelect = false;
			this._czas.Location = new System.Drawing.Point(63, 0);
			this._czas.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this._czas.Name = "_czas";
			this._czas.Size = new System.Drawing.Size(44, 20);
			this._czas.TabIndex = 1;
			this._czas.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// PoleDatyICzasu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this._tabela);
			this.Name = "PoleDatyICzasu";
			this.Size = new System.Drawing.Size(107, 20);
			this.Load += new System.EventHandler(this.PoleDatyICzasu_Load);
			this._tabela.ResumeLayout(false);
			this._tabela.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private Tabela _tabela;
		private PoleDaty _data;
		private PoleCzasu _czas;
	}
}
