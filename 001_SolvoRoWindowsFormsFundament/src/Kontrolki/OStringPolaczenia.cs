/*
 * Edits a SQL Server connection string by showing a SqlConnectionStringBuilder in a property list.
 * StringPolaczenia reads the current text back from the builder, and each edit made in the list is
 * forwarded through ZmienionoWlasciwoscStringuPolaczenia. Only the two parameterised constructors
 * bind the list and set the Save and Cancel buttons.
 */
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public class OStringPolaczenia : OknoZmienne
	{
		TabelaPrzyciskow _dolnaTabela;
		PrzyciskZapisz _zapiszPrzycisk;
		PrzyciskAnuluj _anulujPrzycisk;
		ListaWlasciwosci _wlasciwosci;

		public event PropertyValueChangedEventHandler ZmienionoWlasciwoscStringuPolaczenia;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SqlConnectionStringBuilder Budowniczy {
			get { return _budowniczy; }
		}

		SqlConnectionStringBuilder _budowniczy = new SqlConnectionStringBuilder();

		[Category("Empiria"), DefaultValue(""), Description("String połączenia z bazą danych"), DisplayName("String połączenia"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public string StringPolaczenia {
			get { return _budowniczy.ConnectionString; }
		}

		public OStringPolaczenia() {
			InitializeComponent();
		}

		/// <summary>
		/// The list edits the caller's builder object itself, so the caller sees the changes
		/// directly. A null argument gets a fresh builder.
		/// </summary>
		public OStringPolaczenia(SqlConnectionStringBuilder pBudowniczy) : this() {
			_budowniczy = pBudowniczy ?? new SqlConnectionStringBuilder();
			_wlasciwosci.SelectedObject = _budowniczy;
			this.AcceptButton = _zapiszPrzycisk;
			this.CancelButton = _anulujPrzycisk;
			// The list, not this window, is passed on as the sender.
			_wlasciwosci.PropertyValueChanged += (s, e) => ZmienionoWlasciwoscStringuPolaczenia?.Invoke(s, e);
		}

		/// <summary>
		/// A string the builder cannot parse, such as one with an unknown keyword, is dropped
		/// without notice and the dialog starts from an empty builder.
		/// </summary>
		public OStringPolaczenia(string pStringPolaczenia) : this() {
			try {
				_budowniczy = new SqlConnectionStringBuilder(pStringPolaczenia);
			}
			catch {
				_budowniczy = new SqlConnectionStringBuilder();
			}
			_wlasciwosci.SelectedObject = _budowniczy;
			this.AcceptButton = _zapiszPrzycisk;
			this.CancelButton = _anulujPrzycisk;
			_wlasciwosci.PropertyValueChanged += (s, e) => ZmienionoWlasciwoscStringuPolaczenia?.Invoke(s, e);
		}

		#region Dispose
		protected override void Dispose(bool disposing) {
			if(disposing && ( components != null )) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent() {
			this._dolnaTabela = new SolvoRo.WindowsForms.Fundament.Kontrolki.TabelaPrzyciskow();
			this._zapiszPrzycisk = new SolvoRo.WindowsForms.Fundament.Kontrolki.PrzyciskZapisz();
			this._anulujPrzycisk = new SolvoRo.WindowsForms.Fundament.Kontrolki.PrzyciskAnuluj();
			this._wlasciwosci = new SolvoRo.WindowsForms.Fundament.Kontrolki.ListaWlasciwosci();
			this._dolnaTabela.SuspendLayout();
			this.SuspendLayout();
			// 
			// _dolnaTabela
			// 
			this._dolnaTabela.AutoSize = true;
			this._dolnaTabela.ColumnCount = 2;
			this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dolnaTabela.Controls.Add(this._zapiszPrzycisk, 0, 0);
			this._dolnaTabela.Controls.Add(this._anulujPrzycisk, 1, 0);
			this._dolnaTabela.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._dolnaTabela.Location = new System.Drawing.Point(0, 432);
			this._dolnaTabela.Name = "_dolnaTabela";
			this._dolnaTabela.RowCount = 1;
			this._dolnaTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dolnaTabela.Size = new System.Drawing.Size(484, 29);
			this._dolnaTabela.TabIndex = 1;
			// 
			// _zapiszPrzycisk
			// 
			this._zapiszPrzycisk.Location = new System.Drawing.Point(325, 3);
			this._zapiszPrzycisk.Name = "_zapiszPrzycisk";
			this._zapiszPrzycisk.Size = new System.Drawing.Size(75, 23);
			this._zapiszPrzycisk.TabIndex = 0;
			this._zapiszPrzycisk.UseVisualStyleBackColor = true;
			// 
			// _anulujPrzycisk
			// 
			this._anulujPrzycisk.Location = new System.Drawing.Point(406, 3);
			this._anulujPrzycisk.Name = "_anulujPrzycisk";
			this._anulujPrzycisk.Size = new System.Drawing.Size(75, 23);
			this._anulujPrzycisk.TabIndex = 1;
			this._anulujPrzycisk.UseVisualStyleBackColor = true;
			// 
			// _wlasciwosci
			// 
			this._wlasciwosci.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wlasciwosci.Location = new System.Drawing.Point(0, 0);
			this._wlasciwosci.Name = "_wlasciwosci";
			this._wlasciwosci.Size = new System.Drawing.Size(484, 432);
			this._wlasciwosci.TabIndex = 0;
			// 
			// OStringPolaczenia
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(484, 461);
			this.Controls.Add(this._wlasciwosci);
			this.Controls.Add(this._dolnaTabela);
			this.Name = "OStringPolaczenia";
			this.Text = "Parametry połączenia z bazą danych";
			this._dolnaTabela.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
