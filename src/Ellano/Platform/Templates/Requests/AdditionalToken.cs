/*
 * Request for a template token; unlike DeleteSeries, Validate returns a new empty ActionResponse
 * rather than null.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Requests
{
    public class AdditionalToken : BaseRequest, IRequest
    {
        public long AdditionalTokenId { get; set; }

        public string token { get; set; }

        public long TemplateId { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
