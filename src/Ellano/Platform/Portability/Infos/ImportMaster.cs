/*
 * Bundles what one import pass works on: the spreadsheet rows as a DataTable, the connected forms,
 * form properties and import columns grouped by a long key, and the Import record.
 */
using System.Collections.Generic;
using System.Data;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.Portability.Infos
{
    public class ImportMaster
    {
        public DataTable ExcelData { get; set; }
        public List<ConnectedForm> ConnectedForms { get; set; }
        public Dictionary<long, List<FormProperty>> FormProperties { get; set; }
        public Dictionary<long, List<ImportColumn>> ImportColumns { get; set; }

        public Import Import { get; set; }
    }
}
