namespace SolvoRo.Fundament;

using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Klasa z Extensions.
/// </summary>
public static partial class RozszerzeniaCSharp
{
	/// <summary>
	/// Sprawdź datę pod kątem wartości minimalnej i maksymalnej z bazy danych Microsoft SQL Server.
	/// </summary>
	/// <param name="pData">Data sprawdzana.</param>
	/// <returns>Sprawdzona data.</returns>
	public static DateTime MSSQL(this DateTime pData)
	{
		// SQL Server datetime only holds 1753-01-01 through 9999-12-31 23:59:59.997, so
		// out-of-range values are clamped to the nearest bound instead of failing on insert;
		// DateTime.MinValue becomes 1753-01-01.
		if (pData > SqlDateTime.MaxValue.Value)
			return SqlDateTime.MaxValue.Value;

		if (pData < SqlDateTime.MinValue.Value)
			return SqlDateTime.MinValue.Value;

		return pData;
	}

	/// <summary>
	/// Sprawdź datę pod kątem wartości minimalnej i maksymalnej z bazy danych Microsoft SQL Server.
	/// </summary>
	/// <param name="pData">Data sprawdzana.</param>
	/// <returns>Sprawdzona data.</returns>
	public static DateTime? MSSQL(this DateTime? pData)
	{
		// A missing value stays null rather than being clamped to the lower bound.
		if (!pData.HasValue)
			return null;

		if (pData.Value > SqlDateTime.MaxValue.Value)
			return SqlDateTime.MaxValue.Value;

		if (pData.Value < SqlDateTime.MinValue.Value)
			return SqlDateTime.MinValue.Value;

		return pData;
	}

