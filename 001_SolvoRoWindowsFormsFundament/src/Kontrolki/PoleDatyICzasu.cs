/*
 * Joins a PoleDaty and a PoleCzasu into one nullable date-and-time value. When either child is
 * validated, GdyValidated combines the child values and passes them to AktualizujWartosc.
 * AktualizujWartosc clamps the date to MinimalnaData and MaksymalnaData, stores it and pushes it
 * back into both children. It raises PropertyChanging, PropertyChanged and PoZmianieWartosci only
 * on a real change. Setting Wartosc or WartoscDateTime goes the same way.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	public partial class PoleDatyICzasu : UserControl, INotifyPropertyChanged, INotifyPropertyChanging
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raised after PropertyChanged, and only when the stored value changes.
		/// </summary>
		public event EventHandler PoZmianieWartosci;

		void AktualizujWartosc(object pObiekt)
		{
			DateTime? wartoscObiektu = null;
			if (pObiekt == null)
			{
				wartoscObiektu = null;
			}
			// A boxed DateTime also passes the DateTime? test, so DateTime is tested first and
			// its minimum value becomes empty.
			else if (pObiekt is DateTime)
			{
				if (((DateTime)pObiekt) == DateTime.MinValue)
				{
					wartoscObiektu = null;
				}
				else
				{
					wartoscObiektu = (DateTime)pObiekt;
				}
			}
			else if (pObiekt is DateTime?)
			{
				wartoscObiektu = (DateTime?)pObiekt;
			}
			else
			{
				// Any other type, a string included, raises an exception instead of being parsed.
				throw new InvalidOperationException("Wyrażenia nie można przekształcić na datę i czas");
			}

			// data spoza zakresu MinimalnaData..MaksymalnaData jest przycinana do granicy, czas pozostaje bez zmian
			if (wartoscObiektu.HasValue && this._minimalnaData.HasValue && wartoscObiektu.Value.Date < _minimalnaData.Value.Date)
			{
				// With MinimalnaData on day D, a value three days earlier at 08:15 becomes day D
				// at 08:15. Only the date parts are compared, so any time on the boundary day
				// passes.
				wartoscObiektu = _minimalnaData.Value.Date + wartoscObiektu.Value.TimeOfDay;
			}
			if (wartoscObiektu.HasValue && this._maksymalnaData.HasValue && wartoscObiektu.Value.Date > _maksymalnaData.Value.Date)
			{
				wartoscObiektu = _maksymalnaData.Value.Date + wartoscObiektu.Value.TimeOfDay;
			}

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
					PropertyChanging(this, new PropertyChangingEventArgs("Wartosc"));
					PropertyChanging(this, new PropertyChangingEventArgs("WartoscDateTime"));
				}

				if (wartoscObiektu.HasValue)
				{
					// Setting the children rewrites their text and raises their own property
					// events.
					_data.Wartosc = wartoscObiektu.Value.Date;
					_czas.Wartosc = wartoscObiektu.Value.TimeOfDay;
					_wartosc = wartoscObiektu;
				}
				else
				{
					_data.Wartosc = null;
					_czas.Wartosc = null;
					_wartosc = wartoscObiektu;
				}

				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("Wartosc"));
					PropertyChanged(this, new PropertyChangedEventArgs("WartoscDateTime"));
				}

				if (PoZmianieWartosci != null)
				{
					PoZmianieWartosci(this, new EventArgs());
				}
			}
			else
			{
				// With no change the children are reset to the stored value. So a time typed while
				// the date is empty is cleared again when the stored value is also empty.
				if (_wartosc.HasValue)
				{
					_data.Wartosc = _wartosc.Value.Date;
					_czas.Wartosc = _wartosc.Value.TimeOfDay;
				}
				else
				{
					_data.Wartosc = null;
					_czas.Wartosc = null;
				}
			}
		}

		private DateTime? _wartosc = null;

		[DefaultValue(null)]
		public DateTime? MaksymalnaData
		{
			get
			{
				return _maksymalnaData;
			}
			set
			{
				// A new limit is applied only on the next update; the current value is not clamped
				// again.
				_maksymalnaData = value;
			}
		}
		private DateTime? _maksymalnaData = null;

		[DefaultValue(null)]
		public DateTime? MinimalnaData
		{
			get
			{
				return _minimalnaData;
			}
			set
			{
				_minimalnaData = value;
			}
		}
		private DateTime? _minimalnaData = null;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime? Wartosc
		{
			get
			{
				return _wartosc;
			}
			set
			{
				// A non-null DateTime? is boxed as a plain DateTime, so DateTime.MinValue set here
				// also becomes empty.
				AktualizujWartosc(value);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime WartoscDateTime
		{
			get
			{
				// An empty value reads as DateTime.MinValue, and setting MinValue back stores
				// null, so the two directions match.
				return _wartosc.HasValue ? _wartosc.Value : DateTime.MinValue;
			}
			set
			{
				AktualizujWartosc(value);
			}
		}

		public PoleDatyICzasu()
		{
			// InitializeComponent must run first because it creates _data and _czas.
			InitializeComponent();

			_data.Validated += new EventHandler(GdyValidated);
			_czas.Validated += GdyValidated;
		}

		private void GdyValidated(object sender, EventArgs e)
		{
			// An empty date makes the whole value null, whatever the time field holds. A date with
			// no time gives midnight. Day D with 14:30 gives day D at 14:30.
			DateTime? rezultat = _data.Wartosc;
			if (rezultat.HasValue)
			{
				if (_czas.Wartosc.HasValue)
				{
					rezultat = rezultat.Value + _czas.Wartosc.Value;
					AktualizujWartosc(rezultat);
				}
				else
				{
					AktualizujWartosc(rezultat);
				}
			}
			else
			{
				AktualizujWartosc(rezultat);
			}
		}

		private void _data_TextChanged(object sender, EventArgs e)
		{

		}

		private void PoleDatyICzasu_Load(object sender, EventArgs e)
		{

		}

		
	}
}
