/*
 * Exposes dashboards and dashboard groups on top of portlet storage. Writes load and save portlet,
 * portlet-group and portlet-role entities, and several filters name portlet columns directly.
 * Select methods build an Exp condition, usually ANDed with the filter the incoming SelectRequest
 * already holds, and pass it to GetListAsync or GetSingleAsync. Action methods open a request
 * transaction, load an entity by id, change fields and save it, then commit or roll back only when
 * StartedLocal is set. Role rows and the mandatory flag decide which dashboards a non-admin sees.
 * Group saves and dashboard deletes are handed to the resolved portlet manager.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Requests;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Analytics.Infos;
using Dashboard = Ellano.Platform.Themes.Infos.Dashboard;
using DashboardGroup = Ellano.Platform.Themes.Infos.DashboardGroup;
using DashboardGroupRole = Ellano.Platform.Themes.Infos.DashboardGroupRole;
using DashboardRole = Ellano.Platform.Themes.Infos.DashboardRole;
using Portlet = Ellano.Platform.Themes.Infos.Portlet;
using PortletGroup = Ellano.Platform.Themes.Infos.PortletGroup;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Holds no state besides the portlet manager. Several select methods set a new filter on the
    /// SelectRequest they receive, so a request passed in comes back carrying the added conditions,
    /// and callers that reuse it see them.
    /// </summary>
    internal class DashboardManager : BaseManager, IDashboardManager
    {
        /// <summary>
        /// Set once in the constructor and used by SaveGroupAsync and DeleteDashboardAsync for the
        /// work they delegate.
        /// </summary>
        private readonly IPortletManager _portletManager;
        public DashboardManager()
        {
            // Looked up from DependencyConfig when the manager is built, so every later use shares
            // this one instance.
            _portletManager = DependencyConfig.Resolve<IPortletManager>();
        }


        /// <summary>
        /// To Get Dashboard Groups
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <returns>Response with details of DashboardGroup data</returns>
        [SelectMethod(ApiName = "get dashboard groups", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_groups_get", MethodName = "groups", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<SelectResponse<List<DashboardGroup>>> GetDashboardGroupsAsync(SelectRequest request)
        {
            // Loads the groups using the caller's filter as given, before any portlet condition is
            // put on the request.
            var groupinfo = await GetListAsync<DashboardGroup>(request);
            // A null or empty result skips the count loop and is returned unchanged.
            if (groupinfo.Result != null && groupinfo.Result.Count > 0)
            {
                foreach (var portletgroup in groupinfo.Result)
                {
                    // Each group's portlets are counted with one extra list query that matches
                    // PortletGroupId to the group's id, so 10 groups cost 11 list queries in all.
                    Exp exp = Exp.Eq(Portlet.Property.PortletGroupId.ToString(), portletgroup.DashboardGroupId);
                    // The same request object carried the group query, so the filter set here
                    // stays on it for the next iteration and for the caller.
                    request.Filter(exp);
                    var portletinfo = await GetListAsync<Portlet>(request);
                    // PortletCount is the number of rows in the returned list for that group.
                    portletgroup.PortletCount = portletinfo.Result.Count;
                }
            }
            // Returns the same response object the groups came in, now with each group's
            // PortletCount filled.
            return groupinfo;
        }

        /// <summary>
        /// To Get Dashboard Group info by using GroupName
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="GroupName">GroupName</param>
        /// <returns>SelectResponse type of GroupName Info</returns>
        [SelectMethod(ApiName = "get dashboard group by name", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_groups_getbyname", MethodName = "groups", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "name")]
        public async Task<SelectResponse<DashboardGroup>> GetDashboardGroupAsync(SelectRequest request, string GroupName)
        {
            // Matches the name exactly through Eq. Unlike the dashboard lookups further down, the
            // request's current filter is not read and combined here.
            Exp exp = Exp.Eq(DashboardGroup.Property.DashboardGroupName.ToString(), GroupName);
            request.Filter(exp);
            return await GetSingleAsync<DashboardGroup>(request);
        }

        /// <summary>
        /// To Get Dashboard Group info by using GroupId
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="GroupId">GroupId</param>
        /// <returns>SelectResponse type of GroupName Info</returns>
        [SelectMethod(ApiName = "get dashboard group by id", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_groups_getbyid", MethodName = "get", ModuleName = "dashboards", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<DashboardGroup>> GetDashboardGroupAsync(SelectRequest request, long GroupId)
        {
            // Looks up by primary id; as with the name lookup, the request's earlier filter is not
            // ANDed in.
            Exp exp = Exp.Eq(DashboardGroup.Property.DashboardGroupId.ToString(), GroupId);
            request.Filter(exp);
            return await GetSingleAsync<DashboardGroup>(request);
        }

        /// <summary>
        /// To get group roles
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="DashboardGroupId">DashboardGroupId</param>
        ///  <returns>SelectResponse type of DashboardGroupRole Info</returns>
        [SelectMethod(ApiName = "get group roles", AppName = "platform", Description = "get group roles", UniqueName = "ellano_navigation_get_grouproles", MethodName = "getdashboardgroupprole", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardgroupid")]
        public async Task<SelectResponse<List<DashboardGroupRole>>> GetGroupRolesAsync(SelectRequest request, long DashboardGroupId)
        {
            // Group roles are stored against PortletGroupId, so the dashboard group id is compared
            // with that column by its literal name. An existing filter is ANDed with it; with no
            // filter the group condition stands alone.
            Exp exp = request.Filter();

            if (request.Filter() != null)
            {
                exp = exp & Exp.Eq("PortletGroupId", DashboardGroupId);
            }
            else
            {
                exp = Exp.Eq("PortletGroupId", DashboardGroupId);
            }
            request.Filter(exp);
            // The result is a list, since one group can have a role row for each of several roles.
            return await GetListAsync<DashboardGroupRole>(request);
        }
        /// <summary>
        /// Finds the single role row for a group and role pair. It builds its filter from both ids
        /// without reading the request's current one. SaveGroupRoleAsync uses it to choose between
        /// update and insert, and DeleteGroupRoleAsync uses it to find the row to delete.
        /// </summary>
        public async Task<SelectResponse<DashboardGroupRole>> GetGroupRolesByRoleIdAsync(SelectRequest request, long DashboardGroupId, long RoleId)
        {
            Exp exp = Exp.And(Exp.Eq(DashboardGroupRole.Property.PortletGroupId.ToString(), DashboardGroupId), Exp.Eq(DashboardGroupRole.Property.RoleId.ToString(), RoleId));
            request.Filter(exp);
            return await GetSingleAsync<DashboardGroupRole>(request);
        }

        /// <summary>
        /// To get Dashboard roles
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="DashboardId">DashboardId</param>
        ///  <returns>SelectResponse type of Info</returns>
        [SelectMethod(ApiName = "get dashboard roles", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_getdashboardroles", MethodName = "dashboardroles", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardid")]
        public async Task<SelectResponse<List<DashboardRole>>> GetDashboardRolesAsync(SelectRequest request, long DashboardId)
        {
            // Dashboard roles are keyed by PortletId. The existing filter is kept and ANDed.
            // SaveDashboardRoleAsync and DeleteDashboardRoleAsync set a RoleId filter first, so
            // for dashboard 5 and role 8 the query becomes RoleId = 8 AND PortletId = 5, which
            // yields only the rows for that pair.
            Exp exp = request.Filter();

            if (request.Filter() != null)
            {
                exp = exp & Exp.Eq("PortletId", DashboardId);
            }
            else
            {
                exp = Exp.Eq("PortletId", DashboardId);
            }
            request.Filter(exp);
            // Returns every matching row. The callers that need one row take the first entry.
            return await GetListAsync<DashboardRole>(request);
        }
        /// <summary>
        /// To Get Dashboard Groups for auto complete
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <returns>Response with details of Dashboard data</returns>
        [SelectMethod(ApiName = "Get DashBoard Groups", AppName = "platform", Description = "To Get DashBoard Groups for auto complete", UniqueName = "ellano_navigation_dashboardgroupsautocomplete_autocomplete", MethodName = "dashboardgroupsautocomplete", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> DashboardGroupsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // Narrowing is skipped when the term is empty or is the literal text undefined, so a
            // blank box lists every group the request allows. Otherwise a Like on the group name
            // is ANDed with the existing filter.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();
                exp &= Exp.Like(DashboardGroup.Property.DashboardGroupName.ToString(), term);
                srequest.Filter(exp);
            }

            // Reuses GetDashboardGroupsAsync, so building suggestions also runs the per-group
            // portlet count queries.
            var dashboardgroups = await GetDashboardGroupsAsync(srequest);
            List<Option> options = new List<Option>();
            // Each option carries the group name twice and the id as text. With no match, a single
            // placeholder option with id 0 is returned, so TotalRecords is 1 and not 0.
            if (dashboardgroups.Result.Count() > 0)
                options = dashboardgroups.Result.Select(obj => new Option(obj.DashboardGroupName, obj.DashboardGroupName, obj.DashboardGroupId.ToString())).ToList();
            else
            {
                options.Add(new Option("No Data found", "", "0"));
            }

            // The response is built by hand, so TotalRecords counts the options in this list and
            // not the stored rows.
            var responseResult = new SelectResponse<List<Option>>
            {
                Result = options,
                TotalRecords = options.Count,
            };
            return responseResult;

        }
        /// <summary>
        /// To rename dashboard group
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="obj">Group Name and GroupId</param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "rename dashboard group", AppName = "platform", Description = "rename dashboard group", UniqueName = "ellano_navigation_rename_dashboardgroup", MethodName = "renamedashboardgroup", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse<DashboardGroup>> RenameDashboardGroupAsync(ActionRequest request, Requests.DashboardGroup obj)
        {
            // StartedLocal on the returned handle gates every commit and rollback below. When it
            // is false, this method leaves the transaction open.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                PortletGroupEntity entity = new PortletGroupEntity();
                // A zero id is rejected at the end of the block instead of creating a group, so
                // only existing groups can be renamed.
                if (obj.DashboardGroupId != 0)
                {
                    // A null from GetAsync is treated as a missing group and answered with 417
                    // after a rollback.
                    entity = await _repository.GetAsync<PortletGroupEntity>(srequest, obj.DashboardGroupId);
                    if (entity == null)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse<DashboardGroup>.CreateErrorResponse("417", "Group Does Not Exists"); }
                    }
                    // The display index from the request is written along with the name, so a
                    // caller must send the current index to keep the group's position.
                    entity.PortletGroupName = obj.DashboardGroupName;
                    entity.DisplayIndex = obj.DisplayIndex;
                    var result = await _repository.SaveAsync<PortletGroupEntity>(request, entity);
                    // A failed save rolls back and passes the repository's message through with
                    // code 417.
                    if (result.Status == ResponseStatus.Failed)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse<DashboardGroup>.CreateErrorResponse("417", result.Message);}
                    }
                    { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); return ActionResponse<DashboardGroup>.CreateSuccessResponse("Group Updated Successfully", null); }
                }
                { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse<DashboardGroup>.CreateErrorResponse("417", "GroupId cannot be zero"); }
            }
        }
        ///<summary>
        ///Saves Dashboard Group
        ///</summary>
        ///<param name="request">Contains DashboardGroup Info</param>
        ///<param name="obj">Contains DashboardGroup Info</param>
        ///<returns>Returns Success structure upon successfully saving dashboard group</returns>

        [ActionMethod(ApiName = "save dasboard group", AppName = "platform", UniqueName = "ellano_navigation_dashboards_groups_save", MethodName = "savedashboardgroup", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse<DashboardGroup>> SaveGroupAsync(ActionRequest request, Requests.DashboardGroup obj)
        {
            // Dashboard groups are saved as portlet groups. The request fields are copied onto a
            // PortletGroup request, with the Dashboards list passed as PortletsList, and the
            // portlet manager gets the same ActionRequest after the transaction has begun.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                Requests.PortletGroup prequest = new Requests.PortletGroup { DisplayIndex = obj.DisplayIndex, ExcludeRoles = obj.ExcludeRoles, IconName = obj.IconName, PortletGroupId = obj.DashboardGroupId, PortletGroupName = obj.DashboardGroupName, PortletsList = obj.Dashboards, ViewAll = obj.ViewAll, ViewRoles = obj.ViewRoles, InstalledAppId = obj.InstalledAppId };
                // The portlet manager's response decides the outcome; no group entity is touched
                // directly here.
                ActionResponse<PortletGroup> response = await _portletManager.SaveGroupAsync(request, prequest);
                // A failure from the portlet manager rolls back and returns its message with code
                // 417.
                if (response.Status == ResponseStatus.Failed)
                {
                    { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse<DashboardGroup>.CreateErrorResponse("417", response.Message); }
                }
                PortletGroup portletInfo = response.Result;

                // Only the id, name, icon, display index and ViewAll are mapped back. Role lists
                // and dashboard lists are not part of the returned info.
                DashboardGroup info = new DashboardGroup
                {
                    DisplayIndex = portletInfo.DisplayIndex,
                    IconName = portletInfo.IconName,
                    DashboardGroupId = portletInfo.PortletGroupId,
                    DashboardGroupName = portletInfo.PortletGroupName,
                    ViewAll = portletInfo.ViewAll
                };
                { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); return ActionResponse<DashboardGroup>.CreateSuccessResponse("Dasboard created successfully", info); }
            }
        }
        /// <summary>
        /// To change dashboard group
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="obj">change dashboard group </param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "change dashboard Group", AppName = "platform", Description = "change dashboard group", UniqueName = "ellano_navigation_change_dashboards_groups", MethodName = "changegroup", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse> ChangeGroupAsync(ActionRequest request, Requests.Dashboard obj)
        {
            // Moves one dashboard to another group and position. A null body and a zero
            // DashboardId both end in the same error.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                PortletEntity entity = new PortletEntity();
                if (obj != null && obj.DashboardId != 0)
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    // A null from GetAsync is treated as a missing dashboard.
                    entity = await _repository.GetAsync<PortletEntity>(srequest, obj.DashboardId);
                    if (entity == null)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", "Portlet Does not exist"); }
                    }
                    // Group and index are overwritten together, so a target group of 0 leaves the
                    // dashboard ungrouped, and GetUngroupedDashboardsAsync then lists it.
                    entity.PortletGroupId = obj.DashboardGroupId;
                    entity.PortletIndex = obj.DashboardIndex;
                    // The save result decides between commit and a 417 rollback.
                    var result = await _repository.SaveAsync<PortletEntity>(request, entity);
                    if (result.Status == ResponseStatus.Failed)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", result.Message); }
                    }
                    { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); return ActionResponse.CreateSuccessResponse("dashboard group changed successfully.", null); }
                }
                { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", "DashboardId cannot be zero"); }
            }
        }


        /// <summary>
        /// To save dashboard group role
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="obj">save group roles</param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "save dashboard group role", AppName = "platform", Description = "save dashboard group role", UniqueName = "ellano_navigation_save_dashboardgroup_role", MethodName = "savedashboardgrouprole", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse<DashboardGroupRole>> SaveGroupRoleAsync(ActionRequest request, Requests.DashboardGroupRole obj)
        {
            // Upserts one role row per group and role pair. The pair lookup decides whether to
            // load the existing row by its PortletGroupRoleId or to start a new entity flagged
            // with __IsNewEntity.
            PortletGroupRoleEntity entity = new PortletGroupRoleEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // The lookup runs on a SelectRequest derived after the transaction began, so it
                // runs on the same request as the save that follows.
                var info = await GetGroupRolesByRoleIdAsync(srequest, obj.DashboardGroupId, obj.RoleId);
                if (info.Result != null)
                {
                    entity = await _repository.GetAsync<PortletGroupRoleEntity>(srequest, info.Result.PortletGroupRoleId);
                }
                else
                {
                    entity = new PortletGroupRoleEntity();
                    entity.__IsNewEntity = true;
                }
                entity.PortletGroupId = obj.DashboardGroupId;
                entity.RoleId = obj.RoleId;
                // Saving the same pair again overwrites IsExclude on the existing row instead of
                // adding a second row.
                entity.IsExclude = obj.IsExclude;
                var result = await _repository.SaveAsync<PortletGroupRoleEntity>(request, entity);

                // A failed save rolls back and returns the repository's message.
                if (result.Status == ResponseStatus.Failed)
                {
                    { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse<DashboardGroupRole>.CreateErrorResponse("417", result.Message); }
                }
                { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                // The response is built after the commit from the saved entity in result.Result,
                // so it carries the stored id for both insert and update.
                DashboardGroupRole GroupRoleinfo = new DashboardGroupRole
                {
                    DashboardGroupRoleId = result.Result.__Id,
                    RoleId = result.Result.RoleId,
                    DashboardGroupId = result.Result.PortletGroupId,
                    IsExclude = result.Result.IsExclude,
                };
                return ActionResponse<DashboardGroupRole>.CreateSuccessResponse("Dashboard Permission saved successfully", GroupRoleinfo);
            }
        }
        /// <summary>
        /// To set dashboard as viewable
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="DashboardId">set dashboard as viewable </param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "set dashboard as viewable", AppName = "platform", Description = "set dashboard as viewable", UniqueName = "ellano_navigation_setdashboardasviewable", MethodName = "setdashboardasviewable", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardid", ParamName2 = "viewall")]
        public async Task<ActionResponse> SetDashboardAsViewableAsync(ActionRequest request, long DashboardId, bool ViewAll)
        {
            // The ViewAll argument is stored as IsMandatory on the portlet. GetDashboardsAsync
            // shows mandatory dashboards to every non-admin unless one of their roles excludes the
            // dashboard.
            PortletEntity entity = new PortletEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                if (DashboardId != 0)
                {
                    SelectRequest sRequest = SelectRequest.FromRequest(request);
                    // A null from GetAsync is answered with a 417 error after a rollback.
                    entity = await _repository.GetAsync<PortletEntity>(sRequest, DashboardId);
                    if (entity == null)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", "DashBoard Does not exist"); }
                    }
                    entity.IsMandatory = ViewAll;
                    var result = await _repository.SaveAsync<PortletEntity>(request, entity);
                    if (result.Status == ResponseStatus.Failed)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", result.Message); }
                    }
                    { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                    // Only the id is filled in on the returned dashboard.
                    Dashboard Info = new Dashboard();
                    Info.DashboardId = entity.__Id;
                    return ActionResponse.CreateSuccessResponse("success", Info);
                }
                return ActionResponse.CreateErrorResponse("417", "DashboardId cannot be zero");
            }
        }

        /// <summary>
        /// To set dashboard group as viewable
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="DashboardGroupId">set dashboard group as viewable </param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "set group as viewable", AppName = "platform", Description = "set group as viewable", UniqueName = "ellano_navigation_setdashboardgroupasviewable", MethodName = "setgroupasviewable", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardgroupid", ParamName2 = "viewall")]
        public async Task<ActionResponse> SetDashboardGroupAsViewableAsync(ActionRequest request, long DashboardGroupId, bool ViewAll)
        {
            // Sets ViewAll on the portlet group row to the value given, whether true or false.
            PortletGroupEntity entity = new PortletGroupEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                if (DashboardGroupId != 0)
                {
                    // A zero id skips the lookup and falls through to the error at the end of the
                    // block.
                    entity = await _repository.GetAsync<PortletGroupEntity>(sRequest, DashboardGroupId);
                    if (entity == null)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", "DashBoard Group Does not exist"); }
                    }
                    entity.ViewAll = ViewAll;
                    var result = await _repository.SaveAsync<PortletGroupEntity>(request, entity);
                    if (result.Status == ResponseStatus.Failed)
                    {
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", result.Message); }
                    }
                    { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                    DashboardGroup Info = new DashboardGroup();
                    Info.DashboardGroupId = entity.__Id;
                    // Only the group id is filled in on the returned info.
                    return ActionResponse.CreateSuccessResponse("success.", Info);
                }
                { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", "DashBoard GroupID cannot be zero"); }
            }
        }

        /// <summary>
        /// To delete dashboard group role
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="DashboardGroupId">DashboardGroupId</param>
        /// <param name="RoleId">RoleId</param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "delete dashboard group role", AppName = "platform", Description = "delete dashboard group role", UniqueName = "ellano_navigation_delete_dashboardgroup_role", MethodName = "deletedashboardgrouprole", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardgroupid", ParamName2 = "roleid")]
        public async Task<ActionResponse> DeleteGroupRoleAsync(ActionRequest request, long DashboardGroupId, long RoleId)
        {
            // Removes the role row for a group and role pair. Both ids must be nonzero; if either
            // is 0, nothing is looked up or deleted and the success message at the end is still
            // returned.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                if (DashboardGroupId != 0 && RoleId != 0)
                {
                    // The role is also put in a filter before the pair lookup, which builds its
                    // own condition from both ids.
                    Exp exp = Exp.Eq(DashboardGroupRole.Property.RoleId.ToString(), RoleId);
                    srequest.Filter(exp);
                    var pInfos = await GetGroupRolesByRoleIdAsync(srequest, DashboardGroupId, RoleId);
                    // A missing row counts as already deleted, so repeating the call succeeds with
                    // Deleted.
                    if (pInfos.Result == null)
                    {
                        { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); return ActionResponse.CreateSuccessResponse("Deleted.", null); }
                    }
                    // The row is deleted by its PortletGroupRoleId, which the pair lookup
                    // supplied.
                    long id = pInfos.Result.PortletGroupRoleId;
                    await _repository.DeleteAsync<PortletGroupRoleEntity>(request, id);
                    { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                }

            }
            // Reached after the commit and also when either id is 0, so both paths report the
            // permission as removed.
            return ActionResponse.CreateSuccessResponse("DashboardGroup permission removed successfully", null);
        }

        /// <summary>
        /// To delete dasboard group
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="GroupId">GroupId</param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "delete dasboard group", AppName = "platform", UniqueName = "ellano_navigation_dashboards_groups_delete", MethodName = "deletegroup", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "groupid")]
        public async Task<ActionResponse> DeleteGroupAsync(ActionRequest request, long GroupId)
        {
            // Deletes the group row by id only. The overload that takes GroupItems first resets
            // the listed dashboards to group 0.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                if (GroupId == 0) { { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", "Group Id is required"); } }
                // The repository's response decides the outcome, and its Result is passed back on
                // success.
                ActionResponse response = await _repository.DeleteAsync<PortletGroupEntity>(request, GroupId);
                if (response.Status == ResponseStatus.Failed)
                {
                    { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", response.Message); }
                }
                { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); return ActionResponse.CreateSuccessResponse("Sucess", response.Result); }
            }
        }
        /// <summary>
        /// To Get Ungrouped Dashboards
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <returns>Response with details of Dashboard data</returns>
        [SelectMethod(ApiName = "get ungrouped dashboards", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_getungrouped", MethodName = "ungrouped", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dashboard>>> GetUngroupedDashboardsAsync(SelectRequest request)
        {
            // Ungrouped dashboards are those with DashboardGroupId 0, the value the GroupItems
            // overload of DeleteGroupAsync writes when it empties a group. The caller's filter is
            // ANDed in front.
            Exp exp = Exp.Eq(Dashboard.Property.DashboardGroupId.ToString(), 0);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return await GetListAsync<Dashboard>(request);
        }


        /// <summary>
        /// To Get Dashboards based on GroupId
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="GroupId">GroupId</param>
        /// <returns>Response with details of Dashboard data</returns>
        [SelectMethod(ApiName = "get dashboards", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_getbygroup", MethodName = "getdashboardsbygroup", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "groupid")]
        public async Task<SelectResponse<List<Dashboard>>> GetDashboardsByGroupAsync(SelectRequest request, long GroupId)
        {
            // Same pattern as the ungrouped query but with the given id, so passing 0 returns the
            // ungrouped list.
            Exp exp = Exp.Eq(Dashboard.Property.DashboardGroupId.ToString(), GroupId);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return await GetListAsync<Dashboard>(request);
        }
        /// <summary>
        /// To Get Dashboard info by using DashboardId
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="DashboardId">DashboardId</param>
        /// <returns>SelectResponse type of Dashboard Info</returns>
        [SelectMethod(ApiName = "get dashboard by id", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboard_getdashboardbyid", MethodName = "getdashboard", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardid")]
        public async Task<SelectResponse<Dashboard>> GetDashboardAsync(SelectRequest request, long DashboardId)
        {
            // The existing filter is kept and ANDed, so a caller's conditions narrow the lookup
            // further.
            Exp exp = Exp.Eq(Dashboard.Property.DashboardId.ToString(), DashboardId);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<Dashboard>(request);
        }

        /// <summary>
        /// To Get Dashboards
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="InstalledAppId">InstalledAppId</param>
        /// <returns>Response with details of Dashboard data</returns>
        [SelectMethod(ApiName = "get dashboard by installedappid", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_getbyInstalledAppId", MethodName = "getdashboards", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "installedappid")]
        public async Task<SelectResponse<List<Dashboard>>> GetDashboardsAsync(SelectRequest request, long InstalledAppId)
        {
            // Returns dashboards with the request's filter as it stands and without the role
            // conditions the single-argument overload adds. DashboardsAutoCompleteAsync calls this
            // overload.
            return await GetListAsync<Dashboard>(request);
        }

        /// <summary>
        /// To Get Dashboard info by using Dashboardname
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="GroupId">GroupId</param>
        /// <param name="DashboardName">DashboardName</param>
        /// <returns>SelectResponse type of DashboardName Info</returns>
        [SelectMethod(ApiName = "get dashboard by name", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_getbyid", MethodName = "get", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "groupid", ParamName2 = "name")]
        public async Task<SelectResponse<Dashboard>> GetDashboardAsync(SelectRequest request, long GroupId, string DashboardName)
        {
            // Name and group must both match, so the same name can exist in two groups.
            // SaveDashboardAsync relies on this to reject a duplicate name only inside the chosen
            // group.
            Exp exp = Exp.Eq(Dashboard.Property.DashboardName.ToString(), DashboardName) & Exp.Eq(Dashboard.Property.DashboardGroupId.ToString(), GroupId);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<Dashboard>(request);
        }

        /// <summary>
        /// To Get DashBoards
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <returns>Response with details of DashBoard data</returns>
        [SelectMethod(ApiName = "get dashboards", AppName = "platform", Description = "", UniqueName = "ellano_navigation_dashboards_get", MethodName = "get", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dashboard>>> GetDashboardsAsync(SelectRequest request)
        {
            // Admins get the request's filter unchanged. For anyone else, a dashboard is visible
            // when one of the user's roles includes it (isexclude false or null) or it is
            // mandatory, and it is dropped when any of the user's roles excludes it. For example,
            // a user whose role A includes dashboard 5 and whose role B excludes it never sees 5.
            // A mandatory dashboard is hidden the same way by an excluding role.
            Exp exp = request.Filter();
            if (!request.Identity.IsAdmin)
            {
                // The user's id is written into the SQL text. The query is wrapped as a Select so
                // that Exp.In can compare DashboardId with the returned PortletId values.
                string sql = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'false' or ellano_portletroles.isexclude is null) and ellanopermissions_userroles.userid = " + request.Identity.UserId.ToString();
                Select select = new Select().FromQuery(sql).AllColumns();
                exp = Exp.In("DashboardId", select);
                // The OR joins the mandatory flag to the include set before the exclusion is
                // ANDed, so an exclusion overrides both.
                exp = exp | Exp.Eq("IsMandatory", true);
                string sql1 = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'true') and ellanopermissions_userroles.userid =" + request.Identity.UserId.ToString();
                Select select1 = new Select().FromQuery(sql1).AllColumns();
                exp = exp & !Exp.In("DashboardId", select1);
                // The caller's filter, read again from the request, is ANDed in front of the role
                // conditions.
                if (request.Filter() != null)
                    exp = request.Filter() & exp;
            }
            request.Filter(exp);
            return await GetListAsync<Dashboard>(request);
        }
        /// <summary>
        /// To Get DashBoards for auto complete
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <returns>Response with details of Dashboard data</returns>
        [SelectMethod(ApiName = "Get DashBoards", AppName = "platform", Description = "To Get DashBoards for auto complete", UniqueName = "ellano_navigation_dashboardsautocomplete_autocomplete", MethodName = "dashboardsautocomplete", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> DashboardsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // The same empty and undefined check as the group autocomplete. A real term ANDs a
            // Like on the dashboard name with the existing filter.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();
                exp &= Exp.Like(Dashboard.Property.DashboardName.ToString(), term);
                srequest.Filter(exp);
            }

            // Calls the two-argument GetDashboardsAsync with 0, which adds no role conditions.
            // Only the Like and whatever the request already held narrow the list.
            var dashboards = await GetDashboardsAsync(srequest, 0);
            List<Option> options = new List<Option>();
            // An empty result becomes a single No Data found option with id 0, so TotalRecords is
            // 1.
            if (dashboards.Result.Count() > 0)
                options = dashboards.Result.Select(obj => new Option(obj.DashboardName, obj.DashboardName, obj.DashboardId.ToString())).ToList();
            else
            {
                options.Add(new Option("No Data found", "", "0"));
            }

            var responseResult = new SelectResponse<List<Option>>
            {
                Result = options,
                TotalRecords = options.Count,
            };
            return responseResult;

        }
        ///<summary>
        ///Saves Dashboard
        ///</summary>
        ///<param name="request">Contains Dashboard Info</param>
        ///<param name="obj">Contains Dashboard Info</param>
        ///<returns>Returns Success structure upon successfully saving Dashboard</returns>

        [ActionMethod(ApiName = "save dasboard", AppName = "platform", UniqueName = "ellano_navigation_dashboards_save", MethodName = "save", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse<Dashboard>> SaveDashboardAsync(ActionRequest request, Requests.Dashboard obj)
        {
            // A new dashboard (DashboardId 0) is first checked by name within the chosen group,
            // outside the transaction. A match returns 400 before anything is written. Updates
            // skip this check.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            if (obj.DashboardId == 0)
            {
                var result = await GetDashboardAsync(srequest, obj.DashboardGroupId, obj.DashboardName);
                if (result.Result != null) return ActionResponse<Dashboard>.CreateErrorResponse("400", "Dashboard Already Exists In Selected Group");
            }
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // A fresh SelectRequest is built from the request after BeginTransactionAsync and
                // replaces the one used for the duplicate check.
                srequest = SelectRequest.FromRequest(request);
                PortletEntity entity;
                if(obj.DashboardId == 0)
                {
                    entity = new PortletEntity();
                    entity.__IsNewEntity = true;
                    entity.PortletName = obj.DashboardName;
                    entity.InstalledAppId = obj.InstalledAppId;
                    
                    entity.IsTrackable = obj.IsTrackable;
                    entity.PortletIndex = obj.DashboardIndex;
                    entity.IsMandatory = obj.IsMandatory;
                    entity.PortletGroupId = obj.DashboardGroupId;
                    // New dashboards always start with ViewAllStages true. The request's
                    // ViewAllStages value is applied only on update.
                    entity.ViewAllStages = true;
                    entity.PinCommonFilters = obj.PinCommonFilters;
                    // One new GUID fills both versionguid and remoteid. The app manager below is
                    // queried by remoteid, and the default version uses versionguid as its
                    // AppUniqueId, so both must hold the same value.
                    entity.versionguid = Guid.NewGuid().ToString();
                    entity.remoteid = entity.versionguid;
					var results = await _repository.SaveAsync(request, entity);
					// Role rows are written only when the save produced a nonzero id. ViewRoles
					// become include rows and ExcludeRoles become exclude rows, each through
					// SaveDashboardRoleAsync, which upserts by dashboard and role. A role in both
					// lists ends with IsExclude true because the exclude loop runs second.
					if (results.Result.__Id != 0)
					{
						if (obj.ViewRoles.Count > 0)
						{
							for (int i = 0; i < obj.ViewRoles.Count; i++)
							{	
                                Requests.DashboardRole role = new Requests.DashboardRole();
								role.DashboardId = entity.__Id;
								role.RoleId = obj.ViewRoles[i];
								role.IsExclude = false;
								await SaveDashboardRoleAsync(request, role);
							}
						}
						if (obj.ExcludeRoles.Count > 0)
						{
							for (int i = 0; i < obj.ExcludeRoles.Count; i++)
							{
                                Requests.DashboardRole role = new Requests.DashboardRole();
                                role.DashboardId = entity.__Id;
                                role.RoleId = obj.ExcludeRoles[i];
                                role.IsExclude = true;
								await SaveDashboardRoleAsync(request, role);
							}
						}
					}
                    // If the app manager has no record for the remoteid, a default version 0.1
                    // with provider type Dashboard is saved for the new portlet. A failure there
                    // rolls back and returns 417 with the app manager's message appended.
                    var _appManager = DependencyConfig.Resolve<IAppManager>();
                    var dashboardVersionInfo = await _appManager.GetUniqueIdAsync(srequest, entity.remoteid);
                    if (dashboardVersionInfo.Result == null)
                    {
                        AppVersion versionReq = new AppVersion
                        {
                            PortletId = results.Result.__Id,
                            StatusId = 1,
                            IsUpgrade = false,
                            AppUniqueId = results.Result.versionguid,
                            MarketPlace = results.Result.PortletName,
                            VersionNo = "0.1",
                            ProviderType = DependentType.Dashboard.ToString()
                        };
                        var saveversion = await _appManager.SaveDefaultVersionWithFileAsync(request, versionReq, DependentType.Dashboard);
                        if (saveversion.Status == ResponseStatus.Failed)
                        { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse<Dashboard>.CreateErrorResponse("417", "Error while creating the default version" + saveversion.Message); }
                    }
                }
                else
                {
                    SelectRequest rrequest = SelectRequest.FromRequest(request);
                    // The stored entity is loaded first so that fields this branch does not set
                    // keep their saved values.
                    entity = await _repository.GetAsync<PortletEntity>(rrequest, obj.DashboardId);
                    // Common filters are moved before PortletGroupId is overwritten, because the
                    // lookup uses the group the dashboard is in now. For a dashboard moving from
                    // group 4 to group 9, each filter found for group 4 and this dashboard is
                    // passed to UpdateCommonFilterAsync with group 9.
                    if (entity.PortletGroupId != 0)
                    {
                        IReportManager reportmanager = DependencyConfig.Resolve<IReportManager>();
                        var CmnFilterInfo = await reportmanager.GetCommonFiltersByGroupIdandPortletIdAsync(srequest, entity.PortletGroupId, obj.DashboardId);
                        if (CmnFilterInfo.Result != null && CmnFilterInfo.Result.Count > 0)
                        {
                            for (int cf = 0; cf < CmnFilterInfo.Result.Count; cf++)
                            {
                                await reportmanager.UpdateCommonFilterAsync(request, CmnFilterInfo.Result[cf].CommonFilterId, obj.DashboardGroupId);
                            }
                        }

                    }
                    // The update branch overwrites name, index, group, ViewAllStages and
                    // PinCommonFilters. IsTrackable, IsMandatory and the role rows keep their
                    // stored values.
                    entity.PortletName = obj.DashboardName;
                    entity.PortletIndex = obj.DashboardIndex;
                    entity.PortletGroupId = obj.DashboardGroupId;
                    entity.ViewAllStages = obj.ViewAllStages;
                    entity.PinCommonFilters = obj.PinCommonFilters;
                    await _repository.SaveAsync(request, entity);
                    
                }
                { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }

            }
            // The message depends only on whether a DashboardId was sent. The result is null in
            // both cases, so a caller creating a dashboard does not get its new id back.
            if (obj.DashboardId != 0)
                return ActionResponse<Dashboard>.CreateSuccessResponse("Dashboard Updated Successfully", null);
            else
                return ActionResponse<Dashboard>.CreateSuccessResponse("Dashboard Saved Successfully", null);
        }
        /// <summary>
        /// To save dashboard role
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="obj">save dashboard roles</param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "save dashboard role", AppName = "platform", Description = "save dashboard role", UniqueName = "ellano_navigation_savedashboardrole", MethodName = "savedashboardrole", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse<DashboardRole>> SaveDashboardRoleAsync(ActionRequest request, Requests.DashboardRole obj)
        {
            // Upserts a role row for the dashboard and role pair. The RoleId filter set here is
            // ANDed with PortletId by GetDashboardRolesAsync, and the first match is loaded for
            // update. It begins no transaction of its own and uses whatever transaction the
            // ActionRequest already has.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            Exp exp = Exp.Eq(DashboardRole.Property.RoleId.ToString(), obj.RoleId);
            srequest.Filter(exp);
            var info = await GetDashboardRolesAsync(srequest, obj.DashboardId);
            PortletRoleEntity entity;
            // With no match, a new entity is flagged with __IsNewEntity; otherwise the first
            // matching row's PortletRoleId is loaded.
            if (info.Result.Count > 0)
            {
                entity = await _repository.GetAsync<PortletRoleEntity>(srequest, info.Result[0].PortletRoleId);
            }
            else
            {
                entity = new PortletRoleEntity();
                entity.__IsNewEntity = true;
            }
            entity.PortletId = obj.DashboardId;
            entity.RoleId = obj.RoleId;
            entity.IsExclude = obj.IsExclude;
            await _repository.SaveAsync<PortletRoleEntity>(request, entity);
            // The returned info is read from the entity after SaveAsync, including its __Id.
            DashboardRole ainfo = new DashboardRole();
            ainfo.DashboardRoleId = entity.__Id;
            ainfo.RoleId = entity.RoleId;
            ainfo.DashboardId = entity.PortletId;
            ainfo.IsExclude = entity.IsExclude;
            return ActionResponse<DashboardRole>.CreateSuccessResponse("Dashboard Permissions saved successfully", ainfo);
        }
        /// <summary>
        /// To update istracable  for dashboard
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="obj">bool value, dashboardid</param>
        ///  <returns>ActionResponse</returns>
        [ActionMethod(ApiName = "update istrackable", AppName = "platform", Description = "update istrackable", UniqueName = "ellano_navigation_trackdashboard", MethodName = "track", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse> UpdateIsTrackableAsync(ActionRequest request, Requests.Dashboard obj)
        {
            // With a nonzero DashboardId the stored portlet is loaded. With 0, the fetch is
            // skipped and the newly constructed entity is saved with only IsTrackable set.
            PortletEntity entity = new PortletEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                if (obj.DashboardId != 0)
                {
                    // The select request is built directly on the action request's transaction and
                    // identity, with a PortletId filter in addition to the id passed to GetAsync.
                    SelectRequest rrequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    Exp exp = Exp.Eq(Portlet.Property.PortletId.ToString(), obj.DashboardId);
                    rrequest.Filter(exp);
                    entity = await _repository.GetAsync<PortletEntity>(rrequest, obj.DashboardId);
                }
                entity.IsTrackable = obj.IsTrackable;
                await _repository.SaveAsync(request, entity);
                { if (requestTrans.StartedLocal) await request.CommitTransactionAsync();  }
            }

            return ActionResponse.CreateSuccessResponse("Dashboard track setting saved successfully", null);
        }
        /// <summary>
        /// To delete dashboard
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="DashboardId">DashboardId</param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "delete dashboard", AppName = "platform", Description = "delete dashboard", UniqueName = "ellano_navigation_delete_dashboardd", MethodName = "delete", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardid")]
        public async Task<ActionResponse> DeleteDashboardAsync(ActionRequest request, long DashboardId)
        {
            // Deletion is handed entirely to the portlet manager, together with any transaction
            // handling it does.
            return await _portletManager.DeletePortletAsync(request, DashboardId); ;
        }

        /// <summary>
        /// Ungroups and then deletes. Each id in the comma list is set to group 0, and then the
        /// group row is deleted if GroupId is nonzero.
        /// </summary>
        [ActionMethod(ApiName = "ungroup all dashboards", AppName = "platform", Description = "ungroup all dashboards", UniqueName = "ellano_navigation_ungroup_all_dashboards", MethodName = "deletedashboardgroup", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "groupid", ParamName2 = "groupitems")]
        public async Task<ActionResponse> DeleteGroupAsync(ActionRequest request, long GroupId, string GroupItems)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // Any exception from parsing, loading or saving is caught and returned as an error
                // whose code comes from GetErrorCode, given the class name, the method name and
                // the exception message.
                try
                {
                    // RemoveEmptyEntries lets "3,,5," parse as 3 and 5. A non-numeric entry makes
                    // long.Parse throw before anything is saved.
                    long[] Items = GroupItems.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToArray();
                    if (Items != null)
                        for (int i = 0; i < Items.Length; i++)
                        {
                            PortletEntity entity = new PortletEntity();
                            entity = await _repository.GetAsync<PortletEntity>(srequest, Convert.ToInt64(Items[i]));
                            // Ids with no stored dashboard are skipped without error.
                            if (entity != null)
                            {
                                entity.PortletGroupId = 0;
                                await _repository.SaveAsync<PortletEntity>(request, entity);
                            }
                        }
                    // A GroupId of 0 only ungroups the listed dashboards and deletes nothing.
                    if (GroupId != 0)
                    {
                        PortletGroupEntity entity = new PortletGroupEntity();
                        entity = await _repository.GetAsync<PortletGroupEntity>(srequest, GroupId); ;
                        // The group row is deleted after the dashboards have been moved to group
                        // 0, inside the same transaction.
                        await _repository.DeleteAsync<PortletGroupEntity>(request, GroupId);
                    }
                    { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                }

                catch (Exception ex) { return ActionResponse.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString()); }
                return ActionResponse.CreateSuccessResponse("Dashboard Group Deleted Successfully", null);
            }
        }
        /// <summary>
        /// To delete dashboard role
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="DashboardId">DashboardId</param>
        /// <param name="RoleId">RoleId</param>
        ///  <returns>ActionResponse type of Info</returns>
        [ActionMethod(ApiName = "delete dashboard role", AppName = "platform", Description = "delete dashboard role", UniqueName = "ellano_navigation_delete_Dashboard_role", MethodName = "deletedashboardrole", ModuleName = "dashboards", PackageName = "ellano", ParamName1 = "dashboardid", ParamName2 = "roleid")]
        public async Task<ActionResponse> DeleteDashboardRoleAsync(ActionRequest request, long DashboardId, long RoleId)
        {
            // Finds the role row for the dashboard and role, using a RoleId filter that
            // GetDashboardRolesAsync ANDs with PortletId. No match returns success with Deleted.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    Exp exp = Exp.Eq("RoleId", RoleId);
                    srequest.Filter(exp);
                    var pInfos = await GetDashboardRolesAsync(srequest, DashboardId);
                    if (pInfos.Result.Count == 0)
                    {
                        return ActionResponse.CreateSuccessResponse("Deleted.", null);
                    }
                    long id = pInfos.Result[0].PortletRoleId;
                    PortletRoleEntity entity = await _repository.GetAsync<PortletRoleEntity>(srequest, id);
                    // The row is saved with statusid 3 and then deleted by id, both inside the
                    // transaction. If either step throws, the catch rolls back when StartedLocal
                    // is set and returns 400 with the exception message in the list.
                    entity.statusid = 3;
                    await _repository.SaveAsync<PortletRoleEntity>(request, entity);
                    await _repository.DeleteAsync<PortletRoleEntity>(request, id);
                    { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                }
                catch (Exception ex)
                { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("400", "There is an error while deleting dashboard role", new List<string>() { ex.Message });  }
            }
            return ActionResponse.CreateSuccessResponse("Dashboard permission removed successfully", null);
        }
        /// <summary>
        /// To save dashboard settings
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="dashboardSettings">DashboardSettings</param>
        ///  <returns>ActionResponse </returns>
        [ActionMethod(ApiName = "save menu settings", AppName = "platform", Description = "save menu settings", UniqueName = "ellano_navigation_saveMenuSettings", MethodName = "savedashboardsettings", ModuleName = "dashboards", PackageName = "ellano")]
        public async Task<ActionResponse> SaveDashboardSettingsAsync(ActionRequest request, List<DashboardSettings> dashboardSettings)
        {
            // Writes the whole menu order as one batch of parameterized UPDATE statements. Groups
            // get displayindex 1, 2, 3 in list order, and each group's dashboards get portletindex
            // 1, 2, 3 and are moved into that group.
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            int groupCount = 1;
            string updQry = null;
            List<Parameter> paramters = new List<Parameter>();
            foreach (var setting in dashboardSettings)
            {
                // Parameter names pair the id with a counter. For settings [{GroupId 7,
                // DashboardIds [11, 12]}, {GroupId 9, DashboardIds []}], the batch sets group 7 to
                // index 1 through @displayindex_7_1 and group 9 to index 2 through
                // @displayindex_9_2. Dashboard 11 gets index 1 in group 7 through
                // @portletindex_11_1, and dashboard 12 gets index 2 through @portletindex_12_2.
                paramters.Add(new Parameter("@displayindex_" + setting.GroupId.ToString() + "_" + groupCount.ToString(), groupCount));
                paramters.Add(new Parameter("@portletgroupid_" + setting.GroupId.ToString() + "_" + groupCount.ToString(), setting.GroupId));
                updQry += "update ellano_portletgroups set displayindex = @displayindex_" + setting.GroupId.ToString() + "_" + groupCount.ToString() + " where portletgroupid= @portletgroupid_" + setting.GroupId.ToString() + "_" + groupCount.ToString() + " ; \n ";
                // groupCount runs across the whole list, while the dashboard counter restarts at 1
                // for each group.
                groupCount++;
                if (setting.DashboardIds.Count > 0)
                {
                    int count = 1;
                    foreach (long dashboardid in setting.DashboardIds)
                    {
                        paramters.Add(new Parameter("@portletindex_" + dashboardid.ToString() + "_" + count.ToString(), count));
                        paramters.Add(new Parameter("@portletid_" + dashboardid.ToString() + "_" + count.ToString(), dashboardid));
                        paramters.Add(new Parameter("@dashboardgroupid_" + dashboardid.ToString() + "_" + count.ToString(), setting.GroupId));
                        updQry += "update ellano_portlets set portletindex = @portletindex_" + dashboardid.ToString() + "_" + count.ToString() + " ,portletgroupid = @dashboardgroupid_" + dashboardid.ToString() + "_" + count.ToString() + " where portletid= @portletid_" + dashboardid.ToString() + "_" + count.ToString() + " ; \n ";
                        count++;
                    }
                }
            }
            // An empty settings list leaves updQry null, so no transaction is opened and success
            // is still returned.
            if (!string.IsNullOrEmpty(updQry))
            {
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    try
                    {
                        var conn = GetConnectionAsync(sRequest);
                        // All statements run in a single ExecuteAsync call with the collected
                        // parameters. An exception rolls back when StartedLocal is set and returns
                        // code 404 with the exception message.
                        await _dbContext.ExecuteAsync(conn, updQry, InstructionType.Sql, paramters);
                        { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                    }
                    catch (Exception ex) { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("404", "Error while updating dashboard settings :" + ex.Message); }
                }
            }

            return ActionResponse.CreateSuccessResponse("Menu settings saved successfully", null);
        }
        /// <summary>
        /// Sets one group's DisplayIndex through the repository in its own transaction. It is the
        /// entity-level form of one group statement in SaveDashboardSettingsAsync.
        /// </summary>
        protected internal async Task<ActionResponse> UpdatePortletGroupAsync(ActionRequest request, DashboardSettings dashboard, int Index)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                PortletGroupEntity entity = new PortletGroupEntity();
                // The group is loaded by the GroupId carried in the settings item; its
                // DashboardIds are not used here.
                entity = await _repository.GetAsync<PortletGroupEntity>(sRequest, dashboard.GroupId);
                entity.DisplayIndex = Index;
                var result = await _repository.SaveAsync<PortletGroupEntity>(request, entity);
                if (result.Status == ResponseStatus.Failed)
                {
                    { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", result.Message); }
                }
                { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                return ActionResponse.CreateSuccessResponse("200", "Index Updated");
            }
        }
        /// <summary>
        /// The entity-level form of one dashboard statement in SaveDashboardSettingsAsync. It sets
        /// the index and group of one portlet, saves it, and commits or rolls back according to
        /// StartedLocal.
        /// </summary>
        protected internal async Task<ActionResponse> UpdatePortletAsync(ActionRequest request, long portletId, long portletGroupId, int Index)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                PortletEntity entity = new PortletEntity();
                entity = await _repository.GetAsync<PortletEntity>(sRequest, portletId); ;
                entity.PortletIndex = Index;
                entity.PortletGroupId = portletGroupId;
                var result = await _repository.SaveAsync<PortletEntity>(request, entity);
                if (result.Status == ResponseStatus.Failed)
                {
                    { if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(); return ActionResponse.CreateErrorResponse("417", result.Message); }
                }
                { if (requestTrans.StartedLocal) await request.CommitTransactionAsync(); }
                // A failed save has already returned 417 above, so this return is reached only
                // after a successful save.
                return ActionResponse.CreateSuccessResponse("200", "Index Updated");
            }
        }
    }

}
