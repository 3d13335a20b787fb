/*
 * Request holding in memory everything one master import works from: the sheet rows as a
 * DataTable, the connected forms, form properties and import columns, the import record, a date
 * format, a log id and the master and documents files.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using Ellano.Core;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Tenants.Infos;

namespace Ellano.Platform.Portability.Requests
{
    public class ImportMaster : BaseRequest, IRequest
    {
        public long PortabilityId { get; set; }
        public string DateFormat { get; set; }
        public bool IsParentTenant { get; set; }
        public DataTable ExcelData { get; set; }
        public List<Infos.ConnectedForm> ConnectedForms { get; set; }
        /// <summary>
        /// Both dictionaries are keyed by a long id and hold a list per key; they stay null until a
        /// caller sets them.
        /// </summary>
        public Dictionary<long, List<Forms.Infos.FormProperty>> FormProperties { get; set; }
        public Dictionary<long, List<Infos.ImportColumn>> ImportColumns { get; set; }
        public Portability.Infos.Import Import { get; set; }
        public string DataApiLogId { get; set; }
        public FileInfo MasterFile { get; set; }
        public Ellano.Core.Helpers.Files.Infos.File DocumentsFile { get; set; }
        /// <summary>
        /// Checks none of these members, so a request with a null ExcelData or empty ConnectedForms
        /// passes.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
