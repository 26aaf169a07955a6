using System;

namespace SolvoRo.WindowsForms.Fundament.Raportowanie
{
    partial class OPrzegladarkaRaportow
    {
        #region Pola składowe

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Metody chronione

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Kod wygenerowany przez Projektanta formularzy systemu Windows

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._przegladarka = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // _przegladarka
            // 
            this._przegladarka.Dock = System.Windows.Forms.DockStyle.Fill;
            this._przegladarka.Location = new System.Drawing.Point(0, 0);
            this._przegladarka.Name = "_przegladarka";
            this._przegladarka.Size = new System.Drawing.Size(1077, 783);
            this._przegladarka.TabIndex = 0;
            // 
            // OPrzegladarkaRaportow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1077, 783);
            this.Controls.Add(this._przegladarka);
            this.Name = "OPrzegladarkaRaportow";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.Text = "Raport";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.GdyPrzegladarkaRaportowLoad);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
