namespace Ellano.Data.Interfaces.Providers
{
    /// <summary>
    /// The resource key of an enum member's display text.
    /// </summary>
    public class LocalizableStringAttribute : System.Attribute
    {
        public LocalizableStringAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
