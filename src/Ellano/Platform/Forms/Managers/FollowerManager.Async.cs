/*
 * Manages three linked record sets: follower-to-manager links, follower-to-parent rows and plain
 * followers of a follow id. It also serves a user autocomplete that leaves out users already
 * following. Public methods take an ActionRequest or SelectRequest, narrow its filter with Exp
 * conditions, and read or write through the inherited GetListAsync/GetSingleAsync helpers and
 * _repository. Adding a manager link writes FollowerParent rows through AddFollowerParentAsync,
 * for the direct manager and for every id a database function returns for that manager, before the
 * link itself is saved. Write paths open a request transaction and commit or roll back only when
 * requestTrans.StartedLocal is true, so a caller's enclosing transaction keeps control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellano;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Membership.Infos;
using System.Threading.Tasks;
using System.Data;

namespace Ellano.Platform.Forms.Managers {

    /// <summary>
    /// Most query methods change the SelectRequest they are given by ANDing new conditions onto
    /// request.Filter(), so a request reused across calls carries every earlier condition with it.
    /// </summary>
    internal class FollowerManager : BaseManager_Ext, IFollowerManager, IManager {

        /// <summary>
        /// Returns every FollowerManager row for UserId, combined with any filter the caller
        /// already set on the request.
        /// </summary>
        [SelectMethod(ApiName = "getmanagerfollowersbyuserid", AppName = "platform", Description = "get managerfollowers by userid", UniqueName = "ellano_platform_forms_getmanagerfollowersbyuserid", MethodName = "getmanagerfollowersbyuserid", ModuleName = "followers", PackageName = "ellano", ParamName1 = "userid")]
        public async Task<SelectResponse<List<Infos.FollowerManager>>> GetManagerFollowersAsync(SelectRequest request,long UserId) {
            request.Filter(request.Filter() & Exp.Eq(Infos.FollowerManager.Property.UserId.ToString(),UserId));
            return await GetListAsync<Infos.FollowerManager>(request);
        }
        /// <summary>
        /// Single-row lookup that uses only the filter already on srequest;
        /// DeleteManagerFollowerAsync depends on this overload after setting its own conditions.
        /// </summary>
        public async Task<SelectResponse<Infos.FollowerManager>> GetManagerFollowersAsync(SelectRequest srequest) {
            return await GetSingleAsync<Infos.FollowerManager>(srequest);
        }
        /// <summary>
        /// Finds the one link for a given user and manager pair, the same pair test
        /// AddFollowerManagerAsync uses to spot duplicates.
        /// </summary>
        public async Task<SelectResponse<Infos.FollowerManager>> GetFollowerManagerAsync(SelectRequest request,long UserId,long ManagerId) {
            request.Filter(
              request.Filter() &
              Exp.Eq(Infos.FollowerManager.Property.UserId.ToString(),UserId) &
              Exp.Eq(Infos.FollowerManager.Property.ManagerId.ToString(),ManagerId));
            return await GetSingleAsync<Infos.FollowerManager>(request);
        }


        /// <summary>
        /// ManagerIds is a comma-separated list of numeric ids, for example "4,9" gives two
        /// AddFollowerManagerAsync calls, one with ManagerId 4 and one with 9.
        /// </summary>
        [ActionMethod(ApiName = "save manager", AppName = "platform", Description = "save manager", UniqueName = "ellano_platform_forms_savemanager", MethodName = "savemanager", ModuleName = "followers", PackageName = "ellano")]
        public async Task<ActionResponse<Infos.FollowerManager>> SaveManagerFollowerAsync(ActionRequest request, Requests.FollowerManager model) {
            ActionResponse<Infos.FollowerManager> result = new ActionResponse<Infos.FollowerManager>();
            // An empty entry, such as a trailing comma or an empty string, reaches Convert.ToInt64
            // as "" and throws FormatException.
            string[] ManagerIds = model.ManagerIds.Split(',');

            foreach (string ManagerId in ManagerIds) {
                Requests.FollowerManager ObjReq = new Requests.FollowerManager{
                  UserId = model.UserId,
                    FollowGuid = model.FollowGuid,
                    IsSystemGenerated = model.IsSystemGenerated,
                    IsManager = model.IsManager,
                    ManagerId = Convert.ToInt64(ManagerId),
                };
                // Each call overwrites result, so the caller sees only the response for the last
                // manager id; an error response for an earlier id does not stop the loop.
                result = await AddFollowerManagerAsync(request, ObjReq);
            }
            return result;
            }
        /// <summary>
        /// Adds one user-to-manager link unless the pair already exists. When the pair already
        /// exists, it returns the same success response without writing anything.
        /// </summary>
        public async Task<ActionResponse<Infos.FollowerManager>> AddFollowerManagerAsync(ActionRequest request, Requests.FollowerManager obj) {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync()) { 
                var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                srequest.Filter(
                    srequest.Filter() &
                    Exp.Eq(Infos.FollowerManager.Property.UserId.ToString(),obj.UserId) &
                    Exp.Eq(Infos.FollowerManager.Property.ManagerId.ToString(),obj.ManagerId));
                SelectResponse<Infos.FollowerManager> infos = await GetSingleAsync<Infos.FollowerManager>(srequest);
                // Only a missing pair goes further; statusid 1 marks the new row.
                if (infos.Result == null){
                    var entity = new FollowerManagerEntity();
                    {
                        entity.statusid = 1;
                        entity.UserId = obj.UserId;
                        entity.IsSystemGenerated = obj.IsSystemGenerated;
                        entity.ManagerId = obj.ManagerId;
                        entity.IsManager = obj.IsManager;
                        entity.__IsNewEntity = true;
                    };
                    if(entity != null)
                    {
                        // The direct manager is recorded as a parent of the user first;
                        // AddFollowerParentAsync also adds the user's self row (UserId = ParentId
                        // = user) if that row is missing.
                        var followerparent = new Requests.FollowerParent {
                            UserId = entity.UserId,
                            ParentId = entity.ManagerId
                        };
                       var parentinfo = await AddFollowerParentAsync(request , followerparent);
                        
                        // The function result is read from the single column aliased "manager",
                        // holding a comma-separated id list for the new manager.
                        var sql = "select * from fn_GalmelioCommunications_FollowerManagers(" + followerparent.ParentId.ToString() + ") as manager";
                        var tabledtaa = await GetDataTableAsync(srequest,sql );
                        if( tabledtaa != null && tabledtaa.Rows.Count > 0)
                        {
                            // Only the first row is read. Empty pieces, for example from "5,,8" or
                            // a trailing comma, are skipped for the parent insert.
                            var parentids = tabledtaa.Rows[0]["manager"].ToString().Split(',');
                            bool ManagerExists = false;
                            foreach(var parent in parentids)
                            {
                                if (parent != "")
                                {
                                    followerparent = new Requests.FollowerParent
                                    {
                                        UserId = entity.UserId,
                                        ParentId = Convert.ToInt64(parent),
                                    };
                                    // Each listed id also becomes a parent of the user. This
                                    // insert runs before the equality test below, so a matching id
                                    // is inserted first and then rolled back.
                                    parentinfo = await AddFollowerParentAsync(request, followerparent);
                                }

                                // If the user's own id is in the new manager's list, the link
                                // would make the user its own ancestor. The method rolls back its
                                // own transaction and returns an error. Example: user 5 taking
                                // manager 8, whose list is "3,5", fails at "5".
                                if(parent == entity.UserId.ToString())
                                {

                                
                                    ManagerExists = true;
                                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                    return ActionResponse<Infos.FollowerManager>.CreateErrorResponse("Error","Manager Already Exist");
                                }

                            }

                            if (!ManagerExists)
                            {
                                // The link row is saved only in this branch, after the list has
                                // been read and checked.
                                var data = await _repository.SaveAsync<FollowerManagerEntity>(request, entity);

                            }
                        }

                        // The commit covers the parent rows and the link saved above, when this
                        // method started the transaction.
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    }
                }
            }
            return ActionResponse<Infos.FollowerManager>.CreateSuccessResponse("Manager Follower Saved Successfully", null);

        }


        /// <summary>
        /// Insert-or-update by id: FollowerManagerId 0 builds a new entity, otherwise the stored
        /// row is loaded first. Only ManagerId and UserId are then overwritten. No FollowerParent
        /// rows are touched and no duplicate check is made.
        /// </summary>
        public async Task<ActionResponse> SaveFollowerManagerAsync(ActionRequest request, Requests.FollowerManager obj)
        {
            var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
            var fmanagerentity = new FollowerManagerEntity();
            if (obj.FollowerManagerId == 0) fmanagerentity.__IsNewEntity = true;
            else
            {
                fmanagerentity = await _repository.GetAsync<FollowerManagerEntity>(srequest, obj.FollowerManagerId);
                fmanagerentity.__IsNewEntity = false;
            }

            fmanagerentity.ManagerId = obj.ManagerId;
            fmanagerentity.UserId = obj.UserId;

            var followermanager = await _repository.SaveAsync<FollowerManagerEntity>(request, fmanagerentity);
            // The repository's save status is mapped to a generic success or "Failed" response.
            if (followermanager.Status == ResponseStatus.Success)
            {
              return  ActionResponse.CreateSuccessResponse("FollowerManager Saved successfully");
            }
            else
            {
                return ActionResponse.CreateErrorResponse("Error", "Failed");
            }


        }

        /// <summary>
        /// ContactId must match the row's UserId as well as the id, so an id belonging to another
        /// user finds nothing and the call still reports success.
        /// </summary>
        [ActionMethod(ApiName = "delete manager follower", AppName = "platform", Description = "delete manager follower", UniqueName = "ellano_platform_followers_deletemanagerfollower", MethodName = "deletemanagerfollower", ModuleName = "followers", PackageName = "ellano", ParamName1 = "managerfollowerid", ParamName2 = "contactid")]
        public async Task<ActionResponse<Infos.Follower>> DeleteManagerFollowerAsync(ActionRequest request, long ManagerFollowerId,long ContactId) {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync()) { 
                var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                srequest.Filter(
                    srequest.Filter() &
                    Exp.Eq(Infos.FollowerManager.Property.UserId.ToString(),ContactId)  &
                    Exp.Eq(Infos.FollowerManager.Property.FollowerManagerId.ToString(),ManagerFollowerId));
                try{
                    SelectResponse<Infos.FollowerManager> info = await GetManagerFollowersAsync(srequest);
                    if (info.Result != null){
                        // After the link row is removed, the matching FollowerParent row for the
                        // same user and manager is removed as well.
                        await _repository.DeleteAsync<FollowerManagerEntity>(request, info.Result.FollowerManagerId);
                        
                        // A fresh SelectRequest with only the caller's Identity starts with no
                        // filter, so the link conditions set on srequest do not leak into the
                        // parent lookup.
                        var nrequest = new SelectRequest();
                        nrequest.Identity = request.Identity;
                       
                        var followerparentdata = await GetFollowerParentsAsync(nrequest,info.Result.UserId, info.Result.ManagerId);
                        if (followerparentdata.Result != null){
                            // Only the direct user-to-manager parent row is deleted. Rows added
                            // from the function's list and the self row remain.
                            await _repository.DeleteAsync<FollowerParentEntity>(request, followerparentdata.Result.FollowerParentId);
                    }
                    }
                     if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                } catch(Exception ex) {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.Follower>.CreateErrorResponse(null, ex.Message);
                }
            }

            return ActionResponse<Infos.Follower>.CreateSuccessResponse("Manager Follower Deleted Successfully", null);
        }
        public async Task<SelectResponse<List<Infos.FollowerParent>>> GetFollowerParentAsync(SelectRequest request) {
            return await GetListAsync<Infos.FollowerParent>(request);
           }

        /// <summary>
        /// Both conditions compare against UserId, so this finds the user's self row (UserId =
        /// ParentId), which AddFollowerParentAsync uses to avoid inserting it twice.
        /// </summary>
        public async Task<SelectResponse<Infos.FollowerParent>> GetFollowparentDataAsync(SelectRequest srequest,long UserId) {
            srequest.Filter(
                srequest.Filter() &
                Exp.Eq(Infos.FollowerParent.Property.UserId.ToString(),UserId) &
                Exp.Eq(Infos.FollowerParent.Property.ParentId.ToString(), UserId));
            return await GetSingleAsync<Infos.FollowerParent>(srequest); 
        }

        public async Task<SelectResponse<Infos.FollowerParent>> GetFollowerParentsAsync(SelectRequest srequest, long UserId, long ParentId) {
                      
            srequest.Filter(
                srequest.Filter() &
                Exp.Eq(Infos.FollowerParent.Property.UserId.ToString(),UserId) &
                Exp.Eq(Infos.FollowerParent.Property.ParentId.ToString(),ParentId));

            return await GetSingleAsync<Infos.FollowerParent>(srequest);
        }
        /// <summary>
        /// Returns true when CreatedBy has the caller as a parent. Example: caller 7, CreatedBy 12,
        /// and a row (UserId 12, ParentId 7) gives true.
        /// </summary>
        public async Task<bool> IsManagerAsync(SelectRequest request,long CreatedBy)
        {
            // Rows where the caller is their own parent are excluded here. As a result, CreatedBy
            // equal to the caller's id always returns false.
            request.Filter(
                 request.Filter() &
                 Exp.Eq(Infos.FollowerParent.Property.ParentId.ToString(),request.Identity.UserId) &
                 !Exp.Eq(Infos.FollowerParent.Property.UserId.ToString(),request.Identity.UserId));
            SelectResponse<List<Infos.FollowerParent>> followerparentinfo = await GetListAsync<Infos.FollowerParent>(request);
            if (followerparentinfo.Result != null && followerparentinfo.Result.Count > 0)
            {
                // The CreatedBy test runs in memory on the full list of the caller's children, not
                // in the query.
                var result = followerparentinfo.Result.Where(x => x.UserId == CreatedBy).ToList();
                if (result.Count != 0)
                {
                    return true;
                }
                
            }
            return false;
        }
        /// <summary>
        /// Ensures the (UserId, ParentId) row and the user's self row both exist. The transaction
        /// opened here is neither committed nor rolled back by this method; it is only disposed,
        /// and the method always reports success.
        /// </summary>
        public async Task<ActionResponse<Infos.FollowerParent>> AddFollowerParentAsync(ActionRequest request,Requests.FollowerParent obj) {
            using (await request.BeginTransactionAsync()) { 
                var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                bool isself = false;
                // A separate request is built for the self-row check, so its conditions do not mix
                // with the pair filter added to srequest below.
                var followparentinfo = await GetFollowparentDataAsync(Ellano.Platform.Data.SelectRequest.FromRequest(request), obj.UserId);
                if (followparentinfo.Result != null)
                {
                    isself = true;
                }
                srequest.Filter(
                    srequest.Filter() &
                    Exp.Eq(Infos.FollowerParent.Property.UserId.ToString(),obj.UserId) &
                    Exp.Eq(Infos.FollowerParent.Property.ParentId.ToString(),obj.ParentId));

                SelectResponse<List<Infos.FollowerParent>> parentlist = await GetFollowerParentAsync(srequest);
                // Result is used without a null check; Count 0 means the pair is new.
                if(parentlist.Result.Count == 0)
                {
                    var entity = new FollowerParentEntity {
                        statusid = 1,
                        UserId = obj.UserId,
                        ParentId = obj.ParentId,
                        __IsNewEntity = true,
                    };

                    // Inserts the requested parent row. When ParentId equals UserId, this row is
                    // itself the self row, but isself was computed beforehand and the self row is
                    // saved again.
                    await _repository.SaveAsync<FollowerParentEntity>(request, entity);

                    var newentity = new FollowerParentEntity
                    {
                        statusid = 1,
                        UserId = obj.UserId,
                        ParentId = obj.UserId,
                        __IsNewEntity = true,
                    };
                    // The self row is written only when the earlier check found none.
                    if (isself == false) { 
                    await _repository.SaveAsync<FollowerParentEntity>(request,newentity);
                    }
                }
                else
                {
                    // The pair already exists, so only the self row may still be missing. This
                    // entity does not set __IsNewEntity.
                    var entity = new FollowerParentEntity
                    {
                        statusid = 1,
                        UserId = obj.UserId,
                        ParentId = obj.UserId,                        

                    };

                    if (isself == false)
                    {
                        await _repository.SaveAsync<FollowerParentEntity>(request, entity);
                    }
                }

                
        }   
            return ActionResponse<Infos.FollowerParent>.CreateSuccessResponse("FollowerParent Saved Successfully", null);

            
        }
        /// <summary>
        /// Same insert-or-update pattern as SaveFollowerManagerAsync: id 0 creates a new
        /// FollowerParent, otherwise the stored one is loaded, and only ParentId and UserId are
        /// overwritten.
        /// </summary>
        public async Task<ActionResponse> SaveFollowerParentAsync(ActionRequest request, Requests.FollowerParent obj)
        {
            var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
            var fparententity = new FollowerParentEntity();
            if (obj.FollowerParentId == 0) fparententity.__IsNewEntity = true;
            else
            {
                fparententity = await _repository.GetAsync<FollowerParentEntity>(srequest, obj.FollowerParentId);
                fparententity.__IsNewEntity = false;
            }

            fparententity.ParentId = obj.ParentId;
            fparententity.UserId = obj.UserId;

            var followermanager = await _repository.SaveAsync<FollowerParentEntity>(request, fparententity);
            if (followermanager.Status == ResponseStatus.Success)
            {
                return ActionResponse.CreateSuccessResponse("FollowerManager Saved successfully");
            }
            else
            {
                return ActionResponse.CreateErrorResponse("Error", "Failed");
            }
        }


        /// <summary>
        /// Returns user options for an autocomplete. An exception anywhere in the body yields a
        /// null response rather than an error response.
        /// </summary>
        [SelectMethod(ApiName = "get followers by AutoComplete", AppName = "platform", Description = "get followers", UniqueName = "ellano_analytics_reports_getfollowersbyautocomplete", MethodName = "reports_followersauto", ModuleName = "followers", PackageName = "ellano",ParamName1 ="followid",ParamName2="term",ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> GetFollowersAutoCompleteAsync(SelectRequest srequest,   long followid, string term,string authtoken) {
            try{

                // A null or empty term, or the literal text "undefined", applies no name filter.
                if (!String.IsNullOrEmpty(term) && term != "undefined")
                {
                        srequest.Filter(
                        srequest.Filter() &
                        Exp.Like(Ellano.Platform.Membership.Infos.User.Property.UserName.ToString(), term));                      
                }
                srequest.SetPaging(0, 10);

                // The subquery unions ids from three sources, each limited to refstatusid 3. It
                // then drops every userid already present in the followers table for followid, so
                // existing followers are not offered again.
                var sql = "select userid from (select e.employeeid as userid,u.username,e.versionguid from galmeliocrm_employees e  join ellanocmn_users u on e.employeeid=u.userid  join ellano_stages s on e.stageid=s.stageid  inner join ellano_stagestatus on ellano_stagestatus.stagestatusid=s.stagestatusid where refstatusid=3 union select o.organizationid as userid,c.contactname as username,o.versionguid from galmeliocrm_organizations o inner join galmeliocrm_contacts c on c.contactid=o.organizationid inner join ellano_stages s on s.stageid=o.stageid inner join ellano_stagestatus ss on ss.stagestatusid=s.stagestatusid where o.organizationtypeid=2 and ss.refstatusid=3  union select oc.orgcontactid as userid,c.contactname as username,oc.versionguid from galmeliocrm_organizations o inner join galmeliocrm_orgcontacts oc on oc.orgid=o.organizationid inner join galmeliocrm_contacts c on c.contactid=oc.orgcontactid  inner join ellano_stages s on s.stageid=o.stageid inner join ellano_stagestatus ss on ss.stagestatusid=s.stagestatusid where o.organizationtypeid=1 and ss.refstatusid=3)t where userid not in (select bcf.userid from ellanocmn_followers bcf   where bcf.followid = " + followid.ToString() + " )";

                // The subquery result becomes an IN condition on the user id, combined with the
                // optional name filter and the paging set above.
                srequest.Filter(srequest.Filter() & Exp.In(Ellano.Platform.Membership.Infos.User.Property.UserId.ToString(),
                new Select().FromQuery(sql).AllColumns()));

                SelectResponse<List<Ellano.Platform.Membership.Infos.User>> InfoList = await GetCommnUserAsync(srequest);
                List<Option> options = new List<Option>();
                string option ="";
                // When no user matches, the list holds one "No item found" option with an empty
                // value, so TotalRecords is 1, not 0.
                if (InfoList.Result.Count > 0)
                    options= InfoList.Result.Select(obj => new Option (obj.UserName, obj.UserId.ToString())).ToList();
                else
                {
                     options.Add(new Option ("No item found", "", ""));
                }

                
                var response = new SelectResponse<List<Option>>();
                {
                    response.Result = options;
                    // TotalRecords is the number of options returned on this page, not the number
                    // of users matching overall.
                    response.TotalRecords = options.Count;
                };
                
                return response;
            }catch(Exception){
                return null;
            }
        }


        [SelectMethod(ApiName = "getfollowerbyfollowid", AppName = "platform", Description = "get follower by followid", UniqueName = "ellano_platform_forms_getfollowerbyfollowid", MethodName = "getfollowerbyfollowid", ModuleName = "followers", PackageName = "ellano", ParamName1 = "userid", ParamName2 = "followid")]
        public async Task<SelectResponse<Infos.Follower>> GetFollowerbyfollowidAsync(SelectRequest request, long UserId, long Followid) {
            request.Filter(
                request.Filter() &
                Exp.Eq(Infos.Follower.Property.UserId.ToString(),UserId) &
                Exp.Eq(Infos.Follower.Property.FollowId.ToString(),Followid));
            return await GetSingleAsync<Infos.Follower>(request);
        }
        public async Task<SelectResponse<List<Infos.Follower>>> GetFollowersAsync(SelectRequest srequest) {
            return await GetListAsync<Infos.Follower>(srequest);
        }
        /// <summary>
        /// Lists every follower row sharing one FollowGuid.
        /// </summary>
        public async Task<SelectResponse<List<Infos.Follower>>> GetFollowersAsync(SelectRequest request,string FollowGuid) {
            request.Filter(
              request.Filter() &
              Exp.Eq(Infos.Follower.Property.FollowGuid.ToString(),FollowGuid));
            return await GetListAsync<Infos.Follower>(request);
        }
        public async Task<SelectResponse<Infos.Follower>> GetFollowerAsync(SelectRequest request,long UserId,long Followerid) {
            request.Filter(
                request.Filter() &
                Exp.Eq(Infos.Follower.Property.UserId.ToString(),UserId) &
                Exp.Eq(Infos.Follower.Property.FollowerId.ToString(),Followerid));
            return await GetSingleAsync<Infos.Follower>(request);
        }

        public async Task<SelectResponse<Infos.Follower>> GetFollowerAsync(SelectRequest request,long Followerid) {
            request.Filter(
                 request.Filter() &
                Exp.Eq(Infos.Follower.Property.FollowerId.ToString(),Followerid));
            return await GetSingleAsync<Infos.Follower>(request);
        }

        public async Task<SelectResponse<List<Ellano.Platform.Membership.Infos.User>>> GetCommnUserAsync(SelectRequest srequest) {
            return await GetListAsync<Ellano.Platform.Membership.Infos.User>(srequest);
        }

        /// <summary>
        /// ContactIds is comma-separated. Each id becomes a follower request with the same
        /// FollowGuid, RefGuid, FollowId and flags, and only the last AddFollowerAsync response is
        /// returned.
        /// </summary>
        [ActionMethod(ApiName = "save follower", AppName = "platform", Description = "save follower", UniqueName = "ellano_platform_forms_savefollower", MethodName = "savefollower", ModuleName = "followers", PackageName = "ellano")]
        public async Task<ActionResponse<Infos.Follower>> SaveFollowerAsync(ActionRequest request, Requests.Follower model) {
            SelectRequest srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
            ActionResponse<Infos.Follower> result = new ActionResponse<Infos.Follower>();
                IAppManager appmanager = DependencyConfig.Resolve<IAppManager>();
                SelectResponse<InstalledApp> installedAppInfo = await appmanager.GetInstalledAppAsync(srequest,model.InstalledAppId);
               
            string[] contactids = model.ContactIds.Split(',');
                foreach (string contact in contactids){

                    Requests.Follower ObjReq = new Requests.Follower{
                        UserId = Convert.ToInt64(contact),
                        FollowGuid =  model.FollowGuid,
                        IsSystemGenerated = model.IsSystemGenerated,
                        RefGuid = model.RefGuid,
                        IsManager = model.IsManager,                      
                        FollowId = model.FollowId,
                    };
                    result = await AddFollowerAsync(request, ObjReq);
                }
            return result;
        }


        /// <summary>
        /// Looks up an existing follower for the (UserId, FollowId) pair. A new pair is inserted
        /// and reported as a success. An existing pair is re-saved and then reported as an error.
        /// </summary>
        public async Task<ActionResponse<Infos.Follower>> AddFollowerAsync(ActionRequest request, Requests.Follower obj, bool IsManager) {
            FollowerEntity data = new FollowerEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync()) { 
                 var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                srequest.Filter(
                    srequest.Filter() &
                    Exp.Eq(Infos.Follower.Property.UserId.ToString(),obj.UserId) &
                    Exp.Eq(Infos.Follower.Property.FollowId.ToString(),obj.FollowId));
                string followGuid = System.Guid.NewGuid().ToString();
                    SelectResponse<List<Infos.Follower>> list = await GetFollowersAsync(srequest);
                    long followerId = 0;
                bool followerAdded = false;
                    if (list.Result.Count == 0){
                    followerAdded = true;
                    // The new row takes FollowGuid, RefGuid and flags straight from the request.
                    var entity = new FollowerEntity {
                        FollowGuid = obj.FollowGuid,
                        statusid = 1,
                        UserId = obj.UserId,
                        IsSystemGenerated = obj.IsSystemGenerated,
                        RefGuid = obj.RefGuid,
                        FollowId = obj.FollowId,
                        __IsNewEntity = true,
                    };

                        
                        var entity1 = await _repository.SaveAsync<FollowerEntity>(request, entity);
                    }
                    else{ 
                    followerAdded = false;
                    // For an existing pair, the stored FollowGuid, RefGuid, IsSystemGenerated and
                    // FollowId are kept, statusid is set back to 1, and __Id points the save at
                    // the stored FollowerId.
                    var newentity = new FollowerEntity
                    {
                        FollowGuid = list.Result[0].FollowGuid,
                        statusid = 1,
                        UserId = obj.UserId,
                        IsSystemGenerated = list.Result[0].IsSystemGenerated,
                        RefGuid = list.Result[0].RefGuid,
                        FollowId = list.Result[0].FollowId,
                        __Id = list.Result[0].FollowerId,
                    };
                    var saveddata = await _repository.SaveAsync<FollowerEntity>(request,newentity);
                    }

                    // The commit runs for both branches, so the re-save of an existing row is kept
                    // even though an error response follows.
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    if (followerAdded)
                    {
                        return ActionResponse<Infos.Follower>.CreateSuccessResponse("Follower Saved Successfully", null);
                    }
                    else
                    {
                        // Code "417" with "Follower  Already Exists." is the duplicate signal a
                        // caller can test for.
                        return ActionResponse<Infos.Follower>.CreateErrorResponse("417", "Follower  Already Exists.");                        
                    }
                    }
        }

        /// <summary>
        /// Delegates with false for the flag argument.
        /// </summary>
        public async Task<ActionResponse<Infos.Follower>> AddFollowerAsync(ActionRequest request, Requests.Follower obj) {
            return await AddFollowerAsync(request, obj,false);
        }

        /// <summary>
        /// Overwrites an existing follower row by id with every field from the request and statusid
        /// 1. A FollowerId of 0 writes nothing. Either way, an empty response is returned.
        /// </summary>
        public async Task<ActionResponse<Infos.Follower>> UpdateFollowerAsync(ActionRequest request, Requests.Follower obj) {
            FollowerEntity data = new FollowerEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync()) { 
                    if (obj.FollowerId != 0)
                {
                    var newentity = new FollowerEntity
                    {
                        FollowGuid = obj.FollowGuid,
                        statusid = 1,
                        UserId = obj.UserId,
                        IsSystemGenerated = obj.IsSystemGenerated,
                        RefGuid = obj.RefGuid,
                        FollowId = obj.FollowId,
                        __Id = obj.FollowerId,
                        __IsNewEntity = false,
                    };
                    var saveddata = await _repository.SaveAsync<FollowerEntity>(request,newentity);
                         if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                        }
                }
            return new ActionResponse<Infos.Follower>();

        }
        /// <summary>
        /// As with the manager variant, ContactId must match the row's UserId for the FollowerId to
        /// be found.
        /// </summary>
        [ActionMethod(ApiName = "delete follower", AppName = "platform", Description = "delete follower", UniqueName = "ellano_platform_followers_deletefollower", MethodName = "deletefollower", ModuleName = "followers", PackageName = "ellano", ParamName1 = "followerid", ParamName2 = "contactid")]
        public async Task<ActionResponse<Infos.Follower>> DeleteFollowerAsync(ActionRequest request, long FollowerId,long ContactId) {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync()) { 
                SelectRequest srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                srequest.Filter(
                    srequest.Filter() &
                    Exp.Eq(Infos.Follower.Property.UserId.ToString(),ContactId) &
                    Exp.Eq(Infos.Follower.Property.FollowerId.ToString(),FollowerId));
                try{
                    SelectResponse<List<Infos.Follower>> info = await GetFollowersAsync(srequest);
                    if (info.Result != null){
                        // Only the first listed row is deleted. An empty list makes Result[0]
                        // throw, which lands in the catch and returns an error response after a
                        // local rollback.
                        var id = Convert.ToInt64(info.Result[0].FollowerId);
                        await _repository.DeleteAsync<FollowerEntity>(request, id);
                    }
                     if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                } catch(Exception ex) {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.Follower>.CreateErrorResponse(null, ex.Message);
                }
            }

            return ActionResponse<Infos.Follower>.CreateSuccessResponse("Follower deleted successfully", null);
        }

    }

}
