/*
 * Request describing one import: its id, code and description, the import file path and actual
 * path, its portability provider, and counts of errors and imported rows with a status id.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Portability.Infos;

namespace Ellano.Platform.Portability.Requests
{
    public class Import : BaseRequest, IRequest
    {
        public long ImportId { get; set; }
        public string ImportCode { get; set; }
        public string Description { get; set; }
        public string ImportFilePath { get; set; }
        public string ActualPath { get; set; }
        public long PortabilityProviderId { get; set; }
        public int ErrorCount { get; set; }
        public int ImportedCount { get; set; }
        public int ImportStatusId { get; set; }
        /// <summary>
        /// Inspects no field and returns an empty response, so zero ids, null paths and negative
        /// counts all pass.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
