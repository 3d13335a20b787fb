/*
 * Reads, saves and deletes comments for the platform's action and select APIs, using the Comment
 * read model and the CommentEntity table record. Saving maps the Requests.Comment input onto a new
 * or loaded entity and then reads the stored row back through GetCommentAsync, so the caller
 * receives the joined view. Deleting first loads the comment through GetCommentAsync to check
 * whether it is system generated and whether it is a reply. The two list methods that build
 * display models rely on the two GetCommentsAsync overloads: a string argument selects top-level
 * comments by reference GUID, and a long argument selects direct replies by parent id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Comments.Entities;
using Ellano.Platform.Comments.Enums;
using Ellano.Platform.Comments.Infos;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Comment = Ellano.Platform.Comments.Infos.Comment;


namespace Ellano.Platform.Comments.Managers
{

    internal class CommentManager : BaseManager, ICommentManager
    {
        #region DeleteComment
        /// <summary>
        /// Deletes nothing for a system-generated comment but still reports success. A top-level
        /// comment, one with ParentId 0, is deleted as a single row. For a reply, the database
        /// function fn_Subparent_child_delete supplies the list of comments to remove.
        /// </summary>
        [ActionMethod(ApiName = "delete comment", AppName = "platform", Description = "delete comment", UniqueName = "ellano_communications_deletecomment", MethodName = "deletecomment", ModuleName = "communications", PackageName = "ellano", ParamName1 = "commentid")]
        public async Task<ActionResponse<Comment>> DeleteCommentAsync(ActionRequest request, long CommentId)
        {
            try
            {
				// The lookup runs on the caller's transaction and identity, so it reads inside the
				// same unit of work as the deletes that follow.
				var srequest = new SelectRequest(request.Transaction) { Identity = request.Identity};
                IDbContext _dbContext = Ellano.Dependency.DependencyConfig.Resolve<IDbContext>();
                var returnResponse = await GetCommentAsync(srequest, CommentId);
               
                // Relies on the lookup having returned a comment; any exception thrown here is
                // turned into an error response by the catch below.
                if (!returnResponse.Result.IsSystemGenerated)
                {
                    // With ParentId 0 only this row goes through DeleteAsync; replies that point
                    // to it are not touched by this branch.
                    if(returnResponse.Result.ParentId==0)
                    {
                        await _repository.DeleteAsync<CommentEntity>(request, CommentId);
                    }
                    else
                    {
                        // The function returns its result as one JSON text value, which is read as
                        // a scalar string and parsed on the next lines.
                        string Sppropsql = "select * from fn_Subparent_child_delete('"+CommentId.ToString()+"')";
                        var subres = await _dbContext.ExecuteScalarAsync<string>(GetConnection(srequest), Sppropsql, InstructionType.Text);
                        // Only CommentId is used from each parsed item; each one is deleted
                        // separately through the repository with the original action request.
                        var models = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Comment>>(subres);
                        foreach(var data in models)
                        {
                            await _repository.DeleteAsync<CommentEntity>(request, data.CommentId);
                        }

                       
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // The error code comes from this class name and the current method name, and the
                // exception message is returned as the text.
                return ActionResponse<Comment>.CreateErrorResponse(GetErrorCodeAsync(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
            // Reached on every path that does not throw, including the system-generated case in
            // which nothing was deleted.
            return ActionResponse<Comment>.CreateSuccessResponse($"Comments deleted successfully");
        }
        #endregion

        #region GetComment
        [SelectMethod(ApiName = "get comment", AppName = "platform", Description = "get comment", UniqueName = "ellano_communications_getcomment", MethodName = "getcomment", ModuleName = "communications", PackageName = "ellano", ParamName1 = "commentid")]
        public async Task<SelectResponse<Comment>> GetCommentAsync(SelectRequest request, long CommentId)
        {
            // Combines the id filter with whatever filter the request already carries, so a
            // caller's extra conditions can turn an existing id into an empty result.
            var filter = Exp.Eq(Comment.Property.CommentId.ToString(), CommentId);
            filter &= request.Filter();
            return await base.GetSingleAsync<Comment>(request.Filter(filter));
        }
        #endregion

        #region GetComments
        /// <summary>
        /// Returns only top-level comments (ParentId 0) of type 1 for the given reference GUID,
        /// together with any filter already on the request.
        /// </summary>
        public async Task<SelectResponse<List<Comment>>> GetCommentsAsync(SelectRequest request, string RefGuid)
        {
            var filter = Exp.Eq(Comment.Property.RefGuId.ToString(), RefGuid);
            filter &= Exp.Eq(Comment.Property.ParentId.ToString(), 0);
            
            filter &= Exp.Eq(Comment.Property.CommentTypeId.ToString(),1 );
            filter &= request.Filter();
            return await base.GetListAsync<Comment>(request.Filter(filter));
        }
        #endregion

        #region GetNewComments
        public async Task<SelectResponse<List<NComment>>> GetNCommentsAsync(SelectRequest request, string RefGuid)
        {
            var filter = Exp.Eq(NComment.Property.RefGuid.ToString(), RefGuid);
            // Adds the request's existing filter only when there is one; otherwise the GUID
            // condition is used alone.
            filter = (request.Filter()==null)?filter: request.Filter() & filter;
            return await base.GetListAsync<NComment>(request.Filter(filter));
        }
        #endregion

        #region GetCommentsByParent
        /// <summary>
        /// Overload chosen by a long argument: returns the direct replies of one comment, not the
        /// whole reply tree.
        /// </summary>
        public async Task<SelectResponse<List<Comment>>> GetCommentsAsync(SelectRequest request, long ParentId)
        {
            var filter = Exp.Eq(Comment.Property.ParentId.ToString(), ParentId);
            filter &= request.Filter();
            return await base.GetListAsync<Comment>(request.Filter(filter));
        }
        #endregion

        #region SaveComment
        /// <summary>
        /// Validation failures return code "1". An unexpected exception is recorded through
        /// IRuleManager and returns "500". A successful save returns the saved comment re-read with
        /// its joined columns.
        /// </summary>
        [ActionMethod(ApiName = "save comment", AppName = "platform", Description = "save comment", UniqueName = "ellano_communications_savecomment", MethodName = "savecomment", ModuleName = "communications", PackageName = "ellano")]
        public async Task<ActionResponse<Comment>> SaveCommentAsync(ActionRequest request, Requests.Comment obj)
        {
            var DisableEventLog = request.DisableEventLog;

            try
            {
                ActionResponse response = obj.Validate(request);
                if (response.Status.Equals(ResponseStatus.Fail))
                {
                    return ActionResponse<Comment>.CreateErrorResponse("1", $"{response.Message}");
                }
                // Shares the action request's context, so the read after the save sees the row
                // just written.
                var srequest = SelectRequest.FromRequest(request);
                CommentEntity entity;
                // CommentId 0 means insert; any other id loads the existing entity, and every
                // mapped field below then overwrites it.
                if (obj.CommentId == 0)
                {
                    entity = new CommentEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<CommentEntity>(srequest, obj.CommentId);
                }

                entity.RefId = obj.RefId;
                entity.RefGuId = obj.RefGuId;
                entity.CommentSubject = obj.CommentSubject;
                entity.CommentBody = obj.CommentBody;
                entity.IsSystemGenerated = obj.IsSystemGenerated;
                // A FromUserId of 0 falls back to the calling user's id.
                entity.FromUserId = obj.FromUserId == 0 ? request.Identity.UserId : obj.FromUserId;
                entity.ImageUrl = obj.ImageUrl;
                entity.ParentId = obj.ParentId;
                entity.MessageUrl = obj.MessageUrl;
                // An explicit CommentTypeId takes precedence; only when it is 0 is the CommentType
                // enum's numeric value stored instead.
                if(obj.CommentTypeId!=0)
                {
                    entity.CommentTypeId = obj.CommentTypeId;
                }
                else
                {
                    entity.CommentTypeId = (int)obj.CommentType;
                }

                // For comments that are not system generated, the version GUID is set to the
                // reference GUID; system-generated ones keep whatever the entity already had.
                if (!entity.IsSystemGenerated)
                {
                    entity.versionguid = obj.RefGuId;
                }
                // The event log is switched off only for this repository save. The caller's
                // setting is restored right after the save and again in the catch, so it does not
                // stay disabled for later work on the same request.
                request.DisableEventLog = true;
                var subresult = await _repository.SaveAsync(request, entity);
                request.DisableEventLog = DisableEventLog;

                entity = subresult.Result;
                // Re-reads by the saved entity's id so the response includes the author name,
                // designation and reply count, which the entity does not have.
                var info = await GetCommentAsync(srequest, entity.__Id);
                
                return ActionResponse<Comment>.CreateSuccessResponse($"Comments saved successfully", info.Result);
            }
            catch (Exception ex)
            {
                // Restores the caller's event-log setting first, because the exception may have
                // been thrown while it was switched off.
                request.DisableEventLog = DisableEventLog;

                string error = ex.Message;
                IRuleManager _rulesManager = Ellano.Dependency.DependencyConfig.Resolve<IRuleManager>();

                // Appends the inner message only when it adds new text, for example "outer |
                // inner".
                if (ex.InnerException != null)
                {
                    if (ex.Message != ex.InnerException.Message)
                        error = error + " | " + ex.InnerException.Message;
                }

                var errorlog = new ErrorLog();
                errorlog.ErrorMessage = "Error While Saving Comment";
                // Serializes the incoming request object so the failing input is kept in the log.
                errorlog.ErrorObject = JsonSerializer.Serialize(obj).ToString();
                errorlog.Message = error;
                errorlog.Source = !string.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                errorlog.StackTrace = !string.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                errorlog.HelpLink = !string.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                await _rulesManager.SaveErrorLogAsync(request, errorlog);
                // The error log is written before returning; if writing it throws, that exception
                // reaches the caller instead of this response.
                return ActionResponse<Comment>.CreateErrorResponse("500", ex.Message);
            }
        }
        #endregion

        #region GetMyCommentsByGuid
        [SelectMethod(ApiName = "get my comments by guid", AppName = "platform", Description = "get my comments by guid", UniqueName = "ellano_communications_getmycommentsbyguid", MethodName = "getmycommentsbyguid", ModuleName = "communications", PackageName = "ellano", ParamName1 = "refGuid")]
        public async Task<SelectResponse<List<Comment>>> GetMyCommentsByGuidAsync(SelectRequest request, string refGuid)
        {          
            // Uses the string overload, so only top-level type-1 comments for this GUID are
            // listed.
            var InfoList = await GetCommentsAsync(request, refGuid);
            List<Comment> models = new List<Comment>();
            foreach (var mes in InfoList.Result)
            {
                var action = "";

                var enumVal = mes.CommentTypeId;
                // Maps the numeric type to a label. For example, 7 gives "Sent mail" and 1 gives
                // "Commented". Any value not listed leaves the action as an empty string.
                switch (enumVal)
                {
                    case 5:
                        action = "Made a call";
                        break;
                    case 1:
                        action = "Commented";
                        break;
                    case 2:
                        action = "Created";
                        break;
                    case 4:
                        action = "Removed";
                        break;
                    case 9:
                        action = "performed an action";
                        break;
                    case 7:
                        action = "Sent mail";
                        break;
                    case 8:
                        action = "Created a meeting";
                        break;
                    case 3:
                        action = "Modified";
                        break;
                    case 6:
                        action = "Notified";
                        break;

                }
                // Builds a fresh display model with a chosen subset of fields, so anything not
                // copied, such as RefGuId or ParentId, stays at its default. Enum.Parse on the
                // numeric string also accepts numbers that are not named CommentType members,
                // producing that raw value.
                var model = new Comment()
                {
                    CommentId = mes.CommentId,
                    CommentSubject = mes.CommentSubject,
                    CommentBody = mes.CommentBody,
                    CreatedName = mes.CreatedByName,
                    StatusId = mes.StatusId,
                    IconName = mes.IconName,
                    IconColor = mes.IconColor,
                    CreatedDate = mes.CreatedDate,
                    CreatedByPhotoUrl = mes.CreatedByPhotoUrl,
                    ImageUrl = mes.ImageUrl,
                    CommentType = (CommentType)System.Enum.Parse(typeof(CommentType), mes.CommentTypeId.ToString()),
                    DesignationName = mes.DesignationName,
                    FromUserName = mes.FromUserName,
                    FromUserPhotoUrl = mes.FromUserPhotoUrl,
                    CurrentUserPhotoImage = mes.CurrentUserPhotoImage,
                    Action = action,
                    Notes = mes.Notes,
                    ParentCommentCount = mes.ParentCommentCount,
                    VersionGuid = mes.VersionGuid,
                    CreatedBy = mes.CreatedBy,
                    IsSystemGenerated = mes.IsSystemGenerated,
                };
                models.Add(model);
            }
            return new SelectResponse<List<Comment>>
             { Result = models };
        }
        #endregion

        #region GetCommentsByParentId
        [SelectMethod(ApiName = "get comments by parentid", AppName = "platform", Description = "get comments by parentid", UniqueName = "ellano_communications_getcommentsbyparentid", MethodName = "getcommentsbyparentid", ModuleName = "communications", PackageName = "ellano", ParamName1 = "commentid")]
        public async Task<SelectResponse<List<Comment>>> GetCommentsByParentIdAsync(SelectRequest request, long CommentId)
        {
            // Starts from a new request holding only the caller's identity, so the caller's
            // filters and transaction are not applied here. The long argument selects the ParentId
            // overload, so the result is the direct replies of CommentId.
            var srequest = new SelectRequest(null) { Identity = request.Identity };

            var commentinfo = await GetCommentsAsync(srequest, CommentId);
           
            List<Comment> model = new List<Comment>();
          
            foreach (var com in commentinfo.Result)
            {
                // Parses the stored numeric type into CommentType; a number with no named member
                // still parses, as its raw value.
                CommentType commType = (CommentType)System.Enum.Parse(typeof(CommentType), com.CommentTypeId.ToString());
                var Models = new Comment()
                {
                    CommentBody = com.CommentBody,
                    CommentSubject = com.CommentSubject,
                    CommentId = com.CommentId,
                    CommentType = commType,
                    CreatedByPhotoUrl = com.CreatedByPhotoUrl,
                    CreatedDate = com.CreatedDate,
                    CreatedName = com.CreatedByName,
                    DesignationName = com.DesignationName,
                    FromUserPhotoUrl = com.FromUserPhotoUrl,
                    FromUserName = com.FromUserName,                  
                    ParentCommentCount = com.ParentCommentCount,
                    CreatedBy = com.CreatedBy
                };
                model.Add(Models);
            }
            return new SelectResponse<List<Comment>>
            {
                Result = model
            };
        }
        #endregion
    }
}
