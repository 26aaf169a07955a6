/*
 * Grid that shows a private list of messages, one row per message with an image and a title, and
 * no headers, borders or visible selection. Callers add, prepend, clear or replace messages only
 * through the public methods, which store clones and then call ResetBindings so the bound grid
 * redraws. The Komunikaty property also hands out a clone, so the internal list changes only
 * through these methods. Columns and the data source are attached when the control is created at
 * run time, not in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    public sealed class ListaKomunikatow : DataGridView
    {
        #region Pola składowe

        private Komunikaty _komunikaty = new Komunikaty();
        private BindingSource _zrodlo = null;

        #endregion

        #region Konstruktor

        public ListaKomunikatow()
        {
            // The grid binds to this BindingSource rather than to the list itself; a null data
            // member makes the list's items the rows.
            _zrodlo = new BindingSource(_komunikaty, null);

            AllowUserToAddRows = false;
            base.AllowUserToDeleteRows = false;
            base.AllowUserToOrderColumns = false;
            base.AllowUserToResizeColumns = false;
            base.AllowUserToResizeRows = false;
            base.AutoGenerateColumns = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            base.BorderStyle = BorderStyle.None;
            base.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            base.ColumnHeadersVisible = false;
            base.ReadOnly = true;
            base.RowHeadersVisible = false;
        }

        #endregion

        #region Metody publiczne

        /// <summary>
        /// Null is ignored; because a clone is stored, later changes the caller makes to its own
        /// object do not reach the grid.
        /// </summary>
        public void Dodaj(Komunikat pKomunikat)
        {
            if (pKomunikat != null)
            {
                _komunikaty.Add(pKomunikat.Klonuj());
                // The false argument tells bound controls that only the list contents changed, not
                // the item schema, so the grid reloads its rows and keeps its columns.
                _zrodlo.ResetBindings(false);
            }
        }

        /// <summary>
        /// Each element is cloned without a null check, so every element must be non-null; the
        /// bindings are reset once after the whole loop, not once per item.
        /// </summary>
        public void Dodaj(IEnumerable<Komunikat> pKolekcja)
        {
            if (pKolekcja != null)
            {
                foreach (var komunikat in pKolekcja)
                {
                    _komunikaty.Add(komunikat.Klonuj());
                }
                _zrodlo.ResetBindings(false);
            }
        }

        public void Wyczysc()
        {
            _komunikaty.Clear();
            _zrodlo.ResetBindings(false);
        }

        /// <summary>
        /// Puts the clone at index 0, so the newest message shows in the top row.
        /// </summary>
        public void Wstaw(Komunikat pKomunikat)
        {
            if (pKomunikat != null)
            {
                _komunikaty.Insert(0, pKomunikat.Klonuj());
                _zrodlo.ResetBindings(false);
            }
        }

        /// <summary>
        /// The input is copied once so it can be walked backward; inserting from last to first at
        /// index 0 keeps the input order at the top: with rows [X] and input [A, B, C], C gives [C,
        /// X], B gives [B, C, X] and A gives [A, B, C, X].
        /// </summary>
        public void Wstaw(IEnumerable<Komunikat> pKolekcja)
        {
            if (pKolekcja != null)
            {
                var komunikaty = new List<Komunikat>(pKolekcja);
                for (Int32 indeks = (komunikaty.Count - 1); indeks >= 0; indeks--)
                {
                    _komunikaty.Insert(0, komunikaty[indeks].Klonuj());
                }
                _zrodlo.ResetBindings(false);
            }
        }

        #endregion

        #region Zdarzenia wirtualne

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Skipped in the designer, so the design surface gets neither these columns nor the
            // binding.
            if (!(DesignMode))
            {
                ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                // Removes any columns already present before the fixed pair is added.
                Columns.Clear();

                var kolumnaTytul = new DataGridViewTextBoxColumn();
                kolumnaTytul.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                kolumnaTytul.DataPropertyName = "Tytul";
                kolumnaTytul.HeaderText = "Komunikat";

                var kolumnaObrazek = new DataGridViewImageColumn();
                // A null NullValue leaves a row with no image blank instead of drawing the
                // column's default placeholder image; ValuesAreIcons false treats bound values as
                // Image objects.
                kolumnaObrazek.DefaultCellStyle.NullValue = null;
                kolumnaObrazek.DataPropertyName = "Obrazek16";
                kolumnaObrazek.HeaderText = String.Empty;
                kolumnaObrazek.ValuesAreIcons = false;
                // The image column is added first, so it sits on the left and the title column
                // fills the remaining width.
                Columns.Add(kolumnaObrazek);

                Columns.Add(kolumnaTytul);

                // Set through base because the shadowed DataSource below has no setter; it is
                // assigned after the columns exist, so with AutoGenerateColumns off the rows fill
                // the two columns through their DataPropertyName values.
                base.DataSource = _zrodlo;
            }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            // Removes cell borders and paints selected cells in their normal colors, which makes
            // selection invisible; the base call then paints with this modified style.
            e.AdvancedBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;
            e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;

            base.OnCellPainting(e);
        }

        #endregion

        #region Metody wirtualne

        /// <summary>
        /// Hands the collection, without a null check, to the list's own replace-with-clones
        /// routine, then refreshes the grid.
        /// </summary>
        public void Zastap(IEnumerable<Komunikat> pKolekcja)
        {
            _komunikaty.ZastapKlonami(pKolekcja);
            _zrodlo.ResetBindings(false);
        }

        #endregion

        #region Właściwości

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
        public new Boolean AllowUserToResizeColumns
        {
            get
            {
                return (base.AllowUserToResizeColumns);
            }
        }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Boolean AllowUserToResizeRows
        {
            get
            {
                return (base.AllowUserToResizeRows);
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

        [DefaultValue(BorderStyle.None)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new BorderStyle BorderStyle
        {
            get
            {
                return (base.BorderStyle);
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
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Boolean ColumnHeadersVisible
        {
            get
            {
                return (base.ColumnHeadersVisible);
            }
        }

        /// <summary>
        /// Read-only here; after run-time creation it returns the internal BindingSource.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Object DataSource
        {
            get
            {
                return (base.DataSource);
            }
        }

        /// <summary>
        /// Every read returns a clone, so changes to the result never reach the grid; use Dodaj,
        /// Wstaw, Zastap or Wyczysc instead.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public Komunikaty Komunikaty
        {
            get
            {
                return (_komunikaty.Klonuj());
            }
        }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public new Boolean ReadOnly
        {
            get
            {
                return (base.ReadOnly);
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
