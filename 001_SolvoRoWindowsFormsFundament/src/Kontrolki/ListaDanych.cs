/*
 * DataGridView preset for read-only display of bound data. The constructor fixes editing,
 * ordering, column generation, sizing and row headers, and the shadowing properties below expose
 * most of these settings without setters, so neither code typed as this class nor the designer can
 * change them. The caller must add columns, because they are never generated from the data source.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    public sealed class ListaDanych : DataGridView
    {
        #region Konstruktor

        public ListaDanych()
        {
            // AllowUserToAddRows is not shadowed below, so it stays settable after this default.
            AllowUserToAddRows = false;
            base.AllowUserToDeleteRows = false;
            base.AllowUserToOrderColumns = false;
            base.AutoGenerateColumns = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            base.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            ReadOnly = true;
            base.RowHeadersVisible = false;
        }

        #endregion

        #region Właściwości

        /// <summary>
        /// Because new hides rather than overrides, a caller holding the grid as a DataGridView
        /// still reaches the base setter; Hidden and ReadOnly(true) keep the designer from writing
        /// or editing the value.
        /// </summary>
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Boolean AllowUserToDeleteRows
        {
            get
            {
                return (base.AllowUserToDeleteRows);
            }
        }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Boolean AllowUserToOrderColumns
        {
            get
            {
                return (base.AllowUserToOrderColumns);
            }
        }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Boolean AutoGenerateColumns
        {
            get
            {
                return (base.AutoGenerateColumns);
            }
        }

        /// <summary>
        /// Unlike its neighbours this stays settable, so a form may pick another sizing mode;
        /// DisplayedCells sizes columns only from the rows currently on screen.
        /// </summary>
        [DefaultValue(DataGridViewAutoSizeColumnsMode.DisplayedCells)]
        public new DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get
            {
                return (base.AutoSizeColumnsMode);
            }
            set
            {
                base.AutoSizeColumnsMode = value;
            }
        }

        [DefaultValue(DataGridViewColumnHeadersHeightSizeMode.AutoSize)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new DataGridViewColumnHeadersHeightSizeMode ColumnHeadersHeightSizeMode
        {
            get
            {
                return (base.ColumnHeadersHeightSizeMode);
            }
        }

        [DefaultValue(false)]
        public new Boolean ReadOnly
        {
            get
            {
                return (base.ReadOnly);
            }
            set
            {
                base.ReadOnly = value;
            }
        }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Boolean RowHeadersVisible
        {
            get
            {
                return (base.RowHeadersVisible);
            }
        }

        #endregion
    }
}
