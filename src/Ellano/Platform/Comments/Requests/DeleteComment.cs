/*
 * Delete request carrying only a comment id; its Validate accepts every value.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Comments.Requests
{
    public class DeleteComment : BaseRequest, IRequest
    {
        public long CommentId
        {
            get;
            set;
        }

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
