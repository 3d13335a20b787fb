/*
 * Pairs a query string with dynamically typed data that goes with it.
 */
namespace Ellano.Platform.DataSources.Infos
{
    public class Query
    {
        public string QueryString { get; set; }

        public dynamic QueryData { get; set; }
    }
}
