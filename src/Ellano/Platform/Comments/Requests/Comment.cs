/*
 * Input for saving a comment: SaveCommentAsync runs Validate on it and then copies its fields onto
 * the stored entity. Validate requires a subject or a body, and a non-null RefGuId. A zero
 * CommentId means a new comment.
 */
using Ellano.Platform.Comments.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Comments.Requests
{
    public class Comment : BaseRequest, IRequest
    {
        public long CommentId
        {
            get;
            set;
        }
        public long ParentId
        {
            get;
            set;
        }
        public string CommentBody
        {
            get;
            set;
        }
        public string CommentSubject
        {
            get;
            set;
        }
        public long FromUserId
        {
            get;
            set;
        }
        public string RefGuId
        {
            get;
            set;
        }

        public long RefId
        {
            get;
            set;
        }
        public string MessageUrl
        {
            get;
            set;
        }

        public bool IsSystemGenerated
        {
            get; set;
        }
        public string ImageUrl
        {
            get; set;
        }
        public long InstallPageId
        {
            get;
            set;
        }
        public CommentType CommentType
        {
            get;
            set;
        }
        /// <summary>
        /// When non-zero, the save uses this value; when it is 0, the save uses CommentType's
        /// numeric value instead.
        /// </summary>
        public int CommentTypeId
        {
            get;
            set;
        }

        
        public string CommentsFrom
        {
            get;
            set;
        }
        public string Followers
        {
            get; set;
        }
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            // Only one of subject and body needs text. RefGuId is checked only for null, so an
            // empty string passes. The subject/body check runs first, so a request missing both
            // reports only that error.
            if (string.IsNullOrEmpty(CommentBody) && string.IsNullOrEmpty(CommentSubject))
            {
                return response = ActionResponse.CreateErrorResponse("Error", "mantory field for Subject or body ");
            }
            else if(RefGuId == null)
            {
                return response = ActionResponse.CreateErrorResponse("Error", "RefGuid is mantory");
            }

            return ActionResponse.CreateSuccessResponse("Success");
        }

    }

}
