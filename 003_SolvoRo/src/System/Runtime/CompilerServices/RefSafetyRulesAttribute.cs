namespace System.Runtime.CompilerServices;

#pragma warning disable

/// <summary>
/// Used by the compiler to indicate the version of C# ref struct rules used when compiling code in this assembly.
/// </summary>
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed partial class RefSafetyRulesAttribute : Attribute
{
    /// <summary>
    /// Stores the given ref struct rules version in Version as-is, without range checking.
    /// </summary>
    public RefSafetyRulesAttribute(int version) => Version = version;
}
