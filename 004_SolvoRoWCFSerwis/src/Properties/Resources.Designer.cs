namespace SolvoRo.WCF.Serwis.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("SolvoRo.WCF.Serwis.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string Błędny_identyfikator_sesji_lub_sesja_wygasła {
            get {
                return ResourceManager.GetString("Błędny identyfikator sesji lub sesja wygasła", resourceCulture);
            }
        }
        internal static string Błędny_użytkownik_domeny {
            get {
                return ResourceManager.GetString("Błędny użytkownik domeny", resourceCulture);
            }
        }
        internal static string Błędny_użytkownik_lub_hasło {
            get {
                return ResourceManager.GetString("Błędny użytkownik lub hasło", resourceCulture);
            }
        }
        internal static System.Drawing.Icon Horyzont {
            get {
                object obj = ResourceManager.GetObject("Horyzont", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static string Karta_nie_jest_przypisana_do_żadnego_z_pracowników {
            get {
                return ResourceManager.GetString("Karta nie jest przypisana do żadnego z pracowników", resourceCulture);
            }
        }
        internal static string Nie_określono_stringu_połączenia_z_bazą_danych_Globe {
            get {
                return ResourceManager.GetString("Nie określono stringu połączenia z bazą danych Globe", resourceCulture);
            }
        }
        internal static string Nie_określono_stringu_połączenia_z_bazą_danych_instancji {
            get {
                return ResourceManager.GetString("Nie określono stringu połączenia z bazą danych instancji", resourceCulture);
            }
        }
        internal static string Serwis_S1 {
            get {
                return ResourceManager.GetString("Serwis_S1", resourceCulture);
            }
        }
        internal static string Serwis_S10 {
            get {
                return ResourceManager.GetString("Serwis_S10", resourceCulture);
            }
        }
        internal static string Serwis_S11 {
            get {
                return ResourceManager.GetString("Serwis_S11", resourceCulture);
            }
        }
        internal static string Serwis_S12 {
            get {
                return ResourceManager.GetString("Serwis_S12", resourceCulture);
            }
        }
        internal static string Serwis_S13 {
            get {
                return ResourceManager.GetString("Serwis_S13", resourceCulture);
            }
        }
        internal static string Serwis_S14 {
            get {
                return ResourceManager.GetString("Serwis_S14", resourceCulture);
            }
        }
        internal static string Serwis_S15 {
            get {
                return ResourceManager.GetString("Serwis_S15", resourceCulture);
            }
        }
        internal static string Serwis_S16 {
            get {
                return ResourceManager.GetString("Serwis_S16", resourceCulture);
            }
        }
        internal static string Serwis_S17 {
            get {
                return ResourceManager.GetString("Serwis_S17", resourceCulture);
            }
        }
        internal static string Serwis_S18 {
            get {
                return ResourceManager.GetString("Serwis_S18", resourceCulture);
            }
        }
        internal static string Serwis_S19 {
            get {
                return ResourceManager.GetString("Serwis_S19", resourceCulture);
            }
        }
        internal static string Serwis_S2 {
            get {
                return ResourceManager.GetString("Serwis_S2", resourceCulture);
            }
        }
        internal static string Serwis_S20 {
            get {
                return ResourceManager.GetString("Serwis_S20", resourceCulture);
            }
        }
        internal static string Serwis_S21 {
            get {
                return ResourceManager.GetString("Serwis_S21", resourceCulture);
            }
        }
        internal static string Serwis_S22 {
            get {
                return ResourceManager.GetString("Serwis_S22", resourceCulture);
            }
        }
        internal static string Serwis_S23 {
            get {
                return ResourceManager.GetString("Serwis_S23", resourceCulture);
            }
        }
        internal static string Serwis_S24 {
            get {
                return ResourceManager.GetString("Serwis_S24", resourceCulture);
            }
        }
        internal static string Serwis_S25 {
            get {
                return ResourceManager.GetString("Serwis_S25", resourceCulture);
            }
        }
        internal static string Serwis_S26 {
            get {
                return ResourceManager.GetString("Serwis_S26", resourceCulture);
            }
        }
        internal static string Serwis_S27 {
            get {
                return ResourceManager.GetString("Serwis_S27", resourceCulture);
            }
        }
        internal static string Serwis_S28 {
            get {
                return ResourceManager.GetString("Serwis_S28", resourceCulture);
            }
        }
        internal static string Serwis_S29 {
            get {
                return ResourceManager.GetString("Serwis_S29", resourceCulture);
            }
        }
        internal static string Serwis_S3 {
            get {
                return ResourceManager.GetString("Serwis_S3", resourceCulture);
            }
        }
        internal static string Serwis_S30 {
            get {
                return ResourceManager.GetString("Serwis_S30", resourceCulture);
            }
        }
        internal static string Serwis_S31 {
            get {
                return ResourceManager.GetString("Serwis_S31", resourceCulture);
            }
        }
        internal static string Serwis_S32 {
            get {
                return ResourceManager.GetString("Serwis_S32", resourceCulture);
            }
        }
        internal static string Serwis_S4 {
            get {
                return ResourceManager.GetString("Serwis_S4", resourceCulture);
            }
        }
        internal static string Serwis_S5 {
            get {
                return ResourceManager.GetString("Serwis_S5", resourceCulture);
            }
        }
        internal static string Serwis_S6 {
            get {
                return ResourceManager.GetString("Serwis_S6", resourceCulture);
            }
        }
        internal static string Serwis_S7 {
            get {
                return ResourceManager.GetString("Serwis_S7", resourceCulture);
            }
        }
        internal static string Serwis_S8 {
            get {
                return ResourceManager.GetString("Serwis_S8", resourceCulture);
            }
        }
        internal static string Serwis_S9 {
            get {
                return ResourceManager.GetString("Serwis_S9", resourceCulture);
            }
        }
    }
}
