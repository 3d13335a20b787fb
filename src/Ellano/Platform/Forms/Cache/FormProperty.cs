/*
 * Cached form property that links a property name and index to a table and column. Value stays a
 * string even when IsNumber is true.
 */
namespace Ellano.Platform.Forms.Cache
{
    public class FormProperty
    {
        public int PropertyIndex { get; set; }
        public string PropertyName { get; set; }
        public bool IsMultiple { get; set; }
        public string TableName { get; set; }
        public bool IsNumber { get; set; }
        public string ColumnName { get; set; }
        public string Value { get; set; }
    }
}
