/*
 * Strongly typed application settings class reached through a single shared Default instance.
 */
namespace SolvoRo.WCF.Host.Properties;


[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "18.7.0.0")]
internal sealed class Settings :
    global::System.Configuration.ApplicationSettingsBase {
    /// <summary>
    /// Created once when the type is first used, and wrapped by Synchronized so access from several
    /// threads is serialized.
    /// </summary>
    private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
    
    public static Settings Default {
        get {
            return defaultInstance;
        }
    }
}
