namespace Ellano.Data
{
    /// <summary>
    /// Marks a property as a table column, and whether it is the (identity) key.
    /// </summary>
    public class YoyoDbColumnAttribute : System.Attribute
    {
        public bool IsPrimaryKey { get; set; }

        public bool IsIdentity { get; set; }
    }
}
