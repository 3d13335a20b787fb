namespace Ellano.Data
{
    /// <summary>
    /// A named value bound to a query placeholder. The name may be given with or without the
    /// dialect's parameter symbol; the provider matches either form.
    /// </summary>
    public class Parameter
    {
        public Parameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }
}
