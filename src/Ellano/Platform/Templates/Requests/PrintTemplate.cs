/*
 * Same shape as the Infos PrintTemplate but without the PrintCSV DataTable.
 */
namespace Ellano.Platform.Templates.Requests
{
    public class PrintTemplate
    {
        public long PkId { get; set; }

        public string PrintHTML { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}
