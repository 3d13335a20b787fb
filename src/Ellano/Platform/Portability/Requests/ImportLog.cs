/*
 * Carries one import log entry: its own id, the import and definition it belongs to, counts,
 * notes, the source line and the log type, with a Validate that checks no field.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Portability.Infos;

namespace Ellano.Platform.Portability.Requests
{
    public class ImportLog : BaseRequest, IRequest
    {
        public long ImportLogId { get; set; }
        public long ImportId { get; set; }
        public long ImportDefinitionId { get; set; }
        public int Count { get; set; }
        public int ErrorCount { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Points to the spreadsheet row that produced this log entry.
        /// </summary>
        public int LineNumber { get; set; }
        public int LogTypeId { get; set; }
        /// <summary>
        /// Every field is accepted, including zero ids and null Notes, and the request argument is
        /// not read.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
