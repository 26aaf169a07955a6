/*
 * A text box for a time of day, stored as a nullable TimeSpan in _wartosc. Typed text is parsed
 * only when the control is validated. AktualizujWartosc then stores the result and rewrites the
 * text in hh:mm form. It raises PropertyChanging and PropertyChanged for both value properties
 * only when the stored value really changes. While the box is empty and unfocused it shows a grey
 * prompt. The prompt is drawn from OnPaint or after the native WM_PAINT in WndProc, depending on
 * whether the control uses UserPaint.
 */
using SolvoRo.Fundament;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public class PoleCzasu : TextBox, INotifyPropertyChanged, INotifyPropertyChanging
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;

		private TimeSpan? _wartosc = null;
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

		public PoleCzasu()
		{
			// Five characters is exactly the length of an hh:mm string.
			this.MaxLength = 5;
			_promptText = "hh:mm";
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
			// paint does not cover it. With UserPaint set, OnPaint draws it instead, so it is
			// drawn just once.
			if (m.Msg == WM_PAINT && _drawPrompt && this.Text.Length == 0 && !this.GetStyle(ControlStyles.UserPaint))
				DrawTextPrompt();
		}

		void AktualizujWartosc(object pObiekt)
		{
			TimeSpan? rezultat = null;
			// Input of any type other than null, TimeSpan or string leaves the result null, which
			// clears the value.
			if (pObiekt == null)
			{
				rezultat = null;
			}
			else if (pObiekt is TimeSpan?)
			{
				rezultat = (TimeSpan?)pObiekt;
			}
			else if (pObiekt is TimeSpan)
			{
				rezultat = (TimeSpan)pObiekt;
			}
			else if (pObiekt is string)
			{
				// Strings are parsed by the DajGodzineNullable extension from SolvoRo.Fundament.
				rezultat = ((string)pObiekt).DajGodzineNullable();
			}

			// Null against a value, or two different values, counts as a change; two nulls or two
			// equal values do not.
			if (
			(
				(
					rezultat.HasValue != _wartosc.HasValue
				) ||
				(
					rezultat.HasValue && _wartosc.HasValue && rezultat.Value != _wartosc.Value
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

				_wartosc = rezultat;
				// hh shows only the hours component, so a span of one day, two hours and thirty
				// minutes is shown as 02:30.
				this.Text = rezultat.HasValue ? rezultat.Value.ToString(@"hh\:mm") : string.Empty;

				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("Wartosc"));
					PropertyChanged(this, new PropertyChangedEventArgs("WartoscDateTime"));
				}
			}
			else
			{
				// The text is rewritten even without a change. Input in another form is replaced
				// by the hh:mm rendering of the parsed value, or cleared when it parses to null.
				this.Text = rezultat.HasValue ? rezultat.Value.ToString(@"hh\:mm") : string.Empty;
			}
		}

		protected override void OnValidated(EventArgs e)
		{
			// The text is parsed before base.OnValidated raises Validated, so Validated handlers,
			// such as those in PoleDatyICzasu, read the updated Wartosc.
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
		/// Wartość maksymalnej długości tekstu w kontrolce. Ustalona na 5 znaków
		/// </summary>
		[DefaultValue(5), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public override int MaxLength
		{
			// Only designer attributes are added here; the constructor still sets the value
			// through the base setter, and ReadOnly and Hidden keep the designer from changing or
			// saving it.
			get
			{
				return base.MaxLength;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSpan? Wartosc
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
		public TimeSpan WartoscDateTime
		{
			get
			{
				// An empty value reads here as TimeSpan.Zero, the same as midnight; setting this
				// property always stores a value, never null.
				return _wartosc.HasValue ? _wartosc.Value : TimeSpan.Zero;
			}
			set
			{
				AktualizujWartosc(value);
			}
		}
	}
}
