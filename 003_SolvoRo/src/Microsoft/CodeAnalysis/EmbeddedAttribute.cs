using System;

namespace Microsoft.CodeAnalysis;

#pragma warning disable

/// <summary>
/// Indicates that the compiler can emit this type if needed. The type is an internal implementation
/// detail which should never be exposed or directly referenced in source code.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Interface, Inherited = false)]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal sealed class EmbeddedAttribute : Attribute
{
}
