/*
 * Small request naming an import format by integer id and name; Validate accepts every instance
 * with an empty response.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Portability.Requests
{
    public class ImportFormat : BaseRequest, IRequest
    {
        public int ImportFormatId { get; set; }
        public string ImportFormatName { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
