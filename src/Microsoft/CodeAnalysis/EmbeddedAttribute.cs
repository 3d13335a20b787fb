/*
 * Declares an internal sealed attribute with no members, visible only within this assembly.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute { }
}
