namespace Ellano.Data.Attribute
{
    /// <summary>
    /// The table, view or column name a class or property stands for.
    /// </summary>
    public class AliasAttribute : System.Attribute
    {
        public AliasAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// The key column of a class and the columns that make up its dynamic keys.
    /// </summary>
    public class DataPropertiesAttribute : System.Attribute
    {
        public string MemberPK { get; set; }

        public string DynamicPks { get; set; }
    }

    public class PrimaryKeyAttribute : System.Attribute
    {
        public bool IsIdentity { get; set; }
    }

    /// <summary>
    /// The class whose table a key property refers to.
    /// </summary>
    public class ReferencesAttribute : System.Attribute
    {
        public ReferencesAttribute(System.Type type)
        {
            Type = type;
        }

        public System.Type Type { get; }
    }

    public enum SpitemType
    {
        Get = 1,
    }

    /// <summary>
    /// Marks a class read through a stored procedure of the given kind.
    /// </summary>
    public class SpitemAttribute : System.Attribute
    {
        public SpitemType Type { get; set; }
    }
}
