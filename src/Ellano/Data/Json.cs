namespace Ellano.Data
{
    /// <summary>
    /// Query result as JSON text, with the total row count when the provider knows it.
    /// </summary>
    public class Json
    {
        public string Data { get; set; }

        public long Count { get; set; }
    }
}
