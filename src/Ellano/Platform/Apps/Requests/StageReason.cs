/*
 * Request holding one reason text for a stage, with an integer reason type; its Validate returns
 * null.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class StageReason : BaseRequest, IRequest
    {
        public long StageReasonId { get; set; }
        public string Reason { get; set; }
        public long StageId { get; set; }
        public int ReasonType { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
