/*
 * Request that pairs a TagId with a ParentId under its own TagParentId.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Requests
{
    public class TagParent : BaseRequest, IRequest
    {
        public long TagParentId { get; set; }

        public long TagId { get; set; }

        public long ParentId { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
