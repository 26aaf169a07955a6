/*
 * Base user control whose other partial part creates a component container that is disposed with
 * the control; it also carries a protected initialization flag that stays false until a derived
 * control sets it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    public partial class KontrolkaUzytkownika : UserControl
    {
        #region Pola składowe

        private Boolean _czyZainicjowano = false;

        #endregion

        #region Konstruktor

        public KontrolkaUzytkownika()
        {
            InitializeComponent();
        }

        #endregion

        #region Właściwości wirtualne

        /// <summary>
        /// Hidden from designer serialization, so the flag is never written into a form's setup
        /// code; derived controls may override both accessors.
        /// </summary>
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual Boolean CzyZainicjowano
        {
            get
            {
                return (_czyZainicjowano);
            }
            set
            {
                _czyZainicjowano = value;
            }
        }

        #endregion
    }
}
