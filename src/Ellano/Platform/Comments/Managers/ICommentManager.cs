using System.Threading.Tasks;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Comments.Infos;



namespace Ellano.Platform.Comments.Managers
{
    /// <summary>
    /// Provide implementation for the methods defined to manage comments
    /// </summary>
    public interface ICommentManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// This action saves or updates the comment.
        /// </summary>
        /// <param name="request">Request object contains the token, which provides the claims containing the information of the requesting user.</param>
        /// <param name="obj">This is the comment information provided by the user either to save the information or to update the information that is already stored in the database.</param>
        /// <returns>This is the output object that would be sent as result for this action.</returns>
        Task<ActionResponse<Comment>> SaveCommentAsync(ActionRequest request, Requests.Comment obj);

        /// <summary>
        /// This action retrieves the comments related to any specific case
        /// </summary>
        /// <param name="request">Request object contains the token, which provides the claims containing the information of the requesting user and additional information about the need of the comments.</param>
        /// <param name="RefGuid">This is the GUID of the Case for which the comments are to be related with.</param>
        /// <returns>Returns the Response with list of comments and other reattributes as the output collection.</returns> 
        Task<SelectResponse<List<Comment>>> GetCommentsAsync(SelectRequest request, string RefGuid);

        /// <summary>
        /// This method retrieves a list of comments based on the parent id string
        /// </summary>
        /// <param name="request">Request object contains the token, which provides the claims containing the information of the requesting user and additional information of the reattributes to be retrieved in the response.</param>
        /// <param name="ParentId">Parent id against which the comments are to be retrieved</param>
        /// <returns>The Response with the list of comments as the output collection</returns>
        Task<SelectResponse<List<Comment>>> GetCommentsAsync(SelectRequest request, long ParentId);

        /// <summary>
        /// This method fetches the details of single commet details for the provided comment id.
        /// </summary>
        /// <param name="request">Request object contains the token, which provides the claims containing the information of the requesting user and additional information about the specific output or columns of data required.</param>
        /// <param name="CommentId">Provides the comment id for which the comment details are to be fetched.</param>
        /// <returns>Returns the response with single comment detail as the output collection.</returns>
        Task<SelectResponse<Comment>> GetCommentAsync(SelectRequest request, long CommentId);

        /// <summary>
        /// This action deletes the commentid provided comment
        /// </summary>
        /// <param name="request">Request object provides the token, which provides the claims containing the information about the requesting user</param>
        /// <param name="CommentId">Comment id of the comemnt that needs to be deleted.</param>
        /// <returns>Returns the Response with the detail of the deleted comment as the output collection.</returns>
        Task<ActionResponse<Comment>> DeleteCommentAsync(ActionRequest request, long CommentId);

        /// <summary>
        /// This Method retrieves the a comments with children and groups them for display on forum.
        /// </summary>
        /// <param name="request">Request object contains the token, which provides the claims containing the information of the requesting user and additional information about the need of the comments.</param>
        /// <param name="RefGuid">This is the GUID of the Code for which the comments are to be related with.</param>
        /// <returns>Returns the Response with list of comments and other attributes as the output collection.</returns>
        Task<SelectResponse<List<NComment>>> GetNCommentsAsync(SelectRequest request, string RefGuid);
        /// <summary>
        /// This Method retrieves a list of comments based on the RefGuid with a filter for a single user.
        /// </summary>
        /// <param name="request">Request object contains the token, which provides the claims containing the information of the requesting user and additional information of the reattributes to be retrieved in the response.</param>
        /// <param name="refGuid">Parent id against which the comments are to be retrieved</param>
        /// <returns></returns>
        Task<SelectResponse<List<Comment>>> GetMyCommentsByGuidAsync(SelectRequest request, string refGuid);
        /// <summary>
        /// This Method retrieves the child comments against a parent comment based on the commentid
        /// </summary>
        /// <param name="request">Request object contains the token, which provides the claims containing the information of the requesting user and additional information about the need of the comments.</param>
        /// <param name="CommentId">Parent Comment Id to get all the owner commnts.</param>
        /// <returns>Returns the Response with list of comments and other attributes as the output collection.</returns>
        Task<SelectResponse<List<Comment>>> GetCommentsByParentIdAsync(SelectRequest request, long CommentId);
    }
}
