namespace SolvoRo.WCF.Host
{
    partial class OWlasciwosci
    {
        #region Kod generowany przez Projektanta formularzy systemu Windows

        private System.Windows.Forms.TableLayoutPanel _dolnyPanel;
        private System.Windows.Forms.Button _anulujPrzycisk;
        private System.Windows.Forms.Button _zapiszPrzycisk;
        private System.Windows.Forms.PropertyGrid _wlasciwosci;
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// zawartość tej metody z edytorem kodu.
        /// </summary>
        private void InitializeComponent()
        {
            _dolnyPanel = new System.Windows.Forms.TableLayoutPanel();
            _anulujPrzycisk = new System.Windows.Forms.Button();
            _zapiszPrzycisk = new System.Windows.Forms.Button();
            _wlasciwosci = new System.Windows.Forms.PropertyGrid();
            _dolnyPanel.SuspendLayout();
            SuspendLayout();
            // 
            // dolnyPanel
            // 
            _dolnyPanel.AutoSize = true;
            _dolnyPanel.ColumnCount = 2;
            _dolnyPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _dolnyPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _dolnyPanel.Controls.Add(_anulujPrzycisk, 1, 0);
            _dolnyPanel.Controls.Add(_zapiszPrzycisk, 0, 0);
            _dolnyPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            _dolnyPanel.Location = new System.Drawing.Point(0, 432);
            _dolnyPanel.Name = "_dolnyPanel";
            _dolnyPanel.RowCount = 1;
            _dolnyPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _dolnyPanel.Size = new System.Drawing.Size(484, 29);
            _dolnyPanel.TabIndex = 0;
            // 
            // anulujPrzycisk
            // 
            _anulujPrzycisk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            _anulujPrzycisk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _anulujPrzycisk.Location = new System.Drawing.Point(406, 3);
            _anulujPrzycisk.Name = "_anulujPrzycisk";
            _anulujPrzycisk.Size = new System.Drawing.Size(75, 23);
            _anulujPrzycisk.TabIndex = 0;
            _anulujPrzycisk.Text = "Anuluj";
            _anulujPrzycisk.UseVisualStyleBackColor = true;
            // 
            // zapiszPrzycisk
            // 
            _zapiszPrzycisk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            _zapiszPrzycisk.DialogResult = System.Windows.Forms.DialogResult.OK;
            _zapiszPrzycisk.Location = new System.Drawing.Point(325, 3);
            _zapiszPrzycisk.Name = "_zapiszPrzycisk";
            _zapiszPrzycisk.Size = new System.Drawing.Size(75, 23);
            _zapiszPrzycisk.TabIndex = 1;
            _zapiszPrzycisk.Text = "Zapisz";
            _zapiszPrzycisk.UseVisualStyleBackColor = true;
            // 
            // wlasciwosci
            // 
            _wlasciwosci.Dock = System.Windows.Forms.DockStyle.Fill;
            _wlasciwosci.Location = new System.Drawing.Point(0, 0);
            _wlasciwosci.Name = "_wlasciwosci";
            _wlasciwosci.Size = new System.Drawing.Size(484, 432);
            _wlasciwosci.TabIndex = 1;
            // 
            // OWlasciwosci
            // 
            AcceptButton = _zapiszPrzycisk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _anulujPrzycisk;
            ClientSize = new System.Drawing.Size(484, 461);
            Controls.Add(_wlasciwosci);
            Controls.Add(_dolnyPanel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            Name = "OWlasciwosci";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            _dolnyPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
