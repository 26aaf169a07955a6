/*
 * Window hosting a report viewer that fills it. Callers set up the report through Przegladarka
 * before the window loads, because the Load handler renders it once with RefreshReport.
 */
using System;
using System.ComponentModel;
using Microsoft.Reporting.WinForms;
using SolvoRo.WindowsForms.Fundament.Kontrolki;

namespace SolvoRo.WindowsForms.Fundament.Raportowanie
{
    public partial class OPrzegladarkaRaportow : OknoZmienne
    {
        #region Pola wirtualne

        private ReportViewer _przegladarka;

        #endregion

        #region Konstruktor

        public OPrzegladarkaRaportow()
        {
            InitializeComponent();
        }

        #endregion

        #region Właściwości

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportViewer Przegladarka
        {
            get
            {
                return (_przegladarka);
            }
        }

        #endregion

        #region Zdarzenia wirtualne

        private void GdyPrzegladarkaRaportowLoad(Object sender, EventArgs e)
        {
            // Runs on Load only; this handler does not render again when the report is changed
            // after Load.
            _przegladarka.RefreshReport();
        }

        #endregion

    }
}
