namespace Ellano.Data.Attributes
{
    /// <summary>
    /// Display text of an enum member, and the action it leads to.
    /// </summary>
    public class FriendlyNameAttribute : System.Attribute
    {
        public FriendlyNameAttribute(string name)
        {
            Name = name;
        }

        public FriendlyNameAttribute(string name, string action) : this(name)
        {
            Action = action;
        }

        public string Name { get; }

        public string Action { get; }
    }
}
