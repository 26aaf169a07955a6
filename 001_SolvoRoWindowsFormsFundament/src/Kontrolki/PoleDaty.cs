/*
 * A text box for a calendar date with no time of day, stored as a nullable DateTime in _wartosc.
 * Typed text is parsed only when the control is validated. AktualizujWartosc turns
 * DateTime.MinValue, DateTime.MaxValue and missing values into null and cuts the rest to midnight.
 * It then rewrites the text as yyyy-MM-dd. It raises PropertyChanging and PropertyChanged for both
 * value properties only when the stored date changes. While empty and unfocused the box shows a
 * grey prompt, drawn from OnPaint or after the native WM_PAINT in WndProc depending on UserPaint.
 */
using SolvoRo.Fundament;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public class PoleDaty : TextBox, INotifyPropertyChanged, INotifyPropertyChanging
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;

		private DateTime? _wartosc = null;
		private bool _focusSelect = false;

		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Category("Behavior"), Description("Automatically select the text when control receives the focus.")]
		public bool FocusSelect
		{
			get { return _focusSelect; }
			set
			{
				_focusSelect = value;
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Text is selected only when there is text and FocusSelect is set; in every other case
			// any earlier selection is cleared.
			if (this.Text.Length > 0 && _focusSelect) { SelectAll(); }
			else { DeselectAll(); }
		}

		protected override void OnTextAlignChanged(EventArgs e)
		{
			base.OnTextAlignChanged(e);
			// Forces a repaint so the prompt is redrawn with the new alignment.
			this.Invalidate();
		}

		const int WM_SETFOCUS = 0x0007;
		const int WM_KILLFOCUS = 0x0008;
		const int WM_ERASEBKGND = 0x000E;
		const int WM_PAINT = 0x000F;
		bool _drawPrompt = true;
		string _promptText = string.Empty;
		System.Drawing.Color _promptColor = SystemColors.GrayText;
		Font _promptFont = null;

		public PoleDaty()
		{
			// Ten characters is exactly the length of a yyyy-MM-dd string.
			this.MaxLength = 10;
			_promptText = "rrrr-mm-dd";
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The prompt font is copied from the parent each time the control gets a new parent;
			// until then it stays null.
			if (this.Parent != null) { _promptFont = this.Parent.Font; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// dùng nó trước
			base.OnPaint(e);

			if (_drawPrompt && this.Text.Length == 0) // nếu ko có text trên broad
				DrawTextPrompt(e.Graphics);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// As in OnEnter, the text is selected only when FocusSelect is set.
			base.OnGotFocus(e);
			if (_focusSelect) this.SelectAll();
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_SETFOCUS:
					// The prompt is hidden while the box has focus and comes back when focus
					// leaves.
					_drawPrompt = false;
					break;

				case WM_KILLFOCUS:
					_drawPrompt = true;
					break;
			}

			base.WndProc(ref m);

			// The prompt is drawn only after the base class has handled the paint, so the native
			// paint does not cover it; with UserPaint set, OnPaint draws it instead.
			if (m.Msg == WM_PAINT && _drawPrompt && this.Text.Length == 0 && !this.GetStyle(ControlStyles.UserPaint))
				DrawTextPrompt();
		}

		void AktualizujWartosc(object pObiekt)
		{
			DateTime? wartoscObiektu = null;
			// Input of any type other than null, DateTime or string leaves the value null.
			if (pObiekt == null)
			{
				wartoscObiektu = null;
			}
			else if (pObiekt is DateTime?)
			{
				wartoscObiektu = (DateTime?)pObiekt;
			}
			else if (pObiekt is DateTime)
			{
				wartoscObiektu = (DateTime)pObiekt;
			}
			else if (pObiekt is string)
			{
				// Strings are parsed by the DajDate extension from SolvoRo.Fundament, and the
				// result then goes through the range check below.
				wartoscObiektu = ((string)pObiekt).DajDate();
			}

			// jeżeli poza zakresem, ustaw na null
			if (wartoscObiektu.HasValue && wartoscObiektu.Value != DateTime.MinValue && wartoscObiektu.Value != DateTime.MaxValue)
			{ }
			else
			{
				// Setting WartoscDateTime to DateTime.MinValue, which its getter returns for an
				// empty box, therefore clears the date.
				wartoscObiektu = null;
			}

			// wartości obciąć do dni
			if (wartoscObiektu.HasValue)
			{
				// A value at 14:30 on some day is stored as midnight of that day, so two times on
				// the same day compare equal below and raise no events.
				wartoscObiektu = wartoscObiektu.Value.Date;
			}

			// Null against a value, or two different dates, counts as a change; two nulls or two
			// equal dates do not.
			if (
			(
				(
					wartoscObiektu.HasValue != _wartosc.HasValue
				) ||
				(
					wartoscObiektu.HasValue && _wartosc.HasValue && wartoscObiektu.Value != _wartosc.Value
				)
			))
			{
				if (PropertyChanging != null)
				{
					// Both names are raised because Wartosc and WartoscDateTime read the same
					// field.
					PropertyChanging(this, new PropertyChangingEventArgs("Wartosc"));
					PropertyChanging(this, new PropertyChangingEventArgs("WartoscDateTime"));
				}

				_wartosc = wartoscObiektu;
				this.Text = wartoscObiektu.HasValue ? wartoscObiektu.Value.ToString("yyyy-MM-dd") : string.Empty;

				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("Wartosc"));
					PropertyChanged(this, new PropertyChangedEventArgs("WartoscDateTime"));
				}
			}
			else
			{
				// The text is rewritten even without a change, so it always shows the stored-form
				// rendering of the parsed input, or is cleared when the input gives no date.
				this.Text = wartoscObiektu.HasValue ? wartoscObiektu.Value.ToString("yyyy-MM-dd") : string.Empty;
			}
		}

		protected override void OnValidated(EventArgs e)
		{
			// The text is parsed before base.OnValidated raises Validated, so
			// PoleDatyICzasu.GdyValidated reads the updated Wartosc.
			AktualizujWartosc(this.Text);
			base.OnValidated(e);
		}

		/// <summary>
		/// Draws the prompt text of the <see cref="TextBox"/>.
		/// </summary>
		protected virtual void DrawTextPrompt()
		{
			using (Graphics g = this.CreateGraphics())
				DrawTextPrompt(g);
		}
		protected virtual void DrawTextPrompt(Graphics g)
		{
			if (string.IsNullOrEmpty(_promptText)) return;

			TextFormatFlags flags =
				TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;
			Rectangle rect = this.ClientRectangle;

			switch (TextAlign)
			{
				case HorizontalAlignment.Center:
					flags |= TextFormatFlags.HorizontalCenter;
					rect.Offset(0, 0);
					break;
				case HorizontalAlignment.Left:
					flags |= TextFormatFlags.Default;
					// Left and right alignment move the prompt 3 pixels in from the border;
					// centred text keeps the client rectangle as it is.
					rect.Offset(3, 0);
					break;
				case HorizontalAlignment.Right:
					flags |= TextFormatFlags.Right;
					rect.Offset(-3, 0);
					break;
			}

			System.Windows.Forms.TextRenderer.DrawText(g, _promptText, _promptFont, rect, _promptColor, this.BackColor, flags);
		}

		/// <summary>
		/// Wartość maksymalnej długości tekstu w kontrolce. Ustalona na 10 znaków
		/// </summary>
		[DefaultValue(10), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public override int MaxLength
		{
			// Only designer attributes are added here; the constructor still sets 10 through the
			// base setter.
			get
			{
				return base.MaxLength;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime? Wartosc
		{
			get
			{
				return _wartosc;
			}
			set
			{
				AktualizujWartosc(value);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime WartoscDateTime
		{
			get
			{
				// An empty value reads as DateTime.MinValue, and setting MinValue back clears the
				// date, so the two directions match.
				return _wartosc.HasValue ? _wartosc.Value : DateTime.MinValue;
			}
			set
			{
				AktualizujWartosc(value);
			}
		}
	}
}
