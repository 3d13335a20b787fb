/*
 * Describes print providers and the PrintTemplate that carries printed output. PrintProvider's
 * GetQuery selects five columns from Ellano_PrintProviders with no join or filter, and
 * GetDefaultSort orders by PrintProviderId. Its Property enum names only PrintProviderId and
 * UniqueKey, although the query returns all five mapped fields.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Templates.Infos
{
    public class PrintProvider : BaseInfo, IInfo
    {
        public enum Property
        {
            PrintProviderId,

            UniqueKey
        }

        public long PrintProviderId { get; set; }

        public string ProviderName { get; set; }

        public string ProviderClass { get; set; }

        public string UniqueKey { get; set; }

        public int PrintProviderTypeId { get; set; }

        public string __TableName => "Ellano_PrintProviders";

        /// <summary>
        /// The column array is sized 5 to match its five entries, one for each mapped property.
        /// </summary>
        public override Select GetQuery()
        {
            string[] columns = new string[5]
            {
                "Ellano_PrintProviders.PrintProviderId",

                "Ellano_PrintProviders.ProviderName",

                "Ellano_PrintProviders.ProviderClass",

                "Ellano_PrintProviders.UniqueKey",

                "Ellano_PrintProviders.PrintProviderTypeId"
            };
            return new Select("Ellano_PrintProviders").Columns(columns);
        }

        public SortList GetDefaultSort()
        {
            return new SortList { new Sort("PrintProviderId", SortOrder.Ascending) };
        }
    }

    /// <summary>
    /// Output of a print: HTML text, an optional CSV-style DataTable, and file name and path.
    /// </summary>
    public class PrintTemplate
    {
        public long PkId { get; set; }

        public string PrintHTML { get; set; }

        public System.Data.DataTable PrintCSV { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}
