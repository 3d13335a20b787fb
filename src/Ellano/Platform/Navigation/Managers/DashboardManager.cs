/*
 * Serves the dashboard and dashboard-group API methods. Dashboards are stored as portlet rows
 * (`PortletEntity`, table `ellano_portlets`), groups as `PortletGroupEntity` rows, and per-role
 * visibility as `PortletRoleEntity` and `PortletGroupRoleEntity` rows. Reads build `Exp` filters,
 * usually ANDed onto any filter already on the request, and hand them to `GetList` or `GetSingle`.
 * Writes go through `_repository` Get/Save/Delete or raw `Update` statements inside
 * `request.BeginTransaction()`, committing only when `StartedLocal` is true so an outer caller's
 * transaction stays in control. Group saving and lookup and dashboard deletion are delegated to
 * the portlet manager, and the role save and delete methods find existing rows through
 * `GetDashboardRoles` and `GetGroupRoles`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Managers;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;

namespace Ellano.Platform.Navigation.Managers
{
    /// <summary>
    /// Each public method carries a `SelectMethod` or `ActionMethod` attribute whose names describe
    /// how it is exposed as an API call. The read methods return data, and the action methods
    /// report success or an error code and message.
    /// </summary>
    public class DashboardManager : BaseManager, IDashboardManager
    {
        /// <summary>
        /// Portlet manager used for group lookup by name (`RenameDashboardGroup`), group saving
        /// (`SaveGroup`) and dashboard deletion (`DeleteDashboard`).
        /// </summary>
        private readonly IPortletManager _portletManager;
        public DashboardManager()
        {
            // Resolved from the dependency container when the manager is constructed, so each
            // instance holds the implementation registered at that time.
            _portletManager = Dependency.DependencyConfig.Resolve<IPortletManager>();
        }

        #region Dashboard Group

        /// <summary>
        /// Returns dashboard groups using the request's filter, paging and other settings exactly
        /// as given; no filter is added here.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboard groups",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_groups_get",
            MethodName = "groups",
            ModuleName = "dashboards",
            PackageName = "ellano"

        )]
        public SelectResponse<List<DashboardGroup>> GetDashboardGroups(SelectRequest request)
        {
            return GetList<DashboardGroup>(request);
        }

        /// <summary>
        /// Writes a group's name and display index, creating the group when `DashboardGroupId` is
        /// 0. If any group already has the requested name, the call fails with code "1" before
        /// anything is written; that includes the group being renamed when the name is unchanged.
        /// On success the response carries only a message, not the saved group.
        /// </summary>
        [ActionMethod(
            ApiName = "rename dashboard group",
            AppName = "platform",
            Description = "rename dashboard group",
            UniqueName = "ellano_navigation_rename_dashboardgroup",
            MethodName = "renamedashboardgroup",
            ModuleName = "dashboards",
            PackageName = "ellano"
        )]
        public ActionResponse<DashboardGroup> RenameDashboardGroup(ActionRequest request, Requests.DashboardGroup obj)
        {
            using (var t = request.BeginTransaction())
            {
                var sreq = SelectRequest.FromRequest(request);
                PortletGroupEntity entity = null;
                // The name lookup runs through the portlet manager, in the same select context as
                // the later load.
                var dashboardGroup = _portletManager.GetGroup(sreq, obj.DashboardGroupName);

                // This return happens before any write, so there is nothing for this call to
                // commit.
                if (dashboardGroup.Result != null)
                    return ActionResponse<DashboardGroup>.CreateErrorResponse("1", "Group Already Exists");

                // An id of 0 means create: the new entity is flagged `__IsNewEntity`, as the other
                // create paths in this class do before `Save`.
                if (obj.DashboardGroupId == 0)
                {
                    entity = new PortletGroupEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = _repository.Get<PortletGroupEntity>(sreq, obj.DashboardGroupId);
                }
                // Only the name and display index are copied from the request. Icon, roles and
                // view settings keep their stored values on an existing group.
                entity.PortletGroupName = obj.DashboardGroupName;
                entity.DisplayIndex = obj.DisplayIndex;
                _repository.Save<PortletGroupEntity>(request, entity);

                // This commit runs only when this call opened the transaction; inside a caller's
                // transaction the caller decides when to commit.
                if (t.StartedLocal)
                    request.CommitTransaction();
            }


            return ActionResponse<DashboardGroup>.CreateSuccessResponse("Group Updated Successfully");
        }

        /// <summary>
        /// Exact-name lookup. The name filter replaces any filter already on the request instead of
        /// being combined with it. `GetSingle` returns the one matching group.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboard group by name",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_groups_getbyname",
            MethodName = "groups",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "name"
        )]
        public SelectResponse<DashboardGroup> GetDashboardGroup(SelectRequest request, string GroupName)
        {

            var exp = Exp.Eq(DashboardGroup.Property.DashboardGroupName.ToString(), GroupName);
            request.Filter(exp);
            return GetSingle<DashboardGroup>(request);
        }

        /// <summary>
        /// Id lookup. As with the name overload, the request's existing filter is replaced by the
        /// id equality.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboard group by id",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_groups_getbyid",
            MethodName = "get",
            ModuleName = "dashboards",
            PackageName = "ellano",
            HasIdValue = true
        )]
        public SelectResponse<DashboardGroup> GetDashboardGroup(SelectRequest request, long GroupId)
        {
            var exp = Exp.Eq(DashboardGroup.Property.DashboardGroupId.ToString(), GroupId);
            request.Filter(exp);
            return GetSingle<DashboardGroup>(request);
        }

        /// <summary>
        /// Deletes only the group row, through the repository, and returns the repository's
        /// response unchanged. An id of 0 is rejected with code "1" before the repository is
        /// called. The overload that takes `GroupItems` also moves the group's dashboards out
        /// before deleting.
        /// </summary>
        [ActionMethod(
            ApiName = "delete dasboard group",
            AppName = "platform",
            UniqueName = "ellano_navigation_dashboards_groups_delete",
            MethodName = "deletegroup",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "groupid"
        )]
        public ActionResponse DeleteGroup(ActionRequest request, long GroupId)
        {
            if (GroupId == 0)
            {
                return ActionResponse.CreateErrorResponse("1", "Group Id is required");
            }


            return _repository.Delete<PortletGroupEntity>(request, GroupId);
        }

        /// <summary>
        /// Creates or updates a group by translating the dashboard-group request into a
        /// portlet-group request and handing it to the portlet manager, which also receives the
        /// role lists and the dashboards list. A failed save is returned as code "1" with the
        /// manager's message.
        /// </summary>
        [ActionMethod(
            ApiName = "save dasboard group",
            AppName = "platform",
            UniqueName = "ellano_navigation_dashboards_groups_save",
            MethodName = "savedashboardgroup",
            ModuleName = "dashboards",
            PackageName = "ellano"
        )]
        public ActionResponse<DashboardGroup> SaveGroup(ActionRequest request, Requests.DashboardGroup obj)
        {
            // Field mapping: dashboard names become portlet names. `Dashboards` becomes
            // `PortletsList`, and the ids, roles, icon, view flag and installed app id are passed
            // through.
            var dashboardGroup = new Requests.PortletGroup
            {
                DisplayIndex = obj.DisplayIndex,
                ExcludeRoles = obj.ExcludeRoles,
                IconName = obj.IconName,
                PortletGroupId = obj.DashboardGroupId,
                PortletGroupName = obj.DashboardGroupName,
                PortletsList = obj.Dashboards,
                ViewAll = obj.ViewAll,
                ViewRoles = obj.ViewRoles,
                InstalledAppId = obj.InstalledAppId
            };

            var response = _portletManager.SaveGroup(request, dashboardGroup);
            if (response.Status == ResponseStatus.Failed)
            {
                return ActionResponse<DashboardGroup>.CreateErrorResponse("1", response.Message);
            }

            // The result is the group as saved by the portlet manager, so a new group's id comes
            // from there.
            var navigation = response.Result;

            // Only display index, icon, id, name and `ViewAll` are copied back; role lists and
            // dashboards are not part of the returned group.
            var dashGroup = new DashboardGroup
            {
                DisplayIndex = navigation.DisplayIndex,
                IconName = navigation.IconName,
                DashboardGroupId = navigation.PortletGroupId,
                DashboardGroupName = navigation.PortletGroupName,
                ViewAll = navigation.ViewAll
            };

            return ActionResponse<DashboardGroup>.CreateSuccessResponse("Dasboard created successfully", dashGroup);
        }
        #endregion
        #region DashboardGroup Role

        /// <summary>
        /// Removes the role row linking a group to a role. The row is found by filtering on the
        /// role id and letting `GetGroupRoles` add the group id. If no row matches, the call still
        /// reports success ("Deleted."), so removing an absent role is harmless. Any exception
        /// rolls back a locally started transaction and returns code "400" with the exception
        /// message.
        /// </summary>
        [ActionMethod(
           ApiName = "delete dashboard group role",
           AppName = "platform",
           Description = "delete dashboard group role",
           UniqueName = "ellano_navigation_delete_dashboardgroup_role",
           MethodName = "deletedashboardgrouprole",
           ModuleName = "dashboards",
           PackageName = "ellano",
           ParamName1 = "dashboardgroupid",
           ParamName2 = "roleid"
        )]
        public ActionResponse DeleteGroupRole(ActionRequest request, long DashboardGroupId, long RoleId)
        {
            // A select request derived from the action request, so the lookups below share its
            // context.
            var request1 = SelectRequest.FromRequest(request);
            using (var t = request.BeginTransaction())
            {
                try
                {
                    PortletGroupRoleEntity entity = null;

                    var exp1 = Exp.Eq(DashboardGroupRole.Property.RoleId.ToString(), RoleId);
                    request1.Filter(exp1);
                    // `GetGroupRoles` ANDs the group id onto the role filter set just above,
                    // giving role = RoleId AND group = DashboardGroupId.
                    var response2 = GetGroupRoles(request1, DashboardGroupId);
                    if (response2.Result.Count == 0)
                    {
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    }
                    // Only the first match is removed when more than one row matches.
                    var EntityId = response2.Result[0].PortletGroupRoleId;

                    entity = _repository.Get<PortletGroupRoleEntity>(request1, EntityId);
                    // `statusid` is set to 3 on the loaded entity before the row is deleted by id.
                    entity.statusid = 3;
                    _repository.Delete<PortletGroupRoleEntity>(request, EntityId);
                    if (t.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception ex)
                {

                    if (t.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse.CreateErrorResponse("400", "There is error is deleting group role", new List<string>() { ex.Message });
                }

            }
            return ActionResponse.CreateSuccessResponse("DashboardGroup permission removed successfully");
        }

        /// <summary>
        /// Lists role rows for one group. The group-id equality is ANDed onto any filter already on
        /// the request. For example, a request filtered on role 5, called with group 7, queries
        /// role 5 AND `PortletGroupId` 7. The combined filter is written back onto the request
        /// object that was passed in.
        /// </summary>
        [SelectMethod(
           ApiName = "get group roles",
           AppName = "platform",
           Description = "get group roles",
           UniqueName = "ellano_navigation_get_grouproles",
           MethodName = "getdashboardgroupprole",
           ModuleName = "dashboards",
           PackageName = "ellano",
            ParamName1 = "dashboardgroupid"
        )]
        public SelectResponse<List<DashboardGroupRole>> GetGroupRoles(SelectRequest request, long DashboardGroupId)
        {
            var exp = request.Filter();
            if (request.Filter() != null)
            {
                exp = exp & Exp.Eq("PortletGroupId", DashboardGroupId);
            }
            else
            {
                exp = Exp.Eq("PortletGroupId", DashboardGroupId);
            }
            // The filter is stored on the caller's request, so reusing that request afterwards
            // keeps the group condition.
            request.Filter(exp);
            return GetList<DashboardGroupRole>(request);
        }

        #endregion

        /// <summary>
        /// Moves a dashboard into another group and sets its position there, with a single `UPDATE`
        /// on `ellano_portlets` keyed by `PortletId`. A failed execute or any exception rolls back
        /// a locally started transaction and returns the same error message with an empty code.
        /// </summary>
        [ActionMethod(
            ApiName = "change dashboard Group",
            AppName = "platform",
            Description = "change dashboard group",
            UniqueName = "ellano_navigation_change_dashboards_groups",
            MethodName = "changegroup",
            ModuleName = "dashboards",
            PackageName = "ellano"
        )]
        public ActionResponse ChangeGroup(ActionRequest request, Requests.Dashboard obj)
        {
            using (var t = request.BeginTransaction())
            {
                try
                {
                    Dictionary<string, object> lsValues = new Dictionary<string, object>();

                    // The options object supplies the table name and row id used to build the
                    // `UPDATE` below.
                    var upOptions = new EntityOptions();

                    upOptions.IsIdentity = true;
                    upOptions.IsNewEntity = false;
                    upOptions.PkColumn = obj.DashboardId.ToString();
                    upOptions.Id = obj.DashboardId;
                    upOptions.TableName = "ellano_portlets";

                    // Only `PortletGroupId` and `PortletIndex` are written, so the dashboard's
                    // name, roles and flags are left as they are.
                    lsValues.Add("PortletGroupId", obj.DashboardGroupId);
                    lsValues.Add("PortletIndex", obj.DashboardIndex);

                    var update = new Update(upOptions.TableName).Values(lsValues).Where(Exp.Eq("PortletId", upOptions.Id));

                    var response = _repository.Execute(request, update);
                    // A failed update rolls back and an error response is returned.
                    if (response.Status == ResponseStatus.Failed)
                    {
                        if (t.StartedLocal)
                            request.RollbackTransaction();
                        return ActionResponse.CreateErrorResponse("", "There is an error while changing dashboard group.");
                    }

                    if (t.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception)
                {
                    if (t.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse.CreateErrorResponse("", "There is an error while changing dashboard group.");
                }

            }
            return ActionResponse.CreateSuccessResponse("dashboard group changed successfully.");

        }


        /// <summary>
        /// Creates or updates the role row for a group and role pair. An existing row is found
        /// through `GetGroupRoles`, using the role filter and the group id; otherwise a new entity
        /// is created. The group id, role id and `IsExclude` are then set and saved. No transaction
        /// is opened here, so the save joins whatever transaction the request carries. Exceptions
        /// are returned as code "400" with the exception message.
        /// </summary>
        [ActionMethod(
            ApiName = "save dashboard group role",
            AppName = "platform",
            Description = "save dashboard group role",
            UniqueName = "ellano_navigation_save_dashboardgroup_role",
            MethodName = "savedashboardgrouprole",
            ModuleName = "dashboards",
            PackageName = "ellano"
        )]
        public ActionResponse<DashboardGroupRole> SaveGroupRole(ActionRequest request, Requests.DashboardGroupRole obj)
        {
            PortletGroupRoleEntity entity = null;

            var request1 = SelectRequest.FromRequest(request);
            var exp1 = Exp.Eq(DashboardGroupRole.Property.RoleId.ToString(), obj.RoleId);
            request1.Filter(exp1);

            try
            {
                var response2 = GetGroupRoles(request1, obj.DashboardGroupId);
                // When rows exist, the first one is loaded by `DashboardGroupRoleId` and updated
                // in place, so saving the same pair twice updates one row.
                if (response2.Result.Count > 0)
                    entity = _repository.Get<PortletGroupRoleEntity>(request1, response2.Result[0].DashboardGroupRoleId);
                else
                {
                    entity = new PortletGroupRoleEntity();
                    entity.__IsNewEntity = true;
                }
                entity.PortletGroupId = obj.DashboardGroupId;
                entity.RoleId = obj.RoleId;
                entity.IsExclude = obj.IsExclude;

                _repository.Save<PortletGroupRoleEntity>(request, entity);

            }
            catch (Exception ex)
            {

                return ActionResponse<DashboardGroupRole>.CreateErrorResponse("400", "There is an error while saving dashboardgroup role", new List<string>() { ex.Message });
            }


            // The response values are read from the entity after `Save`, so `DashboardGroupRoleId`
            // is whatever `__Id` the save left on it.
            var DashboardGroupRole = new DashboardGroupRole();

            DashboardGroupRole.DashboardGroupRoleId = entity.__Id;
            DashboardGroupRole.RoleId = entity.RoleId;
            DashboardGroupRole.DashboardGroupId = entity.PortletGroupId;
            DashboardGroupRole.IsExclude = entity.IsExclude;

            return ActionResponse<DashboardGroupRole>.CreateSuccessResponse("Dashboard Permission saved successfully", DashboardGroupRole);

        }

        #region Dashboard

        /// <summary>
        /// Lists role rows for one dashboard. `PortletId` = `DashboardId` is ANDed onto any filter
        /// already on the request, and the combined filter is written back onto that request.
        /// `SaveDashboardRole` and `DeleteDashboardRole` use this with a role filter to find the
        /// row for one dashboard and role pair.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboard roles",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_getdashboardroles",
            MethodName = "dashboardroles",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "dashboardid"
        )]
        public SelectResponse<List<DashboardRole>> GetDashboardRoles(SelectRequest request, long DashboardId)
        {
            var exp = request.Filter();
            if (request.Filter() != null)
            {
                exp = exp & Exp.Eq("PortletId", DashboardId);
            }
            else
            {
                exp = Exp.Eq("PortletId", DashboardId);
            }
            request.Filter(exp);
            return GetList<DashboardRole>(request);

        }


        /// <summary>
        /// Stores `ViewAll` in the dashboard's `IsMandatory` flag. For non-admin users,
        /// `GetDashboards` shows a mandatory dashboard to everyone except users whose roles exclude
        /// it. The transaction is committed before the result is checked. The response carries a
        /// `Dashboard` holding only the id, or code "1" when the entity's `__Id` is 0.
        /// </summary>
        [ActionMethod(
            ApiName = "set dashboard as viewable",
            AppName = "platform",
            Description = "set dashboard as viewable",
            UniqueName = "ellano_navigation_setdashboardasviewable",
            MethodName = "setdashboardasviewable",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "dashboardid",
            ParamName2 = "viewall"
        )]
        public ActionResponse SetDashboardAsViewable(ActionRequest request, long DashboardId, bool ViewAll)
        {
            PortletEntity entity = new PortletEntity();
            using (var t = request.BeginTransaction())
            {
                var req = SelectRequest.FromRequest(request);
                entity = _repository.Get<PortletEntity>(req, DashboardId);
                entity.IsMandatory = ViewAll;

                var response = _repository.Save<PortletEntity>(request, entity);

                if (t.StartedLocal)
                    request.CommitTransaction();
                var Dashboard = new Ellano.Platform.Navigation.Infos.Dashboard();
                Dashboard.DashboardId = entity.__Id;
                if (entity.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("success", Dashboard);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "failed");
                }
            }

        }
        /// <summary>
        /// Sets `ViewAll` on a group's entity and saves it. As with dashboards, the commit happens
        /// first, and the response is a group holding only its id, or code "1" when `__Id` is 0.
        /// </summary>
        [ActionMethod(
           ApiName = "set group as viewable",
           AppName = "platform",
           Description = "set group as viewable",
           UniqueName = "ellano_navigation_setdashboardgroupasviewable",
           MethodName = "setgroupasviewable",
           ModuleName = "dashboards",
           PackageName = "ellano",
           ParamName1 = "dashboardgroupid",
           ParamName2 = "viewall"
        )]
        public ActionResponse SetDashboardGroupAsViewable(ActionRequest request, long DashboardGroupId, bool ViewAll)
        {
            PortletGroupEntity entity = new PortletGroupEntity();
            using (var t = request.BeginTransaction())
            {
                var req = SelectRequest.FromRequest(request);
                entity = _repository.Get<PortletGroupEntity>(req, DashboardGroupId);
                entity.ViewAll = ViewAll;

                var response = _repository.Save<PortletGroupEntity>(request, entity);

                if (t.StartedLocal)
                    request.CommitTransaction();
                var dashboardGroup = new DashboardGroup();
                dashboardGroup.DashboardGroupId = entity.__Id;
                if (entity.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("success.", dashboardGroup);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "failed");
                }
            }

        }


        /// <summary>
        /// Dashboards with group id 0 are treated as ungrouped; the `GroupItems` overload of
        /// `DeleteGroup` puts dashboards in that state. The condition is ANDed onto any filter
        /// already on the request.
        /// </summary>
        [SelectMethod(
           ApiName = "get ungrouped dashboards",
           AppName = "platform",
           Description = "",
           UniqueName = "ellano_navigation_dashboards_getungrouped",
           MethodName = "ungrouped",
           ModuleName = "dashboards",
           PackageName = "ellano"
        )]
        public SelectResponse<List<Dashboard>> GetUngroupedDashboards(SelectRequest request)
        {
            var exp = Exp.Eq(Ellano.Platform.Navigation.Infos.Dashboard.Property.DashboardGroupId.ToString(), 0);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return GetList<Dashboard>(request);
        }

        /// <summary>
        /// Lists a group's dashboards, combining the group-id equality with any existing request
        /// filter. Group id 0 gives the same result as `GetUngroupedDashboards`.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboards",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_getbygroup",
            MethodName = "getdashboardsbygroup",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "groupid"
        )]
        public SelectResponse<List<Dashboard>> GetDashboardsByGroup(SelectRequest request, long GroupId)
        {

            var exp = Exp.Eq(Ellano.Platform.Navigation.Infos.Dashboard.Property.DashboardGroupId.ToString(), GroupId);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return GetList<Dashboard>(request);

        }


        /// <summary>
        /// Creates a dashboard when `DashboardId` is 0, otherwise updates it, inside one
        /// transaction. On create, role rows are added through `SaveDashboardRole`. Both
        /// `ViewRoles` and `ExcludeRoles` are read with `Count`, so both lists must be non-null.
        /// The success response carries only a message, chosen by whether `DashboardId` was 0.
        /// </summary>
        [ActionMethod(
            ApiName = "save dasboard",
            AppName = "platform",
            UniqueName = "ellano_navigation_dashboards_save",
            MethodName = "save",
            ModuleName = "dashboards",
            PackageName = "ellano"
        )]
        public ActionResponse<Dashboard> SaveDashboard(ActionRequest request, Requests.Dashboard obj)
        {
            PortletEntity entity = null;
            var response = new SelectResponse<Portlet>();
            using (var t = request.BeginTransaction())
            {
                var sreq = SelectRequest.FromRequest(request);

                // Dashboard names must be unique within a group, and the same name may be used in
                // different groups. The check runs for updates too, and a match on the dashboard
                // being saved is not counted as a duplicate.
                var dboard = GetDashboard(sreq, obj.DashboardGroupId, obj.DashboardName);

                // For a new dashboard, `DashboardId` is 0, so any existing dashboard with the same
                // name in the target group blocks the save with code "400".
                if (dboard.Result != null && dboard.Result.DashboardId != obj.DashboardId)
                    return ActionResponse<Dashboard>.CreateErrorResponse("400", "Dashboard Already Exists In Selected Group");

                // The create path sets every stored field from the request, including installed
                // app, trackable and mandatory flags.
                if (obj.DashboardId == 0)
                {
                    entity = new PortletEntity();
                    entity.__IsNewEntity = true;
                    entity.PortletName = obj.DashboardName;
                    entity.InstalledAppId = obj.InstalledAppId;
                    entity.IsTrackable = obj.IsTrackable;
                    entity.PortletIndex = obj.DashboardIndex;
                    entity.IsMandatory = obj.IsMandatory;
                    entity.PortletGroupId = obj.DashboardGroupId;

                    var portletresponse = _repository.Save<PortletEntity>(request, entity);
                    // Role rows are written only when the saved entity has a non-zero id. They use
                    // `entity.__Id` as the dashboard id.
                    if (portletresponse.Result.__Id != 0)
                    {

                        // View roles are saved with `IsExclude` false and exclude roles with
                        // `IsExclude` true. `SaveDashboardRole` updates an existing dashboard and
                        // role row, so a role listed in both ends up excluded. For example,
                        // `ViewRoles` [4] and `ExcludeRoles` [4] first insert role 4 as not
                        // excluded, then the second loop flips it to excluded.
                        if (obj.ViewRoles.Count > 0)
                        {
                            for (var i = 0; i < obj.ViewRoles.Count; i++)
                            {

                                var tempViewRoles = new Requests.DashboardRole();
                                tempViewRoles.DashboardId = entity.__Id;
                                tempViewRoles.RoleId = obj.ViewRoles[i];
                                tempViewRoles.IsExclude = false;
                                // Each call joins this method's transaction through the shared
                                // request. Its response is not checked, and an exception from it
                                // escapes this method uncaught.
                                SaveDashboardRole(request, tempViewRoles);
                            }

                        }
                        if (obj.ExcludeRoles.Count > 0)
                        {
                            for (var i = 0; i < obj.ExcludeRoles.Count; i++)
                            {
                                var tempExcludeRoles = new Requests.DashboardRole();
                                tempExcludeRoles.DashboardId = entity.__Id;
                                tempExcludeRoles.RoleId = obj.ExcludeRoles[i];
                                tempExcludeRoles.IsExclude = true;

                                SaveDashboardRole(request, tempExcludeRoles);

                            }

                        }
                    }
                }
                else
                {
                    // The update path changes only name, index and group. Installed app, trackable
                    // and mandatory flags and all role rows keep their stored values.
                    var request1 = SelectRequest.FromRequest(request);
                    entity = _repository.Get<PortletEntity>(request1, obj.DashboardId);
                    entity.PortletName = obj.DashboardName;
                    entity.PortletIndex = obj.DashboardIndex;
                    entity.PortletGroupId = obj.DashboardGroupId;
                    _repository.Save<PortletEntity>(request, entity);
                }

                if (t.StartedLocal)
                    request.CommitTransaction();
            }

            if (obj.DashboardId != 0)
                return ActionResponse<Dashboard>.CreateSuccessResponse("Dashboard Updated Successfully");
            else
                return ActionResponse<Dashboard>.CreateSuccessResponse("Dashboard Saved Successfully");
        }

        /// <summary>
        /// Deletion is delegated entirely to the portlet manager, and its response is returned
        /// unchanged.
        /// </summary>
        [ActionMethod(
            ApiName = "delete dashboard",
            AppName = "platform",
            Description = "delete dashboard",
            UniqueName = "ellano_navigation_delete_dashboardd",
            MethodName = "delete",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "dashboardid"
        )]
        public ActionResponse DeleteDashboard(ActionRequest request, long DashboardId)
        {
            return _portletManager.DeletePortlet(request, DashboardId);
        }

        /// <summary>
        /// Single dashboard by id, ANDed with any filter already on the request.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboard by id",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboard_getdashboardbyid",
            MethodName = "getdashboard",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "dashboardid"
        )]
        public SelectResponse<Dashboard> GetDashboard(SelectRequest request, long DashboardId)
        {
            var exp = Exp.Eq(Dashboard.Property.DashboardId.ToString(), DashboardId);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return GetSingle<Dashboard>(request);
        }

        /// <summary>
        /// Lists dashboards belonging to one installed app. The filter on `InstalledAppId` replaces
        /// any filter already on the request.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboard by installedappid",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_getbyInstalledAppId",
            MethodName = "getdashboards",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "installedappid"
        )]
        public SelectResponse<List<Dashboard>> GetDashboards(SelectRequest request, long InstalledAppId)
        {
            var exp = Exp.Eq("InstalledAppId", InstalledAppId);
            request.Filter(exp);
            return GetList<Dashboard>(request);
        }

        /// <summary>
        /// Single dashboard matching both name and group, ANDed with any existing filter.
        /// `SaveDashboard` uses it for its duplicate-name check.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboard by name",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_getbyid",
            MethodName = "get",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "groupid",
            ParamName2 = "name"
        )]
        public SelectResponse<Dashboard> GetDashboard(SelectRequest request, long GroupId, string DashboardName)
        {

            var exp = Exp.Eq(Ellano.Platform.Navigation.Infos.Dashboard.Property.DashboardName.ToString(), DashboardName) & Exp.Eq(Ellano.Platform.Navigation.Infos.Dashboard.Property.DashboardGroupId.ToString(), GroupId);
            if (request.Filter() != null)
                exp = request.Filter() & exp;
            request.Filter(exp);
            return GetSingle<Dashboard>(request);
        }
        /// <summary>
        /// Admins get the request's filter unchanged. For other users the filter built here
        /// replaces whatever filter the request carried. A dashboard is kept if it is mandatory or
        /// linked to one of the user's roles without exclusion (`isexclude` false or null). It is
        /// then dropped if any of the user's roles excludes it.
        /// </summary>
        [SelectMethod(
            ApiName = "get dashboards",
            AppName = "platform",
            Description = "",
            UniqueName = "ellano_navigation_dashboards_get",
            MethodName = "get",
            ModuleName = "dashboards",
            PackageName = "ellano"

        )]
        public SelectResponse<List<Dashboard>> GetDashboards(SelectRequest request)
        {
            var exp = request.Filter();
            if (!request.Identity.IsAdmin)
            {
                // The user id is appended to the SQL text, and the subquery returns the ids of
                // dashboards the user's roles are allowed to view.
                string sql = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'false' or ellano_portletroles.isexclude is null) and ellanopermissions_userroles.userid = " + request.Identity.UserId;
                var subselect = new Select().FromQuery(sql).AllColumns();
                exp = Exp.In("DashboardId", subselect);
                // The OR is built first, and the exclusion below is ANDed onto it, giving
                // (role-visible OR mandatory) AND NOT excluded. Example: a user with roles 2 and 3
                // sees a dashboard viewable by role 2 unless role 3 excludes it, and a mandatory
                // dashboard is hidden the same way.
                exp |= Exp.Eq("IsMandatory", true);

                // Ids of dashboards excluded for any of the user's roles; these win over both role
                // visibility and `IsMandatory`.
                string sql2 = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'true') and ellanopermissions_userroles.userid =" + request.Identity.UserId;
                var subselect1 = new Select().FromQuery(sql2).AllColumns();
                exp &= !Exp.In("DashboardId", subselect1);
            }

            request.Filter(exp);
            return GetList<Dashboard>(request);
        }

        /// <summary>
        /// Ungroups the dashboards listed in `GroupItems`, a comma-separated id list, by setting
        /// each one's group id to 0, then deletes the group unless `GroupId` is 0. For example,
        /// "12,15" with group 7 moves dashboards 12 and 15 to ungrouped and removes group 7. Ids
        /// that do not load are skipped.
        /// </summary>
        [ActionMethod(
            ApiName = "ungroup all dashboards",
            AppName = "platform",
            Description = "ungroup all dashboards",
            UniqueName = "ellano_navigation_ungroup_all_dashboards",
            MethodName = "deletedashboardgroup",
            ModuleName = "dashboards",
            PackageName = "ellano",
            ParamName1 = "groupid",
            ParamName2 = "groupitems"
        )]
        public ActionResponse DeleteGroup(ActionRequest request, long GroupId, string GroupItems)
        {
            using (var t = request.BeginTransaction())
            {
                var sreq = SelectRequest.FromRequest(request);
                try
                {
                    // Text that does not parse, such as "" or "3,,4", throws here before anything
                    // is changed. The exception is returned as an error response.
                    Int64[] ArrGroupItems = GroupItems.Split(',').Select(long.Parse).ToArray();
                    if (ArrGroupItems != null)
                    {
                        for (int i = 0; i < ArrGroupItems.Length; i++)
                        {
                            var portletEntity = new PortletEntity();
                            portletEntity = _repository.Get<PortletEntity>(sreq, System.Convert.ToInt64(ArrGroupItems[i]));
                            if (portletEntity != null)
                            {
                                portletEntity.PortletGroupId = 0;
                                _repository.Save<PortletEntity>(request, portletEntity);
                            }
                        }
                    }

                    // With `GroupId` 0 only the dashboards are ungrouped and no group row is
                    // deleted.
                    if (GroupId != 0)
                    {
                        var portletgroupEntity = new PortletGroupEntity();
                        portletgroupEntity = _repository.Get<PortletGroupEntity>(sreq, GroupId);
                        _repository.Delete<PortletGroupEntity>(request, GroupId);
                    }

                    if (t.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception ex)
                {
                    // The error code comes from `GetErrorCode`, using this class's name, the
                    // method name and the exception message; the message is also returned as text.
                    return ActionResponse.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }

                return ActionResponse.CreateSuccessResponse("Dashboard Group Deleted Successfully");
            }
        }
        #endregion

        #region Dashboard Role

        /// <summary>
        /// Creates or updates the role row for one dashboard and role pair. The first row found by
        /// `GetDashboardRoles` under the role filter is loaded by `DashboardRoleId`; otherwise a
        /// new entity is created. There is no transaction or error handling here: the save uses
        /// whatever transaction the request carries, and exceptions reach the caller, as in
        /// `SaveDashboard`.
        /// </summary>
        [ActionMethod(
           ApiName = "save dashboard role",
           AppName = "platform",
           Description = "save dashboard role",
           UniqueName = "ellano_navigation_savedashboardrole",
           MethodName = "savedashboardrole",
           ModuleName = "dashboards",
           PackageName = "ellano"
        )]
        public ActionResponse<DashboardRole> SaveDashboardRole(ActionRequest request, Requests.DashboardRole obj)
        {
            PortletRoleEntity entity = null;

            var request1 = SelectRequest.FromRequest(request);
            var exp1 = Exp.Eq(DashboardRole.Property.RoleId.ToString(), obj.RoleId);
            request1.Filter(exp1);

            var response2 = GetDashboardRoles(request1, obj.DashboardId);
            if (response2.Result.Count > 0)
                entity = _repository.Get<PortletRoleEntity>(request1, response2.Result[0].DashboardRoleId);
            else
            {
                entity = new PortletRoleEntity();
                entity.__IsNewEntity = true;
            }
            entity.PortletId = obj.DashboardId;
            entity.RoleId = obj.RoleId;
            entity.IsExclude = obj.IsExclude;

            _repository.Save<PortletRoleEntity>(request, entity);

            // The response is built from the entity after `Save`, so its id is the `__Id` left on
            // the entity.
            var DashboardRole = new DashboardRole();

            DashboardRole.DashboardRoleId = entity.__Id;
            DashboardRole.RoleId = entity.RoleId;
            DashboardRole.DashboardId = entity.PortletId;
            DashboardRole.IsExclude = entity.IsExclude;

            return ActionResponse<DashboardRole>.CreateSuccessResponse("Dashboard Permissions saved successfully", DashboardRole);
        }

        /// <summary>
        /// Removes the role row linking a dashboard to a role, found by role filter plus dashboard
        /// id. A missing row returns success ("Deleted."). Only the first match is handled. Here
        /// the entity is saved with `statusid` 3 before the row is deleted by id. Exceptions roll
        /// back a locally started transaction and return code "400".
        /// </summary>
        [ActionMethod(
           ApiName = "delete dashboard role",
           AppName = "platform",
           Description = "delete dashboard role",
           UniqueName = "ellano_navigation_delete_Dashboard_role",
           MethodName = "deletedashboardrole",
           ModuleName = "dashboards",
           PackageName = "ellano",
           ParamName1 = "dashboardid",
           ParamName2 = "roleid"
        )]
        public ActionResponse DeleteDashboardRole(ActionRequest request, long DashboardId, long RoleId)
        {
            var request1 = SelectRequest.FromRequest(request);
            using (var t = request.BeginTransaction())
            {
                try
                {
                    var exp1 = Exp.Eq("RoleId", RoleId);
                    request1.Filter(exp1);
                    var response2 = GetDashboardRoles(request1, DashboardId);
                    if (response2.Result.Count == 0)
                    {
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    }
                    var EntityId = response2.Result[0].PortletRoleId;

                    var entity = _repository.Get<PortletRoleEntity>(request1, EntityId);
                    entity.statusid = 3;
                    _repository.Save<PortletRoleEntity>(request, entity);
                    _repository.Delete<PortletRoleEntity>(request, EntityId);

                    if (t.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception ex)
                {

                    if (t.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse.CreateErrorResponse("400", "There is an error while deleting dashboard role", new List<string>() { ex.Message });
                }

            }

            return ActionResponse.CreateSuccessResponse("Dashboard permission removed successfully");

        }

        #endregion
        /// <summary>
        /// Writes only the `IsTrackable` flag. A non-zero `DashboardId` loads that dashboard first.
        /// With `DashboardId` 0, a newly constructed `PortletEntity` with only `IsTrackable` set is
        /// saved.
        /// </summary>
        [ActionMethod(
            ApiName = "update istrackable",
            AppName = "platform",
            Description = "update istrackable",
            UniqueName = "ellano_navigation_trackdashboard",
            MethodName = "track",
            ModuleName = "dashboards",
            PackageName = "ellano"
        )]
        public ActionResponse UpdateIsTrackable(ActionRequest request, Requests.Dashboard obj)
        {
            PortletEntity entity;
            using (var t = request.BeginTransaction())
            {
                entity = new PortletEntity();
                if (obj.DashboardId != 0)
                {
                    // A select request built on the action request's transaction and identity, so
                    // the load sees the same transactional state.
                    var sreq = new SelectRequest(request.Transaction);
                    sreq.Identity = request.Identity;
                    var exp = Exp.Eq(Dashboard.Property.DashboardId.ToString(), obj.DashboardId);
                    sreq.Filter(exp);

                    entity = _repository.Get<PortletEntity>(sreq, obj.DashboardId);
                }

                entity.IsTrackable = obj.IsTrackable;

                _repository.Save<PortletEntity>(request, entity);
                if (t.StartedLocal)
                    request.CommitTransaction();
            }
            return ActionResponse.CreateSuccessResponse("Dashboard track setting saved successfully");
        }

        /// <summary>
        /// Applies menu ordering from the list. Position `i` in `dashboardSettings` becomes that
        /// group's `DisplayIndex`. Each listed dashboard is moved into the group, and its
        /// `PortletIndex` is its position in `DashboardIds`. For example, [{group 9: [21, 22]},
        /// {group 4: []}] gives group 9 index 0, dashboards 21 and 22 indexes 0 and 1 in group 9,
        /// and group 4 index 1. An empty list changes nothing and still reports success.
        /// </summary>
        [ActionMethod(
            ApiName = "save menu settings",
            AppName = "platform",
            Description = "save menu settings",
            UniqueName = "ellano_navigation_saveMenuSettings",
            MethodName = "savedashboardsettings",
            ModuleName = "dashboards",
            PackageName = "ellano"
        )]
        public ActionResponse SaveDashboardSettings(ActionRequest request, List<Ellano.Platform.Navigation.Infos.DashboardSettings> dashboardSettings)
        {
            var sreq = SelectRequest.FromRequest(request);

            for (var i = 0; i < dashboardSettings.Count; i++)
            {
                // Each group's index update uses its own transaction, and each group's dashboard
                // updates another. When these transactions start here, a failure part-way returns
                // an error but leaves earlier groups committed.
                using (var t = request.BeginTransaction())
                {
                    var upOptions = new EntityOptions();
                    upOptions.IsIdentity = false;
                    upOptions.IsNewEntity = false;
                    upOptions.PkColumn = "PortletGroupId";
                    upOptions.TableName = "ellano_portletgroups";

                    // The stored display index is the zero-based list position, not a value
                    // supplied by the caller.
                    var update = new Update(upOptions.TableName).Value("DisplayIndex", i).Where(Exp.Eq(upOptions.PkColumn, dashboardSettings[i].GroupId));
                    var response = _repository.Execute(request, update);

                    // A failed update rolls back and an error response is returned.
                    if (response.Status == ResponseStatus.Failed)
                    {
                        if (t.StartedLocal)
                            request.RollbackTransaction();
                        return ActionResponse.CreateErrorResponse("1", "There is an error while saving menu settings.");
                    }
                    if (t.StartedLocal)
                        request.CommitTransaction();
                }

                // A group with no listed dashboards only has its display index updated; dashboards
                // already in it are not touched.
                if (dashboardSettings[i].DashboardIds.Count > 0)
                {
                    using (var tr = request.BeginTransaction())
                    {
                        var index = 0;
                        foreach (var dashboardId in dashboardSettings[i].DashboardIds)
                        {
                            Dictionary<string, object> lsValues = new Dictionary<string, object>();

                            var upOptions = new EntityOptions();
                            upOptions.IsIdentity = false;
                            upOptions.IsNewEntity = false;
                            upOptions.PkColumn = "PortletId";
                            upOptions.TableName = "ellano_portlets";

                            // The group id is written along with the index, so listing a dashboard
                            // under a group moves it there whatever group it was in before.
                            lsValues.Add("PortletGroupId", dashboardSettings[i].GroupId);
                            lsValues.Add("PortletIndex", index);

                            var update = new Update(upOptions.TableName).Values(lsValues).Where(Exp.Eq(upOptions.PkColumn, dashboardId));

                            var response = _repository.Execute(request, update);
                            if (response.Status == ResponseStatus.Failed)
                            {
                                if (tr.StartedLocal)
                                    request.RollbackTransaction();
                                return ActionResponse.CreateErrorResponse("1", "There is an error while saving menu settings.");
                            }

                            // The dashboard rows of this group are committed together after the
                            // loop.
                            index = index + 1;
                        }
                        if (tr.StartedLocal)
                            request.CommitTransaction();
                    }
                }

            }
            return ActionResponse.CreateSuccessResponse("Menu settings saved successfully");
        }
    }
}
