namespace SolvoRo.WindowsForms.Fundament;

using System;
using System.Runtime.Serialization;
using SolvoRo.Fundament;

/// <summary>
/// Komunikat.
/// </summary>
[DataContract]
public sealed partial class Komunikat : IKlonowalny<Komunikat>
{
    /// <summary>
    /// Globalny Id.
    /// </summary>
	private Guid _gid = Guid.NewGuid();

	/// <summary>
	/// Opis.
	/// </summary>
	private string _opis = string.Empty;

	/// <summary>
	/// Rodzaj.
	/// </summary>
	private RodzajeKomunikatu _rodzaj = RodzajeKomunikatu.Brak;

	/// <summary>
	/// Tytuł.
	/// </summary>
	private string _tytul = string.Empty;

	/// <summary>
	/// Właściwość.
	/// </summary>
	private string _wlasciwosc = string.Empty;

	/// <summary>
	/// Obiekt.
	/// </summary>
	public Komunikat()
	{
	}

	/// <summary>
	/// Komunikat powstały na podstawie wyłapanego wyjątku <see cref="Exception"/>.
	/// </summary>
	/// <param name="e"><see cref="Exception"/>.</param>
	public Komunikat(Exception e)
	{
		// An exception-based message takes its full text, stack trace included, as the description
		// and the exception message as the title, and is always of kind Blad.
		if (e == null)
			throw new System.ArgumentNullException("e", "Błąd nie został przekazany parametrem");

		_opis = e.ToString();
		_rodzaj = RodzajeKomunikatu.Blad;
		_tytul = e.Message;
	}

	/// <summary>
	/// Obiekt  <see cref="Komunikat"/>.
	/// </summary>
	/// <param name="pRodzaj"><see cref="RodzajeKomunikatu"/>.</param>
	/// <seealso cref="Komunikat(RodzajeKomunikatu, string, string)"/>
	public Komunikat(RodzajeKomunikatu pRodzaj) : this(pRodzaj, null, null)
	{
	}

	/// <summary>
	/// Obiekt <see cref="Komunikat"/>.
	/// </summary>
	/// <param name="pRodzaj"><see cref="RodzajeKomunikatu"/>.</param>
	/// <param name="pTytul">Tytuł.</param>
	/// <seealso cref="Komunikat(RodzajeKomunikatu, string, string)"/>
	public Komunikat(RodzajeKomunikatu pRodzaj, string pTytul) : this(pRodzaj, pTytul, null)
	{
	}

	/// <summary>
	/// Klon.
	/// </summary>
	/// <returns>Klon obiektu.</returns>
	public object Clone()
	{
		// A shallow copy; the strings are immutable and the Guid is copied by value, so the clone
		// is independent but keeps the same Gid.
		return MemberwiseClone() as Komunikat;
	}

	/// <summary>
	/// Klon.
	/// </summary>
	/// <returns>Klon obiektu.</returns>
	public Komunikat Klonuj()
	{
		return Clone() as Komunikat;
	}

	/// <summary>
	/// Globalny Id. Pobierz lub ustaw.
	/// </summary>
	/// <returns>Globalny Id.</returns>
	[DataMember]
	public Guid Gid
	{
		get => _gid;
		set => _gid = value;
	}

	/// <summary>
	/// Opis. Pobierz lub ustaw.
	/// </summary>
	/// <returns>Opis.</returns>
	[DataMember]
	public string Opis
	{
		get => this._opis;
		set => this._opis = value ?? string.Empty;
	}

	/// <summary>
	/// Rodzaj. Pobierz lub ustaw.
	/// </summary>
	/// <returns>Rodzaj.</returns>
	[DataMember]
	public RodzajeKomunikatu Rodzaj
	{
		get
		{
			return this._rodzaj;
		}
		set
		{
			// Brak, the default kind, cannot be assigned; setting it throws.
			if (value == RodzajeKomunikatu.Brak)
				throw new ArgumentOutOfRangeException("Przekazano błędny rodzaj komunikatu: '" + value.ToString() + "'");

			this._rodzaj = value;
		}
	}

	/// <summary>
	/// Status. Pobierz lub ustaw.
	/// <para>Ustawienie wartości nie zostanie wykonane. Po prostu jest możliwa.</para>
	/// </summary>
	/// <returns>Status.</returns>
	public int Status
	{
		get => (int)this.Rodzaj;
		// The setter does nothing; the value is always derived from Rodzaj.
		set
		{
		}
	}

	/// <summary>
	/// Tytuł. Pobierz lub ustaw.
	/// </summary>
	/// <returns>Tytuł.</returns>
	[DataMember]
	public string Tytul
	{
		get => this._tytul;
		set => this._tytul = value ?? string.Empty;
	}

	/// <summary>
	/// Właściwość. Pobierz lub ustaw.
	/// </summary>
	/// <returns>Właściwość.</returns>
	[DataMember]
	public string Wlasciwosc
	{
		get => this._wlasciwosc;
		set => this._wlasciwosc = value ?? string.Empty;
	}
}
