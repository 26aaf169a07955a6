/*
 * Exposes images embedded in the assembly's resource table as typed properties, all read through
 * one lazily created ResourceManager.
 */
namespace SolvoRo.WCF.Host.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal class Resources {

    private static global::System.Resources.ResourceManager resourceMan;

    internal static global::System.Resources.ResourceManager ResourceManager {
        get {
            // Built on first access only, then reused by every property below.
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new global::System.Resources.ResourceManager("SolvoRo.WCF.Host.Properties.Resources", typeof(Resources).Assembly);
            }
            return resourceMan;
        }
    }

    /// <summary>
    /// Each read calls GetObject afresh and casts the result. A missing name gives null, and a
    /// stored object of another type throws InvalidCastException.
    /// </summary>
    internal static global::System.Drawing.Icon Horyzont => (global::System.Drawing.Icon)ResourceManager.GetObject("Horyzont");

    internal static global::System.Drawing.Bitmap Start => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Start");

    internal static global::System.Drawing.Bitmap Stop => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Stop");
}