	/// <summary>
	/// Pobierz datę z tekstu przyjmującego format 'yyyyMMdd'.
	/// </summary>
	/// <param name="pString">Tekst wejściowy.</param>
	/// <returns>Data wydobyta z tekstu.</returns>
	public static DateTime? DajDate(this string pString)
	{
		if (string.IsNullOrEmpty(pString))
			return null;

		pString = pString.Trim();

		// Every non-digit is stripped, so "2024-03-15" and " 2024.03.15 " both become "20240315";
		// walking backwards keeps the remaining indexes valid after each Remove.
		for (int n = pString.Length - 1; n >= 0; n--) // tylko cyfry mogą być !!!!
		{
			if (!char.IsDigit(pString[n]))
				pString = pString.Remove(n,1);
		}

		// Anything other than exactly eight digits, including an empty string after stripping,
		// yields null rather than an exception.
		if (pString.Length == 8)
		{
			if (DateTime.TryParseExact(pString, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data))
			{
				// ParseExact with this format already gives midnight; Date keeps the result free
				// of a time part.
				return data.Date; // data.Date !!!
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Pobierz datę z tekstu przyjmującego format 'yyyyMM' lub 'yyyyMMdd'.
	/// </summary>
	/// <param name="pString">Tekst wejściowy.</param>
	/// <returns>Data wydobyta z tekstu.</returns>
	public static DateTime? DajMiesiac(this string pString)
	{
		if (string.IsNullOrEmpty(pString))
			return null;

		pString = pString.Trim();

		for (int n = pString.Length - 1; n >= 0; n--) // tylko cyfry mogą być !!!!
		{
			if (!char.IsDigit(pString[n]))
				pString = pString.Remove(n, 1);
		}

		// Six digits are read as year and month; day 01 is appended so "202403" becomes
		// 2024-03-01.
		if (pString.Length == 6) // yyyyMM
		{
			if (DateTime.TryParseExact(pString + "01", "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data))
			{
				return data.Date; // data.Date !!!
			}
			else
			{
				return null;
			}
		}
		else if (pString.Length == 8) // yyyyMMdd
		{
			if (DateTime.TryParseExact(pString, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data))
			{
				// A full date is reduced to the first of its month, so "20240315" also gives
				// 2024-03-01.
				return new DateTime(data.Year, data.Month, 1);
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Pobierz TimeSpan z tekstu przyjmującego format 'hhmm'.
	/// </summary>
	/// <param name="pString">Tekst wejściowy.</param>
	/// <returns>TimeSpan wydobyty z tekstu.</returns>
	public static TimeSpan DajGodzine(this string pString)
	{
		return pString.DajGodzineNullable() ?? TimeSpan.Zero;
	}

	/// <summary>
	/// Pobierz TimeSpan? z tekstu.
	/// </summary>
	/// <param name="pString">Tekst wejściowy.</param>
	/// <returns>TimeSpan wydobyty z tekstu.</returns>
	public static TimeSpan? DajGodzineNullable(this string pString)
	{
		if (string.IsNullOrWhiteSpace(pString))
			return null;

		// Digits before the first non-digit are the hours and all later digits the minutes;
		// czyPoSeparatorze marks that a separator was seen.
		bool czyPoSeparatorze = false;
		string minuty = string.Empty;
		string godziny = string.Empty;

		for (int n = 0; n < pString.Length; n++)
		{
			if(char.IsDigit(pString[n]))
			{
				if (czyPoSeparatorze)
				{
					minuty += pString[n].ToString();
				}
				else
				{
					godziny += pString[n].ToString();
				}
			}
			else
			{
				czyPoSeparatorze = true;
			}
		}

		if (czyPoSeparatorze)
		{
			// Hours are left-padded and minutes right-padded, so "9:3" becomes 09 and 30, giving
			// 09:30, and "12.5" gives 12:50; extra digits are cut to two.
			godziny = godziny.Length > 2 ? godziny.Substring(0, 2) : godziny.PadLeft(2, '0');
			minuty = minuty.Length > 2 ? minuty.Substring(0, 2) : minuty.PadRight(2, '0');
		}
		else 
		{
			// With no separator, the first two digits are hours and the next two minutes (hhmm),
			// so "1430" becomes 14:30 and "7" becomes 07:00.
			minuty = godziny.Length > 2 ? godziny.Substring(2, Math.Min(2, godziny.Length - 2)).PadRight(2, '0') : "00";
			godziny = godziny.Length > 2 ? godziny.Substring(0, 2) : godziny.PadLeft(2, '0');
		}

		if (godziny.Length == 2 && minuty.Length == 2)
		{
			// hhmm accepts hours 0 to 23 and minutes 0 to 59 only; "25:00" or "9:75" returns null,
			// which DajGodzine turns into zero.
			if (TimeSpan.TryParseExact(godziny + minuty, "hhmm", CultureInfo.InvariantCulture, out TimeSpan godzina))
			{
				return godzina;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Pobierz TimeSpan z tekstu przyjmującego format 'hh:mm'.
	/// </summary>
	/// <param name="pString">Tekst wejściowy.</param>
	/// <returns>TimeSpan wydobyty z tekstu.</returns>
	public static TimeSpan DajGodziny(this string pString)
	{
		if (string.IsNullOrWhiteSpace(pString))
			return TimeSpan.Zero;

		// A bare separator, as left by an empty masked input, counts as zero hours.
		if (pString.Replace(" ", "") == ":")
			return TimeSpan.Zero;

		// Only the exact hh:mm shape of five characters is parsed; every other length yields zero,
		// not an error.
		if (pString.Trim().Length != 5)
			return TimeSpan.Zero;

		TimeSpan godzina = TimeSpan.Zero;

		if (Debugger.IsAttached)
		{
			// These two values return early only while a debugger is attached, so they skip the
			// parse below; 99:00 cannot pass hh:mm because hours above 23 are rejected.
			if (pString == "99:00") return TimeSpan.FromHours(99); // na czas debugowania - wyłapać wysypanie z InvalidCastException wewnątrz
			if (pString == "20:00") return TimeSpan.FromHours(20); // na czas debugowania - wyłapać wysypanie z InvalidCastException wewnątrz
		}

		if (TimeSpan.TryParseExact(pString, @"hh\:mm", CultureInfo.InvariantCulture, out godzina))
		{
			return godzina;
		}
		else
		{
			return TimeSpan.Zero;
		}
	}

	/// <summary>
	/// Pobierz treść podstawową.
	/// </summary>
	/// <param name="e">Wyjątek.</param>
	/// <returns>Treść.</returns>
	public static string DajTresc(this Exception e) => e.DajTresc(false);

	/// <summary>
	/// Pobierz treść.
	/// </summary>
	/// <param name="e">Wyjątek.</param>
	/// <param name="pCzyTrescSzczegolowa">Zwrócić treść ze śledzeniem stosu?</param>
	/// <returns>Treść.</returns>
	public static string DajTresc(this Exception e, bool pCzyTrescSzczegolowa) => e.DajTresc(pCzyTrescSzczegolowa, false);

	/// <summary>
	/// Pobierz treść.
	/// </summary>
	/// <param name="e">Wyjątek.</param>
	/// <param name="pCzyTrescSzczegolowa">Zwrócić treść ze śledzeniem stosu??</param>
	/// <param name="pCzyBezSeparacjiLinii">Nie używać separatora linii?</param>
	/// <returns>Treść.</returns>
	public static string DajTresc(this Exception e, bool pCzyTrescSzczegolowa, bool pCzyBezSeparacjiLinii)
	{
		if (e == null)
			return null;

		StringBuilder bufor = new StringBuilder();

		// With a debugger attached the full text with stack trace is always produced, whatever the
		// caller asked for.
		if (pCzyTrescSzczegolowa || Debugger.IsAttached)
		{
			// Only string entries from Exception.Data are written out; a blank line separates them
			// unless pCzyBezSeparacjiLinii is set.
			foreach (System.Collections.DictionaryEntry wpis in e.Data)
				if (wpis.Value is string)
					bufor.AppendLine(((!pCzyBezSeparacjiLinii && bufor.Length > 0) ? "\r\n" : string.Empty) + wpis.Value?.ToString() + " (" + wpis.Key.ToString() + ")");

			bufor.Append(e.ToString());
		}
		else
		{
			foreach (DictionaryEntry wpis in e.Data)
				if (wpis.Value is string)
					bufor.AppendLine(((!pCzyBezSeparacjiLinii && bufor.Length > 0) ? "\r\n" : string.Empty) + wpis.Value?.ToString());

			bufor.AppendLine(e.Message);
		}

		return bufor.ToString();
	}

	/// <summary>
	/// Pobierz dane typu Boolean.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns>Bool.</returns>
	public static bool DajDBBoolean(this object pObiekt)
	{
		if (pObiekt == null || pObiekt == System.DBNull.Value)
			return false;

		if (pObiekt is bool)
		{
			return (bool)pObiekt;
		}
		else if (pObiekt is int)
		{
			// Only positive numbers mean true; zero and negatives give false.
			return ((int)pObiekt > 0 ? true : false);
		}
		else if (pObiekt is decimal)
		{
			return ((decimal)pObiekt > 0M ? true : false);
		}
		else if (pObiekt is string)
		{
			// Only the text "true", in any letter case and ignoring surrounding spaces, is true;
			// "1" or "yes" gives false.
			return (((string)pObiekt).ToUpper(CultureInfo.InvariantCulture).Trim() == "TRUE" ? true : false);
		}
		else
		{
			throw new InvalidCastException("Nie można skonwertować wartości na Boolean");
		}
	}

	/// <summary>
	/// Pobierz dane typu tablica bajtów.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns>Tablica bajtów.</returns>
	public static byte[] DajDBByteArray(this object pObiekt)
	{
		// Null, DBNull and any type other than byte[] all give an empty array, never null.
		if (pObiekt == null || pObiekt == DBNull.Value)
			return new byte[0];

		if (pObiekt is byte[])
		{
			return pObiekt as byte[];
		}
		else
		{
			return new byte[0];
		}
	}

	/// <summary>
	/// Pobierz dane typu DateTime.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns><see cref="DateTime"/>.</returns>
	public static DateTime DajDBDateTime(this object pObiekt) => pObiekt.DajDBDateTimeNullable() ?? DateTime.MinValue;

	/// <summary>
	/// Pobierz dane typu DateTime?.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns><see cref="DateTime"/>?.</returns>
	public static DateTime? DajDBDateTimeNullable(this object pObiekt)
	{
		if (pObiekt == null || pObiekt == DBNull.Value)
			return null;

		if (pObiekt is DateTime)
		{
			return (DateTime)pObiekt;
		}
		else if (pObiekt is DateTime?)
		{
			return (DateTime?)pObiekt;
		}
		else if (pObiekt is string)
		{
			return ((string)pObiekt).DajDate();
		}
		else
		{
			throw new InvalidCastException("Nie można skonwertować wartości na DateTime?");
		}
	}

	/// <summary>
	/// Pobierz dane typu Decimal.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns>Decimal.</returns>
	public static decimal DajDBDecimal(this object pObiekt)
	{
		if (pObiekt == null || pObiekt == DBNull.Value)
			return 0M;
	
		if (pObiekt is decimal)
		{
			return (decimal)pObiekt;
		}
		else if (pObiekt is int)
		{
			return (int)pObiekt;
		}
		else if (pObiekt is bool)
		{
			return ((bool)pObiekt ? 1M : 0M);
		}
		else if (pObiekt is string)
		{
			if (decimal.TryParse(((string)pObiekt).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal wartosc))
			{
				return wartosc;
			}
			else
			{
				return 0M;
			}
		}
		else
		{
			throw new InvalidCastException("Nie można skonwertować wartości na Decimal");
		}
	}

	/// <summary>
	/// Pobierz dane typu Double.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns>Double.</returns>
	public static double DajDBDouble(this object pObiekt)
	{
		if (pObiekt == null || pObiekt == DBNull.Value)
			return 0;
	
		if (pObiekt is double)
		{
			return (double)pObiekt;
		}
		else if (pObiekt is int)
		{
			return (int)pObiekt;
		}
		else if (pObiekt is bool)
		{
			return ((bool)pObiekt ? 1 : 0);
		}
		else if (pObiekt is string)
		{
			if (double.TryParse(((string)pObiekt).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out double wartosc))
			{
				return wartosc;
			}
			else
			{
				return 0;
			}
		}
		else
		{
			throw new InvalidCastException("Nie można skonwertować wartości na Double");
		}
	}

	/// <summary>
	/// Pobierz dane typu Guid.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns>Guid.</returns>
	public static Guid DajDBGuid(this object pObiekt)
	{
		// Like the other readers, null and DBNull give the empty value.
		if (pObiekt == null || pObiekt == DBNull.Value)
			return Guid.Empty;

		if (pObiekt is Guid)
		{
			return (Guid)pObiekt;
		}
		else
		{
			throw new InvalidCastException("Nie można skonwertować wartości na Guid");
		}
	}

	/// <summary>
	/// Pobierz dane typu DateTime z datą bieżącą miesiąca.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns><see cref="DateTime"/>.</returns>
	public static DateTime DajDBMiesiac(this object pObiekt) => pObiekt.DajDBMiesiacNullable() ?? new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, 1);

	/// <summary>
	/// Pobierz dane typu DateTime? z datą bieżącą miesiąca.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns><see cref="DateTime"/>?.</returns>
	public static DateTime? DajDBMiesiacNullable(this object pObiekt)
	{
		if (pObiekt == null || pObiekt == DBNull.Value)
			return null;

		if (pObiekt is DateTime)
		{
			DateTime wartosc = (DateTime)pObiekt;
			return new DateTime(wartosc.Year, wartosc.Month, 1);
		}
		else if (pObiekt is DateTime?)
		{
			DateTime? wartosc = (DateTime?)pObiekt;
			return wartosc.HasValue ? new DateTime(wartosc.Value.Year, wartosc.Value.Month, 1) : wartosc;
		}
		else if (pObiekt is string)
		{
			return ((string)pObiekt).DajMiesiac();
		}
		else
		{
			throw new InvalidCastException("Nie można skonwertować wartości na DateTime?");
		}
	}

	/// <summary>
	/// Pobierz dane typu Integer.
	/// </summary>
	/// <param name="pObiekt">Wartość sprawdzana.</param>
	/// <returns>Int.</returns>
	public static int DajDBInt(this object pObiekt)
	{
		if (pObiekt == null || pObiekt == DBNull.Value)
			return 0;

		if (pObiekt is int)
		{
			return (int)pObiekt;
		}
		else if (pObiekt is bool)
		{
			return ((bool)pObiekt ? 1 : 0);
		}
		else if (pObiekt is decimal)
		{
			// The fraction is dropped toward zero, so 2.9 gives 2 and -2.9 gives -2; values beyond
			// the Int32 range make Convert throw OverflowException.
			return Convert.ToInt32(Math.Truncate((decimal)pObiekt));
		}
		else if (pObiekt is string)
		{
			// Parsing uses the current culture, while the decimal and double readers use the
			// invariant culture.
			if (int.TryParse(((string)pObiekt).Trim(), out int wartosc))
			{
				return wartosc;
			}
			else
			{
				return 0;
			}
		}
		else
		{
			throw new InvalidCastException("Nie można skonwertować wartości na Int32");
		}
	}

	/// <summary>
	/// Daj wartość string z obiektu bazy danych; null i DBNull dają string.Empty.
	/// </summary>
	/// <param name="pObiekt">Wartość odczytana z bazy danych.</param>
	public static string DajDBString(this object pObiekt)
	{
		if (pObiekt == null || pObiekt == DBNull.Value)
			return string.Empty;

		return Convert.ToString(pObiekt, CultureInfo.InvariantCulture);
	}
}
