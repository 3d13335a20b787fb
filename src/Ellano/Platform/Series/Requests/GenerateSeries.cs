/*
 * Holds a series id, an optional transaction date, and a table name and column name.
 */
namespace Ellano.Platform.Series.Requests
{
    public class GenerateSeries
    {
        public long SeriesId { get; set; }

        public DateTime? TransactionDate { get; set; }

        public string TableName { get; set; }

        public string SeriesColumnName { get; set; }
    }
}
