namespace SolvoRo.WindowsForms.Fundament;

using System.Collections.Generic;
using System.Runtime.Serialization;
using SolvoRo.Fundament;

/// <summary>
/// Komunikaty.
/// </summary>
[CollectionDataContract]
public sealed class Komunikaty : System.Collections.ObjectModel.ObservableCollection<Komunikat>, IKlonowalny<Komunikaty>
{
	/// <summary>
	/// Klon.
	/// </summary>
	/// <returns>Klon obiektu.</returns>
	public object Clone()
	{
		// Every element is cloned, so the copy shares no Komunikat objects with the source.
		Komunikaty klon = new Komunikaty();

		foreach (Komunikat komunikat in this)
			klon.Add(komunikat.Klonuj());

		return klon;
	}

	/// <summary>
	/// Dodaj kolekcję.
	/// </summary>
	/// <param name="pKolekcja">Kolekcja.</param>
	/// <returns>Komunikaty.</returns>
	public Komunikaty Dodaj(IEnumerable<Komunikat> pKolekcja)
	{
		if (pKolekcja != null)
		{
			foreach (var k in pKolekcja)
			{
				// The same instances are added, so later changes to them show in both collections.
				this.Add(k);
			}
		}

		return this;
	}

	/// <summary>
	/// Dodaj klony kolekcji.
	/// </summary>
	/// <param name="pKolekcja">Kolekcja.</param>
	/// <returns>Komunikaty.</returns>
	public Komunikaty DodajKlony(IEnumerable<Komunikat> pKolekcja)
	{
		if (pKolekcja != null)
		{
			foreach (var k in pKolekcja)
			{
				this.Add(k.Klonuj());
			}
		}

		return this;
	}

	/// <summary>
	/// Klon.
	/// </summary>
	/// <returns>Klon obiektu.</returns>
	public Komunikaty Klonuj()
	{
		return Clone() as Komunikaty;
	}

	/// <summary>
	/// Zastąp kolekcję.
	/// </summary>
	/// <param name="pKolekcja">Kolekcja.</param>
	/// <returns>Komunikaty.</returns>
	public Komunikaty Zastap(IEnumerable<Komunikat> pKolekcja)
	{
		// ClearItems raises a single Reset notification for observers before the new items are
		// added one by one.
		this.ClearItems();

		if (pKolekcja != null)
		{
			foreach (var k in pKolekcja)
			{
				this.Add(k);
			}
		}

		return this;
	}

	/// <summary>
	/// Zastąp klonami kolekcji.
	/// </summary>
	/// <param name="pKolekcja">Kolekcja.</param>
	/// <returns>Komunikaty.</returns>
	public Komunikaty ZastapKlonami(IEnumerable<Komunikat> pKolekcja)
	{
		this.ClearItems();

		if (pKolekcja != null)
		{
			foreach (var k in pKolekcja)
			{
				this.Add(k.Klonuj());
			}
		}

		return this;
	}

	/// <summary>
	/// Status. Pobierz lub ustaw.
	/// <para>Ustawienie wartości nie zostanie wykonane. Po prostu jest możliwa.</para>
	/// </summary>
	/// <returns>Status.</returns>
	[DataMember]
	public int Status
	{
		get
		{
			// An empty collection reports Prawda.
			if (this.Count == 0)
			{
				return (int)RodzajeKomunikatu.Prawda;
			}
			else
			{
				// Otherwise the lowest status among the messages is reported, so the message whose
				// kind has the smallest numeric value decides the whole collection.
				int status = int.MaxValue;

				foreach (Komunikat row in this)
				{
					if (row.Status < status) status = row.Status;
				}

				return status;
			}
		}
		set
		{
		}
	}
}
