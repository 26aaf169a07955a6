/*
 * ContextMenuStrip whose Text starts empty; Text is kept out of designer serialization and shown
 * read-only in the property grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    public sealed class MenuKontekstowe : ContextMenuStrip
    {
        #region Konstruktor

        public MenuKontekstowe()
        {
            base.Text = String.Empty;
        }

        #endregion

        #region Właściwości

        /// <summary>
        /// Only the getter is overridden, so the inherited setter still works from code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public override String Text
        {
            get
            {
                return (base.Text);
            }
        }

        #endregion
    }
}
