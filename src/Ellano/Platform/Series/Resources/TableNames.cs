/*
 * Exposes the series and series format table names as static strings.
 */
namespace Ellano.Platform.Series.Resources
{
    public class TableNames
    {
        public TableNames() { }
        public static string Series = "Ellano_Series";
        public static string SeriesFormat = "Ellano_SeriesFormats";
    }
}
