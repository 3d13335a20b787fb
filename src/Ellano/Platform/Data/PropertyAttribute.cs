using System;

namespace Ellano.Platform.Data
{
    /// <summary>
    /// Marks an info property with the member of the info's own Property enum that names its
    /// column in typed filters. A marker: callers build filters from the enum itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyAttribute : Attribute
    {
        public object Property { get; }

        public PropertyAttribute(object property)
        {
            Property = property;
        }
    }
}
