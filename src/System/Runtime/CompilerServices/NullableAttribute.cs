#pragma warning disable CS1591

using System;

namespace System.Runtime.CompilerServices
{
    // This attribute is used to represent the nullability of reference types in method signatures.
    // Used from C# 8.0 or above.
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// A single flag applies to the whole type, and it is wrapped in a one-element array.
        /// </summary>
        public NullableAttribute(byte a) => NullableFlags = new byte[] { a };
        /// <summary>
        /// One flag per type component, in order.
        /// </summary>
        public NullableAttribute(byte[] a) => NullableFlags = a;
    }

    // This attribute is used to represent the nullability of reference types in type declarations.
    // Used from C# 8.0 or above.
    [AttributeUsage(
         AttributeTargets.Class |
         AttributeTargets.Struct |
         AttributeTargets.Method |
         AttributeTargets.Interface |
         AttributeTargets.Delegate,
         AllowMultiple = false,
         Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Gives the default nullability for members inside the annotated declaration.
        /// </summary>
        public NullableContextAttribute(byte a) => Flag = a;
    }
}
