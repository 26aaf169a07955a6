namespace SolvoRo.WindowsForms.Fundament;


/// <summary>
/// Parametry wykonania.
/// </summary>
public struct ParametryWykonania
{
    /// <summary>
    /// Przekazanie wartości domyślnych.
    /// </summary>
    /// <returns>Parametry wykonania.</returns>
    public static ParametryWykonania Domyslne => new ParametryWykonania();

	/// <summary>
	/// Pobierz lub ustaw wartość.
	/// </summary>
	public bool CichyTryb { get => _cichyTryb; set => _cichyTryb = value; }

	/// <summary>
	/// Pobierz lub ustaw wartość.
	/// </summary>
	public bool NieNotuj { get => _nieNotuj; set => _nieNotuj = value; }

    /// <summary>
    /// Pobierz lub ustaw wartość.
    /// </summary>
    public bool NieWysylaj { get => _nieWysylaj; set => _nieWysylaj = value; }

	/// <summary>
	/// Pobierz lub ustaw wartość.
	/// </summary>
	public bool Throw { get => _throw; set => _throw = value; }

	/// <summary>
	/// Wartość - nie wyświetlać komunikatu o błędzie.
	/// </summary>
	private bool _cichyTryb;

	/// <summary>
	/// Wartość - nie zapisywać błędu.
	/// </summary>
	private bool _nieNotuj;

    /// <summary>
    /// Wartość - nie kolejkować wiadomości o błędach.
    /// </summary>
    private bool _nieWysylaj;

	/// <summary>
	/// Wartość - rzucić eksecption.
	/// </summary>
	private bool _throw;
}
