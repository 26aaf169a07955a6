namespace SolvoRo.WCF.Serwis
{
	/// <summary>
	/// Progi ról operatora porównywane z rolą użytkownika (MenadzerOdbic: Rola >= próg).
	/// Kolejność: Operator (pracownik) &lt; Kierownik &lt; KierownikAdministratora (kadry) &lt; Admin.
	/// </summary>
	public static class RolaOperatora
	{
		public const RoleUzytkownika Operator = RoleUzytkownika.Pracownik;
		public const RoleUzytkownika Kierownik = RoleUzytkownika.Kierownik;
		public const RoleUzytkownika KierownikAdministratora = RoleUzytkownika.Kadry;
		public const RoleUzytkownika Admin = RoleUzytkownika.Administrator;
	}
}
