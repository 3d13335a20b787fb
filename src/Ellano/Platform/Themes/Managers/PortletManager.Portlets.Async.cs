/*
 * Manages portlets and what hangs on them: groups and group roles, per-portlet view and exclude
 * roles, stage rows, each user's placements, visit tracking, and XML import and export. Most
 * writes open a transaction on the request, load the row by id or build a new entity, copy request
 * fields, save, and commit only when StartedLocal is set. GetPortletsAsync decides visibility for
 * users who are not admin, and the stage overload, the default index of a new portlet and the app
 * export build on it. Import runs from the file to ImportPortletAsync, which turns names into ids,
 * then to CreatePortletLayoutAsync, collecting failure messages instead of stopping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Themes.Entities;
using Portlet = Ellano.Platform.Themes.Infos.Portlet;
using PortletGroup = Ellano.Platform.Themes.Infos.PortletGroup;
using PortletGroupRole = Ellano.Platform.Themes.Infos.PortletGroupRole;
using PortletRole = Ellano.Platform.Themes.Infos.PortletRole;
using PortletStage = Ellano.Platform.Themes.Infos.PortletStage;
using PortletTracking = Ellano.Platform.Themes.Infos.PortletTracking;
using PortletWidget = Ellano.Platform.Themes.Infos.PortletWidget;
using UserPortlet = Ellano.Platform.Themes.Infos.UserPortlet;
using LobPortlet = Ellano.Platform.Navigation.Infos.LobPortlet;
using File = Ellano.Core.Helpers.Files.Infos.File;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Portlets (sections of an app or dashboard pages), their groups, roles, stages, user
    /// placements and tracking. Dashboards are portlets without an installed app.
    /// </summary>
    public partial class PortletManager
    {
        /// <summary>
        /// All three fields are resolved once in the constructor from DependencyConfig. The app
        /// manager turns app unique ids into installed app ids, the identity manager turns role
        /// names into role ids, and the file helper opens import files.
        /// </summary>
        private readonly IAppManager _appManager = null;
        private readonly IIdentityManager _identityManager = null;
        private readonly IFileHelper _fileHelper = null;

        public PortletManager()
        {
            _appManager = DependencyConfig.Resolve<IAppManager>();
            _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            _fileHelper = DependencyConfig.Resolve<IFileHelper>();
        }

        #region Groups

        [ActionMethod(ApiName = "change Portlet Group", UniqueName = "ellano_navigation_change_portlets_groups", MethodName = "changegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "change portlet group")]
        public async Task<ActionResponse> ChangeGroupAsync(ActionRequest request, Requests.Portlet obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                try
                {
                    // Writes the group id straight into ellano_portlets with one UPDATE instead of
                    // loading the entity. Only a Failure status from ExecuteAsync is treated as an
                    // error here; the code does not check whether any row matched.
                    Update q = new Update("ellano_portlets")
                                    .Value("PortletGroupId", obj.PortletGroupId)
                                    .Where(Exp.Eq("PortletId", obj.PortletId));
                    ActionResponse response = await _repository.ExecuteAsync(request, q);
                    // A Failure status and a thrown exception end the same way: a rollback when
                    // this call began the transaction, and an error response with an empty code
                    // and the same message.
                    if (response.Status == ResponseStatus.Failure)
                    {
                        if (transaction.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("", "portlet group can't be changed.");
                    }
                    if (transaction.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                catch (Exception)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("", "portlet group can't be changed.");
                }
            }
            return ActionResponse.CreateSuccessResponse("portlet group changed successfully.");
        }

        [ActionMethod(ApiName = "delete portlet group", UniqueName = "ellano_navigation_delete_portlet_group", MethodName = "removegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet group", ParamName1 = "GroupId")]
        public async Task<ActionResponse<PortletGroup>> RemoveGroupAsync(ActionRequest request, long GroupId)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // Id 0 is skipped and success is still returned. The result of the delete itself
                // is not checked.
                if (GroupId != 0)
                    await _repository.DeleteAsync<PortletGroupEntity>(request, GroupId);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<PortletGroup>.CreateSuccessResponse("Group deleted successfully");
        }

        /// <summary>
        /// Deletes a group row on its own; its portlets keep their group id.
        /// </summary>
        public async Task<ActionResponse> DeletePortletGroupAsync(ActionRequest request, long portletgroupid)
        {
            return await RemoveGroupAsync(request, portletgroupid);
        }

        [ActionMethod(ApiName = "un group all portlets", UniqueName = "ellano_navigation_un_group_all_portlets", MethodName = "deletegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "un group all portlets", ParamName1 = "GroupId", ParamName2 = "GroupItems")]
        public async Task<ActionResponse> DeleteGroupAsync(ActionRequest request, long GroupId, string GroupItems)
        {
            try
            {
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                // GroupItems is a comma-separated list of ids: "4,9" gives [4, 9]. long.Parse
                // accepts spaces around a number, so "4, 9" works too. An empty entry such as
                // "4,,9" throws FormatException, which the catch turns into the error response
                // before any portlet has changed. A null or empty string means no portlets.
                long[] PortletIdList = string.IsNullOrEmpty(GroupItems) ? new long[0] : GroupItems.Split(',').Select(long.Parse).ToArray();
                foreach (long portletId in PortletIdList)
                {
                    // Each portlet is ungrouped in a transaction of its own. If a later step
                    // throws, the portlets already handled stay ungrouped whenever those
                    // transactions were started here.
                    using (RequestTransaction transaction = await request.BeginTransactionAsync())
                    {
                        PortletEntity entity = await _repository.GetAsync<PortletEntity>(selectRequest, portletId);
                        // Ids with no portlet row are skipped without an error.
                        if (entity == null)
                            continue;
                        // Group id 0, together with app id 0, is what GetUngroupedPortletsAsync
                        // selects.
                        entity.PortletGroupId = 0;
                        await _repository.SaveAsync(request, entity);
                        if (transaction.StartedLocal)
                            await request.CommitTransactionAsync();
                    }
                }
                // The group row is removed only after every listed portlet has been moved out of
                // it.
                using (RequestTransaction transaction = await request.BeginTransactionAsync())
                {
                    if (GroupId != 0)
                        await _repository.DeleteAsync<PortletGroupEntity>(request, GroupId);
                    if (transaction.StartedLocal)
                        await request.CommitTransactionAsync();
                }
            }
            catch (Exception)
            {
                return ActionResponse.CreateErrorResponse("", "portlet group can't be deleted.");
            }
            return ActionResponse.CreateSuccessResponse("portlet group deleted successfully");
        }

        /// <summary>
        /// Exact name match. SaveGroupAsync uses it to refuse duplicate names, and
        /// ImportDashboardAsync uses it to find the group it has just saved.
        /// </summary>
        public async Task<SelectResponse<PortletGroup>> GetGroupAsync(SelectRequest request, string GroupName)
        {
            request.Filter(Exp.Eq(PortletGroup.Property.PortletGroupName.ToString(), GroupName));
            return await GetSingleAsync<PortletGroup>(request);
        }

        [SelectMethod(ApiName = "get portlet group id", UniqueName = "ellano_navigation_portlets_groupby_id", MethodName = "getgroupbyid", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get  portlet groupid", ParamName1 = "PortletGroupId")]
        public async Task<SelectResponse<PortletGroup>> GetGroupAsync(SelectRequest request, long PortletGroupId)
        {
            request.Filter(Exp.Eq(PortletGroup.Property.PortletGroupId.ToString(), PortletGroupId));
            return await GetSingleAsync<PortletGroup>(request);
        }

        [SelectMethod(ApiName = "get Portlet Groups", UniqueName = "ellano_navigation_portlets_groups_get", MethodName = "getgroups", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlet groups")]
        public async Task<SelectResponse<List<PortletGroup>>> GetGroupsAsync(SelectRequest request)
        {
            return await GetListAsync<PortletGroup>(request);
        }

        /// <summary>
        /// Saves a group (a new one must have a free name), its view and exclude roles, and moves
        /// the listed portlets into it.
        /// </summary>
        [ActionMethod(ApiName = "Save Portlet Group", UniqueName = "ellano_navigation_portlets_groups_save", MethodName = "savegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet group")]
        public async Task<ActionResponse<PortletGroup>> SaveGroupAsync(ActionRequest request, Requests.PortletGroup obj)
        {
            PortletGroupEntity entity = null;
            SelectResponse<PortletGroup> response = new SelectResponse<PortletGroup>();
            try
            {
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                // Id 0 means create. The name is checked through GetGroupAsync, so a second group
                // named "Sales" is refused with code 1 before anything is saved.
                if (obj.PortletGroupId == 0)
                {
                    SelectResponse<PortletGroup> selectResponse = await GetGroupAsync(selectRequest, obj.PortletGroupName);
                    if (selectResponse.Result != null)
                        return ActionResponse<PortletGroup>.CreateErrorResponse("1", "Group Already Exists");
                    entity = new PortletGroupEntity();
                    entity.__IsNewEntity = true;
                    entity.PortletGroupName = obj.PortletGroupName;
                    entity.DisplayIndex = obj.DisplayIndex;
                    entity.ViewAll = obj.ViewAll;
                    entity.IconName = obj.IconName;
                    entity.InstalledAppId = obj.InstalledAppId;
                    ActionResponse<PortletGroupEntity> ra = await _repository.SaveAsync(request, entity);
                    if (ra.Status != ResponseStatus.Success)
                        return ActionResponse<PortletGroup>.CreateErrorResponse("400", "Group Creation Failed " + ra.Message);

                    // Roles are saved only for a new group, and only when the save produced a
                    // non-zero id. Each role goes through the SaveGroupRoleAsync upsert, so a role
                    // in both lists ends with IsExclude true because the exclude list runs second.
                    if (entity.__Id != 0)
                    {
                        foreach (long roleId in obj.ViewRoles ?? new List<long>())
                            await SaveGroupRoleAsync(request, new Requests.PortletGroupRole { PortletGroupId = entity.__Id, RoleId = roleId, IsExclude = false });
                        foreach (long roleId in obj.ExcludeRoles ?? new List<long>())
                            await SaveGroupRoleAsync(request, new Requests.PortletGroupRole { PortletGroupId = entity.__Id, RoleId = roleId, IsExclude = true });
                    }
                }
                else
                {
                    // An edit copies only name, display index and ViewAll. Icon, app id and both
                    // role lists in the request are not applied to an existing group.
                    entity = await _repository.GetAsync<PortletGroupEntity>(selectRequest, obj.PortletGroupId);
                    entity.PortletGroupName = obj.PortletGroupName;
                    entity.DisplayIndex = obj.DisplayIndex;
                    entity.ViewAll = obj.ViewAll;
                    await _repository.SaveAsync(request, entity);
                }
                // Moving portlets into the group applies to both the create and the edit branch,
                // and ids with no portlet are skipped. No transaction is opened in this method, so
                // each save stands on its own.
                if (obj.PortletsList != null)
                {
                    foreach (long portletId in obj.PortletsList)
                    {
                        PortletEntity portlet = await _repository.GetAsync<PortletEntity>(SelectRequest.FromRequest(request), portletId);
                        if (portlet == null)
                            continue;
                        portlet.PortletGroupId = entity.__Id;
                        await _repository.SaveAsync(request, portlet);
                    }
                }
                // The group is read back so the response carries the stored view. Any exception
                // anywhere above becomes a 400 with the exception's message.
                response = await GetGroupAsync(SelectRequest.FromRequest(request), entity.__Id);
            }
            catch (Exception e)
            {
                return ActionResponse<PortletGroup>.CreateErrorResponse("400", "Group Creation Failed " + e.Message);
            }
            return ActionResponse<PortletGroup>.CreateSuccessResponse("Group Saved Successfully", response.Result);
        }

        [ActionMethod(ApiName = "rename portlet group", UniqueName = "ellano_navigation_rename_portletgroup", MethodName = "renamegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "rename portlet group")]
        public async Task<ActionResponse<PortletGroup>> RenameGroupAsync(ActionRequest request, Requests.PortletGroup obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // Only name and display index are written. Other group columns keep their stored
                // values.
                PortletGroupEntity entity = obj.PortletGroupId == 0 ? new PortletGroupEntity() : await _repository.GetAsync<PortletGroupEntity>(SelectRequest.FromRequest(request), obj.PortletGroupId);
                entity.PortletGroupName = obj.PortletGroupName;
                entity.DisplayIndex = obj.DisplayIndex;
                await _repository.SaveAsync(request, entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<PortletGroup>.CreateSuccessResponse("Group Updated Successfully");
        }

        [SelectMethod(ApiName = "get group roles", UniqueName = "ellano_navigation_get group roles", MethodName = "getportletgroupprole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get group roles", ParamName1 = "PortletGroupId")]
        public async Task<SelectResponse<List<PortletGroupRole>>> GetGroupRolesAsync(SelectRequest request, long PortletGroupId)
        {
            Exp filter = Exp.Eq("PortletGroupId", PortletGroupId);
            // Any filter already on the request is ANDed with the group id. SaveGroupRoleAsync and
            // DeleteGroupRoleAsync use this to add a RoleId filter.
            request.Filter(request.Filter() != null ? request.Filter() & filter : filter);
            return await GetListAsync<PortletGroupRole>(request);
        }

        /// <summary>
        /// Upsert keyed by group and role.
        /// </summary>
        [ActionMethod(ApiName = "save group role", UniqueName = "ellano_navigation_save_group_role", MethodName = "saveportletgrouprole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save group role")]
        public async Task<ActionResponse<PortletGroupRole>> SaveGroupRoleAsync(ActionRequest request, Requests.PortletGroupRole obj)
        {
            PortletGroupRoleEntity _entity;
            SelectRequest sel = SelectRequest.FromRequest(request);
            // The role filter is set first, then GetGroupRolesAsync ANDs the group id, giving a
            // lookup by group and role. If several rows match, the first one is updated.
            sel.Filter(Exp.Eq(PortletGroupRole.Property.RoleId.ToString(), obj.RoleId));
            var groupRoles = await GetGroupRolesAsync(sel, obj.PortletGroupId);
            if (groupRoles.Result != null && groupRoles.Result.Count > 0)
                _entity = await _repository.GetAsync<PortletGroupRoleEntity>(SelectRequest.FromRequest(request), groupRoles.Result[0].PortletGroupRoleId);
            else
                _entity = new PortletGroupRoleEntity { __IsNewEntity = true };

            _entity.PortletGroupId = obj.PortletGroupId;
            _entity.RoleId = obj.RoleId;
            _entity.IsExclude = obj.IsExclude;
            // No transaction is opened and the save result is not checked. The returned role is
            // built from the entity, with PortletGroupRoleId taken from __Id after the save.
            await _repository.SaveAsync(request, _entity);
            PortletGroupRole pgRole = new PortletGroupRole
            {
                PortletGroupRoleId = _entity.__Id,
                RoleId = _entity.RoleId,
                PortletGroupId = _entity.PortletGroupId,
                IsExclude = _entity.IsExclude
            };
            return ActionResponse<PortletGroupRole>.CreateSuccessResponse("Portlet Permission saved successfully", pgRole);
        }

        [ActionMethod(ApiName = "delete portlet group role", UniqueName = "ellano_navigation_delete_portletgroup_role", MethodName = "deleteportletgrouprole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet group role", ParamName1 = "PortletGroupId", ParamName2 = "RoleId")]
        public async Task<ActionResponse> DeleteGroupRoleAsync(ActionRequest request, long PortletGroupId, long RoleId)
        {
            SelectRequest select = SelectRequest.FromRequest(request);
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                try
                {
                    select.Filter(Exp.Eq(PortletGroupRole.Property.RoleId.ToString(), RoleId));
                    SelectResponse<List<PortletGroupRole>> response = await GetGroupRolesAsync(select, PortletGroupId);
                    // Finding nothing to delete counts as success. Only the first matching row is
                    // removed, so a group-role pair stored twice leaves the other row in place.
                    if (response.Result == null || response.Result.Count == 0)
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    await _repository.DeleteAsync<PortletGroupRoleEntity>(request, response.Result[0].PortletGroupRoleId);
                    if (transaction.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                catch (Exception ex)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("400", "There is error is deleting group role", new List<string> { ex.Message });
                }
            }
            return ActionResponse.CreateSuccessResponse("Portlet permission removed successfully");
        }

        [ActionMethod(ApiName = "set group as viewable", UniqueName = "ellano_navigation_setgroupasviewable", MethodName = "setgroupasviewable", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "set group as viewable", ParamName1 = "PortletGroupId", ParamName2 = "ViewAll")]
        public async Task<ActionResponse> SetGroupAsViewableAsync(ActionRequest request, long PortletGroupId, bool ViewAll)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                PortletGroupEntity entity = await _repository.GetAsync<PortletGroupEntity>(SelectRequest.FromRequest(request), PortletGroupId);
                // A missing group returns code 1 "failed". On success the response carries a group
                // object holding only its id.
                if (entity == null)
                    return ActionResponse.CreateErrorResponse("1", "failed");
                entity.ViewAll = ViewAll;
                await _repository.SaveAsync(request, entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("success.", new PortletGroup { PortletGroupId = entity.__Id });
            }
        }

        #endregion

        #region Portlets

        [ActionMethod(ApiName = "Delete Portlet", UniqueName = "ellano_navigation_delete_portlet", MethodName = "delete", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Delete Portlet", ParamName1 = "portletid")]
        public async Task<ActionResponse> DeletePortletAsync(ActionRequest request, long PortletId)
        {
            SelectRequest obj = SelectRequest.FromRequest(request);
            obj.Filter(Exp.Eq(PortletWidget.Property.PortletId.ToString(), PortletId));
            SelectResponse<List<PortletWidget>> widgets = await GetListAsync<PortletWidget>(obj);
            // The delete is refused while the portlet still has any widget placement. This check
            // runs before, and outside, the delete's transaction.
            if (widgets.Result != null && widgets.Result.Count > 0)
                return ActionResponse.CreateErrorResponse("", "Please remove all widgets from this portlet first");
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                await _repository.DeleteAsync<PortletEntity>(request, PortletId);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse.CreateSuccessResponse("Portlet Deleted successfully");
        }

        /// <summary>
        /// Adds or edits a portlet. A new portlet with index 0 takes the highest index of its
        /// app's portlets; its view and exclude roles are saved with it.
        /// </summary>
        [ActionMethod(ApiName = "Save Portlet", UniqueName = "ellano_navigation_portlets_save", MethodName = "saveportlet", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet")]
        public async Task<ActionResponse<Portlet>> SavePortletAsync(ActionRequest request, Requests.Portlet obj)
        {
            PortletEntity entity;
            SelectResponse<Portlet> response;
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                if (obj.PortletId == 0)
                {
                    // The same new GUID fills both versionguid and remoteid. GetPortletByRemoteId
                    // looks portlets up by that remote id.
                    entity = new PortletEntity { __IsNewEntity = true };
                    entity.versionguid = Guid.NewGuid().ToString();
                    entity.remoteid = entity.versionguid;
                    // A new portlet with index 0 takes the highest index among the app's portlets
                    // as GetPortletsAsync returns them, so for a user who is not admin only
                    // portlets he may see count. With indexes 1, 3 and 5 the new portlet gets 5,
                    // the same as the last one, not 6. With no portlets the index stays 0.
                    if (obj.PortletIndex == 0)
                    {
                        SelectResponse<List<Portlet>> appPortlets = await GetPortletsAsync(SelectRequest.FromRequest(request), obj.InstalledAppId);
                        if (appPortlets.Result != null && appPortlets.Result.Count != 0)
                            obj.PortletIndex = appPortlets.Result.Max(x => x.PortletIndex);
                    }
                }
                else
                    entity = await _repository.GetAsync<PortletEntity>(SelectRequest.FromRequest(request), obj.PortletId);
                // Both the create and the edit branch copy every one of these fields. On an edit,
                // any field the request leaves at its default overwrites the stored value.
                entity.PortletName = obj.PortletName;
                entity.InstalledAppId = obj.InstalledAppId;
                entity.PortletIndex = obj.PortletIndex;
                entity.IsMandatory = obj.IsMandatory;
                entity.PortletGroupId = obj.PortletGroupId;
                entity.IsTrackable = obj.IsTrackable;
                entity.ViewAllStages = obj.ViewAllStages;
                entity.PinCommonFilters = obj.PinCommonFilters;
                entity.IsStructureEnabled = obj.IsStructureEnabled;
                var saved = await _repository.SaveAsync(request, entity);
                // A failed save rolls back when this call started the transaction and returns 417
                // before any role is written.
                if (saved.Status != ResponseStatus.Success)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Portlet>.CreateErrorResponse("417", saved.Message);
                }
                // View roles run first, then exclude roles, each through the SavePortletRoleAsync
                // upsert keyed by portlet and role. A role listed in both ends with IsExclude
                // true. Roles already on the portlet but missing from both lists are kept.
                foreach (long roleId in obj.ViewRoles ?? new List<long>())
                    await SavePortletRoleAsync(request, new Requests.PortletRole { PortletId = entity.__Id, RoleId = roleId, IsExclude = false });
                foreach (long roleId in obj.ExcludeRoles ?? new List<long>())
                    await SavePortletRoleAsync(request, new Requests.PortletRole { PortletId = entity.__Id, RoleId = roleId, IsExclude = true });
                // The portlet is read back before the commit, inside the same transaction, so the
                // response reflects this save.
                response = await GetPortletAsync(SelectRequest.FromRequest(request), entity.__Id);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<Portlet>.CreateSuccessResponse("Portlet saved successfully", response.Result);
        }

        [SelectMethod(ApiName = "get portlet by portlet", UniqueName = "ellano_navigation_get_portlet_by_portletId", MethodName = "get", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get portlet by portlet", ParamName1 = "PortletId")]
        public async Task<SelectResponse<Portlet>> GetPortletAsync(SelectRequest request, long PortletId)
        {
            request.Filter(Exp.Eq(Portlet.Property.PortletId.ToString(), PortletId));
            return await GetSingleAsync<Portlet>(request);
        }

        public async Task<SelectResponse<Portlet>> GetPortletAsync(SelectRequest request, string PortletName)
        {
            request.Filter(Exp.Eq(Portlet.Property.PortletName.ToString(), PortletName));
            return await GetSingleAsync<Portlet>(request);
        }

        public async Task<SelectResponse<Portlet>> GetPortletAsync(SelectRequest request, string PortletName, long InstalledAppId)
        {
            // Matches name and app together. The layout import uses it to decide between updating
            // an existing portlet and creating a new one.
            request.Filter(Exp.Eq("PortletName", PortletName) & Exp.Eq("InstalledAppId", InstalledAppId));
            return await GetSingleAsync<Portlet>(request);
        }

        public async Task<SelectResponse<Portlet>> GetPortletByGroupAsync(SelectRequest request, string PortletName, long portletgroupid)
        {
            request.Filter(Exp.Eq(Portlet.Property.PortletName.ToString(), PortletName) & Exp.Eq(Portlet.Property.PortletGroupId.ToString(), portletgroupid));
            return await GetSingleAsync<Portlet>(request);
        }

        public async Task<SelectResponse<Portlet>> GetPortletByGroupAsync(SelectRequest request, string PortletName, string portletgroupname)
        {
            request.Filter(Exp.Eq(Portlet.Property.PortletName.ToString(), PortletName) & Exp.Eq(Portlet.Property.PortletGroupName.ToString(), portletgroupname));
            return await GetSingleAsync<Portlet>(request);
        }

        public async Task<SelectResponse<Portlet>> GetPortletByNameAndAppAsync(SelectRequest request, string PortletName, string AppUniqueId)
        {
            request.Filter(Exp.Eq(Portlet.Property.PortletName.ToString(), PortletName) & Exp.Eq(Portlet.Property.AppUniqueId.ToString(), AppUniqueId));
            return await GetSingleAsync<Portlet>(request);
        }

        /// <summary>
        /// Matches the remoteid that SavePortletAsync sets equal to versionguid when a portlet is
        /// created.
        /// </summary>
        public async Task<SelectResponse<Portlet>> GetPortletByRemoteId(SelectRequest request, string RemoteId)
        {
            request.Filter(Exp.Eq(Portlet.Property.RemoteId.ToString(), RemoteId));
            return await GetSingleAsync<Portlet>(request);
        }

        [SelectMethod(ApiName = "get Portlets", UniqueName = "ellano_navigation_portlets_get", MethodName = "getportlets", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlets")]
        public async Task<SelectResponse<List<Portlet>>> GetPortletsAsync(SelectRequest request)
        {
            return await GetListAsync<Portlet>(request);
        }

        /// <summary>
        /// An app's portlets in index order. A user who is not admin sees those with one of his
        /// roles (not excluded) and the mandatory ones, less those one of his roles excludes.
        /// </summary>
        public async Task<SelectResponse<List<Portlet>>> GetPortletsAsync(SelectRequest request, long InstalledAppId)
        {
            // The app filter comes first, and any filter the caller set is ANDed to it.
            Exp filter = Exp.Eq(Portlet.Property.InstalledAppId.ToString(), InstalledAppId);
            if (request.Filter() != null)
                filter &= request.Filter();

            // For a user who is not admin the final expression is ((app AND caller filter AND
            // PortletId in include) OR (app AND IsMandatory)) AND NOT PortletId in exclude.
            // Include holds portlets with a role row for one of the user's roles whose isexclude
            // is 'false' or null. Exclude holds those whose row says 'true'. A mandatory portlet
            // therefore shows without any role row, yet an exclude row for any of the user's roles
            // hides even a mandatory one.
            if (!request.Identity.IsAdmin)
            {
                string s = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'false' or ellano_portletroles.isexclude is null) and ellanopermissions_userroles.userid = " + request.Identity.UserId;
                Select includeselect = new Select().FromQuery(s).AllColumns();
                filter &= Exp.In("PortletId", includeselect);
                // The |= wraps everything built so far, so the mandatory test is an alternative to
                // the whole role-and-caller condition, and the caller's filter does not narrow the
                // mandatory branch.
                filter |= Exp.And(Exp.Eq("InstalledAppId", InstalledAppId), Exp.Eq("IsMandatory", true));

                string s1 = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'true') and ellanopermissions_userroles.userid =" + request.Identity.UserId;
                Select excludeselect = new Select().FromQuery(s1).AllColumns();
                filter &= !Exp.In("PortletId", excludeselect);
            }

            request.Filter(filter);
            // This sort replaces any sort the caller set, so results come in ascending
            // PortletIndex.
            request.SortBy(new SortList { new Sort(Portlet.Property.PortletIndex.ToString(), SortOrder.Ascending) });
            return await GetListAsync<Portlet>(request);
        }

        /// <summary>
        /// An app's portlets for one stage: for a user who is not admin, the portlets he may see
        /// (see above) that show in every stage or have this stage active.
        /// </summary>
        [SelectMethod(ApiName = "get portlets", UniqueName = "ellano_navigation_get-portlets", MethodName = "portlets", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlet ", ParamName1 = "installedappid", ParamName2 = "stageid")]
        public async Task<SelectResponse<List<Portlet>>> GetPortletsAsync(SelectRequest request, long InstalledAppId, long StageId)
        {
            // Admins get every portlet of the app with no stage, role or mandatory check and no
            // index sort. The filter set here also replaces any filter the caller gave.
            if (request.Identity.IsAdmin)
            {
                request.Filter(Exp.Eq("InstalledAppId", InstalledAppId));
                return await GetListAsync<Portlet>(request);
            }
            SelectResponse<List<Portlet>> response = await GetPortletsAsync(request, InstalledAppId);
            List<Portlet> hidden = new List<Portlet>();
            // Portlets shown in all stages pass straight through. Each of the others needs a stage
            // row for this StageId with status 1. With StageId 7, a row {7, status 3} hides the
            // portlet, as does having no rows at all, while {7, status 1} keeps it. One stage
            // query is made per remaining portlet.
            foreach (Portlet portlet in response.Result)
            {
                if (portlet.ViewAllStages)
                    continue;
                var stages = await GetPortletStagesAsync(SelectRequest.FromRequest(request), portlet.PortletId);
                if (stages.Result == null || stages.Result.Count == 0 || !stages.Result.Any(x => x.Portlet_StageId == StageId && x.StatusId == 1))
                    hidden.Add(portlet);
            }
            // Except removes the hidden portlets. The response is built fresh with only Result
            // set, so other values from the list response are not carried over.
            return new SelectResponse<List<Portlet>>() { Result = response.Result.Except(hidden).ToList() };
        }

        [SelectMethod(ApiName = "get portlets by groupid", UniqueName = "ellano_navigation_getportletsby_groupid", MethodName = "getportletsbygroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get portlets by groupid", ParamName1 = "GroupId")]
        public async Task<SelectResponse<List<Portlet>>> GetPortletsByGroupAsync(SelectRequest request, long GroupId)
        {
            request.Filter(Exp.Eq("PortletGroupId", GroupId));
            return await GetListAsync<Portlet>(request);
        }

        [SelectMethod(ApiName = "get Ungrouped Portlet", UniqueName = "ellano_navigation_portlets_ungroups_get", MethodName = "ungrouped", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all ungroups portlet ")]
        public async Task<SelectResponse<List<Portlet>>> GetUngroupedPortletsAsync(SelectRequest request)
        {
            // App id 0 and group id 0 select the dashboards that sit in no group.
            request.Filter(Exp.And(Exp.Eq("InstalledAppId", 0), Exp.Eq("PortletGroupId", 0)));
            return await GetListAsync<Portlet>(request);
        }

        /// <summary>
        /// Opens no transaction and does not check the saves. Ids with no portlet are skipped.
        /// SaveLayoutAsync calls this through IPortletManager inside its own transaction.
        /// </summary>
        public async Task<ActionResponse> ReOrderPortletsAsync(ActionRequest request, List<Requests.Portlet> portletList)
        {
            foreach (Requests.Portlet obj in portletList)
            {
                PortletEntity _entity = await _repository.GetAsync<PortletEntity>(SelectRequest.FromRequest(request), obj.PortletId);
                if (_entity != null)
                {
                    _entity.PortletIndex = obj.PortletIndex;
                    await _repository.SaveAsync(request, _entity);
                }
            }
            return ActionResponse.CreateSuccessResponse("Portlets re-arranged successfully");
        }

        [ActionMethod(ApiName = "set portlet As viewable", UniqueName = "ellano_navigation_setportletAsviewable", MethodName = "setportletAsviewable", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "set portlet As viewable", ParamName1 = "PortletId", ParamName2 = "ViewAll")]
        public async Task<ActionResponse> SetPortletAsViewableAsync(ActionRequest request, long PortletId, bool ViewAll)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                PortletEntity entity = await _repository.GetAsync<PortletEntity>(SelectRequest.FromRequest(request), PortletId);
                if (entity == null)
                    return ActionResponse.CreateErrorResponse("1", "failed");
                // The ViewAll parameter sets IsMandatory. GetPortletsAsync lets mandatory portlets
                // through for every user who is not admin, unless one of the user's roles excludes
                // them.
                entity.IsMandatory = ViewAll;
                await _repository.SaveAsync(request, entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("success.", new Portlet { PortletId = entity.__Id });
            }
        }

        [ActionMethod(ApiName = "set view to all stages", UniqueName = "ellano_navigation_setviewtoallstages", MethodName = "setviewtoallstages", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "set view to all stages", ParamName1 = "PortletId", ParamName2 = "ViewAll")]
        public async Task<ActionResponse> SetViewToAllStagesAsync(ActionRequest request, long PortletId, bool Viewall)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                PortletEntity entity = await _repository.GetAsync<PortletEntity>(SelectRequest.FromRequest(request), PortletId);
                if (entity == null)
                    return ActionResponse.CreateErrorResponse("1", "Failed");
                // When ViewAllStages is true, the stage overload of GetPortletsAsync skips this
                // portlet's stage rows.
                entity.ViewAllStages = Viewall;
                await _repository.SaveAsync(request, entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Success", new Portlet { PortletId = entity.__Id, ViewAllStages = entity.ViewAllStages });
            }
        }

        [ActionMethod(ApiName = "update is trackable", UniqueName = "ellano_navigation_updateistrackable", MethodName = "updateistrackable", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "update is trackable")]
        public async Task<ActionResponse> UpdateIsTrackableAsync(ActionRequest request, Requests.Portlet obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // Only IsTrackable is written. Id 0 starts from a fresh entity.
                PortletEntity _entity = obj.PortletId != 0 ? await _repository.GetAsync<PortletEntity>(SelectRequest.FromRequest(request), obj.PortletId) : new PortletEntity();
                _entity.IsTrackable = obj.IsTrackable;
                await _repository.SaveAsync(request, _entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse.CreateSuccessResponse("Portlet track setting saved successfully");
        }

        public async Task<SelectResponse<List<LobPortlet>>> GetLobPortletsAsync(SelectRequest srequest, long PortletId)
        {
            srequest.Filter(Exp.Eq(LobPortlet.Property.PortletId.ToString(), PortletId));
            return await GetListAsync<LobPortlet>(srequest);
        }

        #endregion

        #region Roles and stages

        public async Task<SelectResponse<PortletRole>> GetPortletRoleAsync(SelectRequest request, long RoleId, long PortletId)
        {
            // The caller's filter is ANDed with role and portlet. This single-row read serves as
            // the existence check for the role upsert and for the layout import.
            Exp exp = Exp.Eq(PortletRole.Property.RoleId.ToString(), RoleId) & Exp.Eq(PortletRole.Property.PortletId.ToString(), PortletId);
            request.Filter(request.Filter() != null ? request.Filter() & exp : exp);
            return await GetSingleAsync<PortletRole>(request);
        }

        [SelectMethod(ApiName = "get portlet roles", UniqueName = "ellano_navigation_get-portlet_roles", MethodName = "portletroles", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get portlet roles list", ParamName1 = "portletid")]
        public async Task<SelectResponse<List<PortletRole>>> GetPortletRolesAsync(SelectRequest request, long PortletId)
        {
            Exp exp = Exp.Eq(PortletRole.Property.PortletId.ToString(), PortletId);
            request.Filter(request.Filter() != null ? request.Filter() & exp : exp);
            return await GetListAsync<PortletRole>(request);
        }

        public async Task<SelectResponse<List<PortletRole>>> GetPortletRolesAsync(SelectRequest request)
        {
            return await GetListAsync<PortletRole>(request);
        }

        /// <summary>
        /// Upsert keyed by portlet and role.
        /// </summary>
        [ActionMethod(ApiName = "save portlet role", UniqueName = "ellano_navigation_saveportletrole", MethodName = "saveportletrole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet role")]
        public async Task<ActionResponse<PortletRole>> SavePortletRoleAsync(ActionRequest request, Requests.PortletRole obj)
        {
            PortletRoleEntity _entity;
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // The match is by role and portlet only, so a second save for the same pair
                // overwrites IsExclude instead of adding a row. Saving role 3 as a view role, then
                // as an exclude role, leaves one row with IsExclude true.
                var existing = await GetPortletRoleAsync(SelectRequest.FromRequest(request), obj.RoleId, obj.PortletId);
                if (existing.Result != null)
                    _entity = await _repository.GetAsync<PortletRoleEntity>(SelectRequest.FromRequest(request), existing.Result.PortletRoleId);
                else
                    _entity = new PortletRoleEntity { __IsNewEntity = true };
                _entity.PortletId = obj.PortletId;
                _entity.RoleId = obj.RoleId;
                _entity.IsExclude = obj.IsExclude;
                await _repository.SaveAsync(request, _entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            // Built after the using block has closed, from the entity the save filled in.
            PortletRole plResp = new PortletRole { PortletRoleId = _entity.__Id, RoleId = _entity.RoleId, PortletId = _entity.PortletId, IsExclude = _entity.IsExclude };
            return ActionResponse<PortletRole>.CreateSuccessResponse("Portlet Permission saved successfully", plResp);
        }

        /// <summary>
        /// Removes the portlet's row for the role when its exclude flag is the one given.
        /// </summary>
        [ActionMethod(ApiName = "delete portlet role", UniqueName = "ellano_navigation_delete_portlet_role", MethodName = "portletroles", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet role", ParamName1 = "portletid", ParamName2 = "roleid", ParamName3 = "isexclude")]
        public async Task<ActionResponse> DeletePortletRoleAsync(ActionRequest request, long PortletId, long RoleId, bool isexclude)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                try
                {
                    SelectRequest select = SelectRequest.FromRequest(request);
                    // Role and flag go on the select, then GetPortletRolesAsync ANDs the portlet
                    // id. A row with the other flag is not removed: deleting role 3 with isexclude
                    // false leaves an exclude row for role 3 in place. Finding nothing counts as
                    // success, and only the first match is deleted.
                    select.Filter(Exp.Eq("RoleId", RoleId) & Exp.Eq("IsExclude", isexclude));
                    SelectResponse<List<PortletRole>> response = await GetPortletRolesAsync(select, PortletId);
                    if (response.Result == null || response.Result.Count == 0)
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    await _repository.DeleteAsync<PortletRoleEntity>(request, response.Result[0].PortletRoleId);
                    if (transaction.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                catch (Exception ex)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("400", "There is an error while deleting portlet role", new List<string> { ex.Message });
                }
            }
            return ActionResponse.CreateSuccessResponse("Portlet permission removed successfully");
        }

        [SelectMethod(ApiName = "get Portlet stages", UniqueName = "ellano_navigation_portlets_getporletstages", MethodName = "getportletstages", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlet stages", ParamName1 = "portletid")]
        public async Task<SelectResponse<List<PortletStage>>> GetPortletStagesAsync(SelectRequest request, long PortletId)
        {
            Exp exp = Exp.Eq("PortletId", PortletId);
            request.Filter(request.Filter() != null ? request.Filter() & exp : exp);
            return await GetListAsync<PortletStage>(request);
        }

        public async Task<SelectResponse<List<PortletStage>>> GetPortletStagesAsync(SelectRequest request)
        {
            return await GetListAsync<PortletStage>(request);
        }

        public async Task<SelectResponse<PortletStage>> GetPortletStageAsync(SelectRequest request, long PortletId, long stageid)
        {
            // Portlet_StageId is the stage's id, while PortletStageId is this row's own key.
            Exp exp = Exp.Eq("PortletId", PortletId) & Exp.Eq("Portlet_StageId", stageid);
            request.Filter(request.Filter() != null ? request.Filter() & exp : exp);
            return await GetSingleAsync<PortletStage>(request);
        }

        /// <summary>
        /// Upsert keyed by portlet and stage; Status false leaves the row with status 3 (off).
        /// </summary>
        [ActionMethod(ApiName = "save portlet stage", UniqueName = "ellano_navigation_saveportletstage", MethodName = "saveportletstage", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet stage")]
        public async Task<ActionResponse<PortletStage>> SavePortletStageAsync(ActionRequest request, Requests.PortletStage obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                var existing = await GetPortletStageAsync(SelectRequest.FromRequest(request), obj.PortletId, obj.Portlet_StageId);
                // An existing row for the portlet and stage wins over any PortletStageId in the
                // request, which keeps one row per pair.
                if (existing.Result != null)
                    obj.PortletStageId = existing.Result.PortletStageId;
                PortletStageEntity _entity = obj.PortletStageId == 0
                    ? new PortletStageEntity { __IsNewEntity = true }
                    : await _repository.GetAsync<PortletStageEntity>(SelectRequest.FromRequest(request), obj.PortletStageId);
                // Status true stores 1 and false stores 3. The stage overload of GetPortletsAsync
                // shows the portlet in a stage only when its row has status 1.
                _entity.statusid = obj.Status ? 1 : 3;
                _entity.PortletId = obj.PortletId;
                _entity.Portlet_StageId = obj.Portlet_StageId;
                await _repository.SaveAsync(request, _entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<PortletStage>.CreateSuccessResponse("Portlet Permission saved successfully");
        }

        [ActionMethod(ApiName = "delete portlet stage", UniqueName = "ellano_navigation_delete_portlet_stage", MethodName = "removeportletstage", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet stage")]
        public async Task<ActionResponse> DeletePortletStageAsync(ActionRequest request, Requests.PortletStage Obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                try
                {
                    var existing = await GetPortletStageAsync(SelectRequest.FromRequest(request), Obj.PortletId, Obj.Portlet_StageId);
                    if (existing.Result == null)
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    PortletStageEntity _entity = await _repository.GetAsync<PortletStageEntity>(SelectRequest.FromRequest(request), existing.Result.PortletStageId);
                    // Removal sets the status to 3 instead of deleting the row. A later
                    // SavePortletStageAsync with Status true finds the same row and sets it back
                    // to 1.
                    _entity.statusid = 3;
                    await _repository.SaveAsync(request, _entity);
                    if (transaction.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                catch (Exception)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("", "getting error while processing.");
                }
            }
            return ActionResponse.CreateSuccessResponse("portlet stage removed successfully");
        }

        #endregion

        #region User portlets

        /// <summary>
        /// The user's portlet placements whose portlet still exists.
        /// </summary>
        public async Task<SelectResponse<List<UserPortlet>>> GetAssignedUserPortletsAsync(SelectRequest request, long UserId)
        {
            SelectRequest obj = SelectRequest.FromRequest(request);
            obj.Filter(Exp.Eq(UserPortlet.Property.UserId.ToString(), UserId));
            SelectResponse<List<UserPortlet>> response = await GetListAsync<UserPortlet>(obj);
            if (response.Result != null && response.Result.Count > 0)
            {
                // This portlet list comes from the overload without an app, so no role filtering
                // applies. The inner join drops placements whose portlet was not returned and
                // orders the result by the portlet list, since Join keeps the outer sequence's
                // order. PortletName comes from the placement row. When the user has no
                // placements, the empty response is returned as it is.
                List<Portlet> portlets = (await GetPortletsAsync(SelectRequest.FromRequest(request))).Result;
                response.Result = portlets.Join(response.Result, p => p.PortletId, u => u.PortletId, (p, u) => new UserPortlet
                {
                    PortletId = p.PortletId,
                    UserPortletId = u.UserPortletId,
                    DisplayIndex = u.DisplayIndex,
                    UserId = u.UserId,
                    GroupableStatusId = u.GroupableStatusId,
                    PortletName = u.PortletName
                }).ToList();
            }
            return response;
        }

        /// <summary>
        /// The reorder and ungroup methods use this to find a placement by portlet and user.
        /// </summary>
        public async Task<SelectResponse<UserPortlet>> GetUserPortletAsync(SelectRequest request, long PortletId, long UserId)
        {
            request.Filter(Exp.And(Exp.Eq("PortletId", PortletId), Exp.Eq("UserId", UserId)));
            return await GetSingleAsync<UserPortlet>(request);
        }

        public async Task<SelectResponse<List<UserPortlet>>> GetUserPortletsAsync(SelectRequest request, long UserId)
        {
            request.Filter(Exp.Eq(UserPortlet.Property.UserId.ToString(), UserId));
            return await GetListAsync<UserPortlet>(request);
        }

        public async Task<ActionResponse<UserPortlet>> SaveUserPortletAsync(ActionRequest request, Requests.UserPortlet obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // Upsert by placement id only. Id 0 creates a placement, so two calls with 0 for
                // the same user and portlet add two rows.
                UserPortletEntity _entity = obj.UserPortletId == 0
                    ? new UserPortletEntity { __IsNewEntity = true }
                    : await _repository.GetAsync<UserPortletEntity>(SelectRequest.FromRequest(request), obj.UserPortletId);
                _entity.UserId = obj.UserId;
                _entity.DisplayIndex = obj.DisplayIndex;
                _entity.PortletId = obj.PortletId;
                _entity.GroupableStatusId = obj.GroupableStatusId;
                await _repository.SaveAsync(request, _entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<UserPortlet>.CreateSuccessResponse("Success");
            }
        }

        public async Task<ActionResponse<UserPortlet>> ReorderUserPortletsAsync(ActionRequest request, List<Requests.UserPortlet> portletList)
        {
            foreach (Requests.UserPortlet obj in portletList)
            {
                SelectRequest SRrequest = SelectRequest.FromRequest(request);
                // Placements are looked up for the acting user, request.Identity.UserId, not for a
                // UserId in the list. Portlets he has no placement for are skipped, no transaction
                // is opened, and save results are not checked.
                var userPortlet = await GetUserPortletAsync(SRrequest, obj.PortletId, request.Identity.UserId);
                UserPortletEntity _entity = userPortlet.Result == null ? null : await _repository.GetAsync<UserPortletEntity>(SelectRequest.FromRequest(request), userPortlet.Result.UserPortletId);
                if (_entity != null)
                {
                    _entity.DisplayIndex = obj.DisplayIndex;
                    await _repository.SaveAsync(request, _entity);
                }
            }
            return ActionResponse<UserPortlet>.CreateSuccessResponse("UserPortlets re-arranged successfully.");
        }

        /// <summary>
        /// Puts the user's placement of the portlet back in its group (groupable status 1).
        /// </summary>
        public async Task<ActionResponse<UserPortlet>> ReGroupUserPortletAsync(ActionRequest request, Requests.UserPortlet obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // One UPDATE sets status 1 on every placement row of that user and portlet, using
                // the entity's own table name.
                Update q = new Update(new UserPortletEntity().__TableName)
                                .Value("GroupableStatusId", 1)
                                .Where(Exp.And(Exp.Eq("PortletId", obj.PortletId), Exp.Eq("UserId", obj.UserId)));
                ActionResponse response = await _repository.ExecuteAsync(request, q);
                if (response.Status == ResponseStatus.Failure)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<UserPortlet>.CreateErrorResponse("", response.Message);
                }
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<UserPortlet>.CreateSuccessResponse("user portlet group changed successfully.");
        }

        /// <summary>
        /// Takes the portlet out of its group for the user (groupable status 2), adding the
        /// placement when the user has none.
        /// </summary>
        public async Task<ActionResponse<UserPortlet>> UnGroupUserPortletAsync(ActionRequest request, Requests.UserPortlet obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                var existing = await GetUserPortletAsync(SelectRequest.FromRequest(request), obj.PortletId, obj.UserId);
                // With no placement yet, one is saved with the groupable status and display index
                // as the request gives them. Only an existing placement is forced to status 2, by
                // the UPDATE below.
                if (existing.Result == null)
                {
                    UserPortletEntity _entity = obj.UserPortletId == 0
                        ? new UserPortletEntity { __IsNewEntity = true }
                        : await _repository.GetAsync<UserPortletEntity>(SelectRequest.FromRequest(request), obj.UserPortletId);
                    _entity.PortletId = obj.PortletId;
                    _entity.UserId = obj.UserId;
                    _entity.GroupableStatusId = obj.GroupableStatusId;
                    _entity.DisplayIndex = obj.DisplayIndex;
                    await _repository.SaveAsync(request, _entity);
                }
                else
                {
                    Update q = new Update(new UserPortletEntity().__TableName)
                                  .Value("GroupableStatusId", 2)
                                  .Where(Exp.And(Exp.Eq("PortletId", obj.PortletId), Exp.Eq("UserId", obj.UserId)));
                    await _repository.ExecuteAsync(request, q);
                }
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<UserPortlet>.CreateSuccessResponse("Portlet added to favorites");
            }
        }

        #endregion

        #region Tracking

        /// <summary>
        /// Records a visit to a portlet in the document store; under secondary data the name is
        /// marked " (Secondary)".
        /// </summary>
        public async Task<ActionResponse> SavePortletTrackAsync(ActionRequest request, Requests.PortletTracking obj)
        {
            SelectRequest selReq = SelectRequest.FromRequest(request);
            // The suffix is appended to obj.PortletName itself, so the caller's object keeps the
            // changed name. For example, "Leads" is stored as "Leads (Secondary)".
            if (request.Identity.SecDataEnabled)
                obj.PortletName += " (Secondary)";
            PortletTrackEntity _entity = new PortletTrackEntity
            {
                PortletName = obj.PortletName,
                TrackTime = obj.TrackTime,
                ContactId = obj.ContactId,
                PortletId = obj.PortletId
            };
            // Saved through _nsRepository instead of _repository, with no transaction. The new _id
            // then drives a read-back by PortletTrackId, and that whole select response becomes
            // the action response's result.
            await _nsRepository.SaveAsync(request, _entity);
            selReq.Filter(Exp.Eq("PortletTrackId", _entity._id));
            var resp = await GetSingleAsync<PortletTracking>(selReq);
            return ActionResponse.CreateSuccessResponse("PortletTrack saved successfully", resp);
        }

        public async Task<ActionResponse<PortletTracking>> UpdateTrackingStatusAsync(ActionRequest request, Requests.PortletTracking obj)
        {
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // Only TrackTime is written. Id 0 starts from a fresh entity.
                PortletTrackEntity _entity = obj.PortletId != 0 ? await _repository.GetAsync<PortletTrackEntity>(SelectRequest.FromRequest(request), obj.PortletId) : new PortletTrackEntity();
                _entity.TrackTime = obj.TrackTime;
                await _repository.SaveAsync(request, _entity);
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<PortletTracking>.CreateSuccessResponse("Portlet track setting saved successfully");
        }

        /// <summary>
        /// The visits between the two dates, narrowed to the contact and portlet name when given.
        /// </summary>
        public SelectResponse<List<PortletTracking>> GetPortletTracksAsync(SelectRequest request, DateTime fromdate, DateTime todate, long contactid, string PortletName)
        {
            // Both date bounds are inclusive (Ge and Le). ContactId 0 and an empty name add no
            // narrowing, and the filter replaces any filter on the request.
            Exp exp = Exp.Ge(PortletTracking.Property.TrackTime.ToString(), fromdate) & Exp.Le(PortletTracking.Property.TrackTime.ToString(), todate);
            if (contactid != 0)
                exp &= Exp.Eq(PortletTracking.Property.ContactId.ToString(), contactid);
            if (!string.IsNullOrEmpty(PortletName))
                exp &= Exp.Eq(PortletTracking.Property.PortletName.ToString(), PortletName);
            request.Filter(exp);
            // Runs synchronously despite its name: the list read is waited on with
            // GetAwaiter().GetResult(), which blocks the thread and rethrows a failure's exception
            // directly, not wrapped in an AggregateException.
            return GetListAsync<PortletTracking>(request).GetAwaiter().GetResult();
        }

        #endregion

        #region Layout, import and export

        /// <summary>
        /// Creates (or updates by name and app) a portlet with its roles, stages, widget
        /// definitions and widget placements, as an import describes it.
        /// </summary>
        public async Task<ActionResponse<List<string>>> CreatePortletLayoutAsync(ActionRequest aRequest, Requests.PortletLayout LayoutReq, bool IsDuplicate)
        {
            // Collects messages that do not stop the import; problems that do stop it return an
            // error response instead.
            List<string> list = new List<string>();
            ILayoutManager _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            SelectRequest sRequest = SelectRequest.FromRequest(aRequest);
            // An explicit installed app id takes precedence. Otherwise AppUniqueId is resolved,
            // and an unknown one stops with code 1 before anything is saved. With neither given,
            // the id stays 0 and the portlet is saved without an app, as a dashboard.
            long InstalledAppId = LayoutReq.InstalledAppId;
            if (InstalledAppId == 0 && !string.IsNullOrEmpty(LayoutReq.AppUniqueId))
            {
                var InstalledAppResponse = await _appManager.GetInstalledAppAsync(sRequest, LayoutReq.AppUniqueId);
                if (InstalledAppResponse.Result == null)
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "installed app not found for " + LayoutReq.AppUniqueId);
                InstalledAppId = InstalledAppResponse.Result.InstalledAppId;
            }

            // An existing portlet with the same name in the same app is updated in place, so
            // importing the same layout twice does not create a second portlet.
            var PortletResponse = await GetPortletAsync(SelectRequest.FromRequest(aRequest), LayoutReq.PortletName, InstalledAppId);
            Requests.Portlet portlet = new Requests.Portlet
            {
                PortletId = PortletResponse.Result == null ? 0 : PortletResponse.Result.PortletId,
                PortletName = LayoutReq.PortletName,
                PortletIndex = LayoutReq.PortletIndex,
                InstalledAppId = InstalledAppId,
                Roles = "",
                IsMandatory = LayoutReq.IsMandatory,
                IsTrackable = LayoutReq.IsTrackable,
                PortletGroupId = LayoutReq.PortletGroupId,
                ViewAllStages = LayoutReq.ViewAllStages,
                PinCommonFilters = LayoutReq.PinCommonFilters,
                IsStructureEnabled = LayoutReq.IsStructureEnabled
            };
            // SavePortletAsync opens its own transaction. If its result is empty, the portlet is
            // looked up again by name and app, and the import stops only when that lookup also
            // finds nothing.
            var portletActionResponse = await SavePortletAsync(aRequest, portlet);
            Portlet savedPortlet = portletActionResponse.Result ?? (await GetPortletAsync(SelectRequest.FromRequest(aRequest), portlet.PortletName, portlet.InstalledAppId)).Result;
            if (savedPortlet == null)
                return ActionResponse<List<string>>.CreateErrorResponse("1", "Portlet saving failed: " + portletActionResponse.Message);

            // Roles already on the portlet are skipped, so a re-import keeps an existing row's
            // IsExclude instead of overwriting it. A Failure from a role save stops the method.
            foreach (Requests.PortletRole pRole in LayoutReq.PortletRoles ?? new List<Requests.PortletRole>())
            {
                var role = await GetPortletRoleAsync(SelectRequest.FromRequest(aRequest), pRole.RoleId, savedPortlet.PortletId);
                if (role.Result != null)
                    continue;
                var resp = await SavePortletRoleAsync(aRequest, new Requests.PortletRole { PortletId = savedPortlet.PortletId, RoleId = pRole.RoleId, IsExclude = pRole.IsExclude });
                if (resp.Status == ResponseStatus.Failure)
                    return ActionResponse<List<string>>.CreateErrorResponse("1", resp.Message);
            }

            foreach (Requests.PortletStage pStage in LayoutReq.PortletStages ?? new List<Requests.PortletStage>())
            {
                // Every imported stage is saved as active, with status 1.
                var resp = await SavePortletStageAsync(aRequest, new Requests.PortletStage { Portlet_StageId = pStage.Portlet_StageId, PortletId = savedPortlet.PortletId, Status = true });
                if (resp.Status == ResponseStatus.Failure)
                    return ActionResponse<List<string>>.CreateErrorResponse("1", resp.Message);
            }

            if (LayoutReq.Widgets != null)
            {
                // Each widget definition gets the old and new app titles before ImportWidgetsAsync
                // runs. A Failure there is recorded as "portlet - message" in the returned list,
                // and the placements below are still attempted.
                foreach (var widget in LayoutReq.Widgets)
                {
                    widget.NewAppTitle = LayoutReq.NewAppTitle;
                    widget.OldAppTitle = LayoutReq.OldAppTitle;
                }
                var imported = await _layoutManager.ImportWidgetsAsync(aRequest, LayoutReq.Widgets, IsDuplicate);
                if (imported.Status == ResponseStatus.Failure)
                    list.Add(LayoutReq.PortletName + " - " + imported.Message);
            }

            int index = 0;
            foreach (Requests.PortletWidget portletWidget in LayoutReq.PortletWidgets ?? new List<Requests.PortletWidget>())
            {
                // Widgets are found by unique id with spaces turned into underscores, so "Lead
                // Funnel" becomes "Lead_Funnel". A placement whose widget is missing is skipped
                // before index++, which keeps positions contiguous: widgets A, a missing B, and C
                // get indexes 0 and 1. The index carried by the export is overwritten.
                var widgetResponse = await _layoutManager.GetWidgetAsync(SelectRequest.FromRequest(aRequest), portletWidget.WidgetUniqueId.Replace(" ", "_"));
                if (widgetResponse.Result == null)
                    continue;
                portletWidget.WidgetId = widgetResponse.Result.WidgetId;
                portletWidget.index = index;
                portletWidget.PortletId = savedPortlet.PortletId;
                // A Failure from a placement stops the method. Earlier saves are not undone here,
                // because this method opens no transaction of its own.
                var added = await _layoutManager.AddWidgetAsync(aRequest, portletWidget);
                if (added.Status == ResponseStatus.Failure)
                    return ActionResponse<List<string>>.CreateErrorResponse("1", added.Message);
                if (added.Result != null)
                {
                    // Widget roles are upserted by passing the matching WidgetRoleId when one
                    // exists, and their save results are not checked. Stage saves differ: a
                    // Failure there stops the import.
                    foreach (Requests.WidgetRole wRole in portletWidget.WidgetRoles ?? new List<Requests.WidgetRole>())
                    {
                        var existing = await _layoutManager.GetWidgetRoleAsync(SelectRequest.FromRequest(aRequest), added.Result.PortletWidgetId, wRole.RoleId);
                        await _layoutManager.SaveWidgetRoleAsync(aRequest, new Requests.WidgetRole
                        {
                            PortletWidgetId = added.Result.PortletWidgetId,
                            RoleId = wRole.RoleId,
                            IsExclude = wRole.IsExclude,
                            WidgetRoleId = existing.Result == null ? 0 : existing.Result.WidgetRoleId
                        });
                    }
                    foreach (Requests.WidgetStage wStage in portletWidget.WidgetStages ?? new List<Requests.WidgetStage>())
                    {
                        var existing = await _layoutManager.GetWidgetStageAsync(SelectRequest.FromRequest(aRequest), added.Result.PortletWidgetId, wStage.Widget_StageId);
                        var widgetStageResult = await _layoutManager.SaveWidgetStageAsync(aRequest, new Requests.WidgetStage
                        {
                            Widget_StageId = wStage.Widget_StageId,
                            PortletWidgetId = added.Result.PortletWidgetId,
                            WidgetStageId = existing.Result == null ? 0 : existing.Result.WidgetStageId
                        });
                        if (widgetStageResult.Status == ResponseStatus.Failure)
                            return ActionResponse<List<string>>.CreateErrorResponse("1", widgetStageResult.Message);
                    }
                }
                index++;
            }
            // The success response still carries the list, which holds only widget-import
            // failures.
            return ActionResponse<List<string>>.CreateSuccessResponse("Layout Created Successfullty.", list);
        }

        /// <summary>
        /// Imports one exported portlet: roles and stages are matched by name in this tenant,
        /// widget keys follow the app's new title when duplicating. Failures are listed as
        /// "portlet - message".
        /// </summary>
        public async Task<ActionResponse<List<string>>> ImportPortletAsync(ActionRequest request, Providers.Portlet PortletObj, long portletgroupid, bool IsDuplicate)
        {
            List<string> result = new List<string>();
            // A null export means nothing to import and is reported as success with an empty list.
            if (PortletObj == null)
                return ActionResponse<List<string>>.CreateSuccessResponse("Nothing to import", result);
            SelectRequest selectRequest = SelectRequest.FromRequest(request);
            IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
            try
            {
                long installedappid = 0;
                if (!string.IsNullOrEmpty(PortletObj.AppUniqueId))
                {
                    // When duplicating, every occurrence of the old app title in the app unique id
                    // is replaced: "crm_sales" with old title "crm" and new title "crm2" becomes
                    // "crm2_sales". An app that is not found leaves the id at 0 for
                    // CreatePortletLayoutAsync to resolve again.
                    if (IsDuplicate && !string.IsNullOrEmpty(PortletObj.OldAppTitle))
                        PortletObj.AppUniqueId = PortletObj.AppUniqueId.Replace(PortletObj.OldAppTitle, PortletObj.NewAppTitle);
                    var AppResponse = await _appManager.GetInstalledAppAsync(SelectRequest.FromRequest(request), PortletObj.AppUniqueId);
                    installedappid = AppResponse.Result == null ? 0 : AppResponse.Result.InstalledAppId;
                }
                List<Requests.PortletWidget> portletWidgets = new List<Requests.PortletWidget>();
                foreach (Providers.PortletWidget widget in PortletObj.PortletWidgets ?? new List<Providers.PortletWidget>())
                {
                    // Widget keys are renamed whenever an old title is present, whether or not
                    // IsDuplicate is set.
                    string key = widget.WidgetUniqueKey.StaticKey;
                    if (!string.IsNullOrEmpty(PortletObj.OldAppTitle))
                        key = key.Replace(PortletObj.OldAppTitle, PortletObj.NewAppTitle);
                    Requests.PortletWidget pw = new Requests.PortletWidget { ViewAll = widget.ViewAll, WidgetUniqueId = key, index = widget.Index };
                    if (widget.WidgetRoles != null && widget.WidgetRoles.Count > 0)
                    {
                        pw.WidgetRoles = new List<Requests.WidgetRole>();
                        foreach (Providers.WidgetRole rolename in widget.WidgetRoles)
                        {
                            // Roles are matched by name within this tenant. A name with no match
                            // becomes RoleId 0 instead of an error.
                            var role = await _identityManager.GetRoleAsync(SelectRequest.FromRequest(request), rolename.RoleName);
                            pw.WidgetRoles.Add(new Requests.WidgetRole { RoleName = rolename.RoleName, IsExclude = rolename.IsExclude, RoleId = role.Result == null ? 0 : role.Result.RoleId });
                        }
                    }
                    if (widget.WidgetStages != null && widget.WidgetStages.Count > 0)
                    {
                        pw.WidgetStages = new List<Requests.WidgetStage>();
                        foreach (Providers.WidgetStage stage in widget.WidgetStages)
                        {
                            var stageResponse = await _stageManager.GetStageAsync(SelectRequest.FromRequest(request), installedappid, stage.StageName);
                            pw.WidgetStages.Add(new Requests.WidgetStage { Widget_StageId = stageResponse.Result == null ? 0 : stageResponse.Result.StageId });
                        }
                    }
                    portletWidgets.Add(pw);
                }
                Requests.PortletLayout port = new Requests.PortletLayout
                {
                    PortletName = PortletObj.PortletName,
                    PortletGroupId = portletgroupid,
                    PortletIndex = PortletObj.PortetIndex,
                    IsMandatory = PortletObj.IsMandatory,
                    IsTrackable = PortletObj.IsTrackable,
                    PortletWidgets = portletWidgets,
                    AppUniqueId = PortletObj.AppUniqueId,
                    Widgets = PortletObj.Widgets,
                    InstalledAppId = installedappid,
                    OldAppTitle = PortletObj.OldAppTitle,
                    NewAppTitle = PortletObj.NewAppTitle,
                    ViewAllStages = PortletObj.ViewAllStages,
                    PinCommonFilters = PortletObj.PinCommonFilters,
                    IsStructureEnabled = PortletObj.IsStructureEnabled,
                    PortletRoles = new List<Requests.PortletRole>(),
                    PortletStages = new List<Requests.PortletStage>()
                };
                foreach (Providers.PortletRole rolename in PortletObj.PortletRoles ?? new List<Providers.PortletRole>())
                {
                    var role = await _identityManager.GetRoleAsync(SelectRequest.FromRequest(request), rolename.RoleName);
                    port.PortletRoles.Add(new Requests.PortletRole { RoleName = rolename.RoleName, IsExclude = rolename.IsExclude, RoleId = role.Result == null ? 0 : role.Result.RoleId });
                }
                foreach (Providers.PortletStage stage in PortletObj.PortletStages ?? new List<Providers.PortletStage>())
                {
                    // Stages are looked up by name within the resolved app id. When the app was
                    // not found, the names are searched under id 0, and an unmatched name becomes
                    // stage id 0.
                    var stageResponse = await _stageManager.GetStageAsync(SelectRequest.FromRequest(request), installedappid, stage.StageName);
                    port.PortletStages.Add(new Requests.PortletStage { StageName = stage.StageName, PortletName = stage.PortletName, Portlet_StageId = stageResponse.Result == null ? 0 : stageResponse.Result.StageId });
                }

                // A Failure from the layout becomes one "portlet - message" entry. Otherwise the
                // layout's list of widget-import failures is appended.
                ActionResponse<List<string>> layout = await CreatePortletLayoutAsync(request, port, IsDuplicate);
                if (layout.Status == ResponseStatus.Failure)
                    result.Add(PortletObj.PortletName + " - " + layout.Message);
                else
                    result.AddRange(layout.Result);
            }
            catch (Exception)
            {
                // Any exception is reduced to "portlet - Saving Failed", and the method still
                // returns success, so callers must read the list to see failures.
                result.Add(PortletObj.PortletName + " - Saving Failed");
            }
            return ActionResponse<List<string>>.CreateSuccessResponse("Portlet Imported Successfully", result);
        }

        /// <summary>
        /// Imports every portlet of an export file (an XML list of exported portlets).
        /// </summary>
        public async Task<ActionResponse<List<string>>> ImportPortletAsync(ActionRequest request, File FilePath)
        {
            List<Providers.Portlet> objList = new List<Providers.Portlet>();
            // The file holds a serialized List of exported portlets. An empty stream is refused
            // with code 1 before any parsing.
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (var sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                if (sr.BaseStream.Length == 0)
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "Please try again");
                // DtdProcessing.Prohibit makes a document containing a DTD throw instead of being
                // read, and the null XmlResolver stops external resources from being fetched.
                using (XmlReader xmlReader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    objList = (List<Providers.Portlet>)serializer.Deserialize(xmlReader);
            }
            List<string> failed = new List<string>();
            foreach (Providers.Portlet portlet in objList ?? new List<Providers.Portlet>())
            {
                // Each portlet is imported with group 0 and not as a duplicate. ImportPortletAsync
                // reports success every time, so only the collected messages decide the outcome
                // here.
                var response = await ImportPortletAsync(request, portlet, 0, false);
                failed.AddRange(response.Result);
            }
            if (failed.Count > 0)
                return new ActionResponse<List<string>> { Code = "1", Message = "Error", Status = ResponseStatus.Failure, Result = failed };
            return ActionResponse<List<string>>.CreateSuccessResponse("Portlets Imported Successfully", failed);
        }

        /// <summary>
        /// Imports dashboard groups (an XML list of groups with their dashboards): each group is
        /// saved through the dashboard manager, then its dashboards are imported into it.
        /// </summary>
        [ActionMethod(ApiName = "Import Dashboard", UniqueName = "ellano_navigation_apps_importdashboardportlets", MethodName = "importdashboardportlets", ModuleName = "apps", PackageName = "ellano", AppName = "platform", Description = "To Import Data", EnableLog = true)]
        public async Task<ActionResponse<List<string>>> ImportDashboardAsync(ActionRequest request, File FilePath)
        {
            List<string> failedresult = new List<string>();
            List<Providers.PortletGroup> objList = new List<Providers.PortletGroup>();
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (var sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                if (sr.BaseStream.Length == 0)
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "Please try again");
                using (XmlReader xmlReader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    objList = (List<Providers.PortletGroup>)serializer.Deserialize(xmlReader);
            }
            IDashboardManager _dashboardManager = DependencyConfig.Resolve<IDashboardManager>();
            foreach (Providers.PortletGroup obj in objList ?? new List<Providers.PortletGroup>())
            {
                // The group is saved through the dashboard manager and its response is ignored,
                // then the group is read back by name through GetGroupAsync. A name not found is
                // recorded as "group - Saving Failed", and that group's dashboards are skipped.
                await _dashboardManager.SaveGroupAsync(request, new Requests.DashboardGroup { DashboardGroupName = obj.PortletGroupName, DisplayIndex = obj.DisplayIndex, IconName = obj.IconName, ViewAll = obj.ViewAll, Dashboards = new List<long>() });
                SelectResponse<PortletGroup> groupResponse = await GetGroupAsync(SelectRequest.FromRequest(request), obj.PortletGroupName);
                if (groupResponse.Result == null)
                {
                    failedresult.Add(obj.PortletGroupName + " - Saving Failed");
                    continue;
                }
                foreach (Providers.Portlet portlet in obj.DashboardPortlets ?? new List<Providers.Portlet>())
                {
                    // Dashboards go into the group that was found, again not as duplicates.
                    var response = await ImportPortletAsync(request, portlet, groupResponse.Result.PortletGroupId, false);
                    failedresult.AddRange(response.Result);
                }
            }
            // Any failure returns only code 1 and "Error"; the collected messages are not sent
            // back.
            if (failedresult.Count > 0)
                return ActionResponse<List<string>>.CreateErrorResponse("1", "Error");
            return ActionResponse<List<string>>.CreateSuccessResponse("Dashboards Imported Successfully");
        }

        /// <summary>
        /// The portlet's export (see the other overload) as an XML list of one portlet.
        /// </summary>
        public async Task<SelectResponse> ExportPortletAsync(SelectRequest request, long PortletId)
        {
            var portletInfo = await GetPortletAsync(SelectRequest.FromRequest(request), PortletId);
            if (portletInfo.Result == null)
                return new SelectResponse { Code = "404", Status = ResponseStatus.Failure, Message = "Portlet not found" };
            // The overload taking a Portlet builds the export object. A Failure from it is passed
            // on with its code, status and message.
            var export = await ExportPortletAsync(request, portletInfo.Result);
            if (export.Status == ResponseStatus.Failure)
                return new SelectResponse { Code = export.Code, Status = export.Status, Message = export.Message };

            string xmlData;
            using (var stringWriter = new System.IO.StringWriter())
            {
                // Serialized as a list of one, so the output has the shape that the file overload
                // of ImportPortletAsync reads back.
                new XmlSerializer(typeof(List<Providers.Portlet>)).Serialize(stringWriter, new List<Providers.Portlet> { export.Result });
                xmlData = stringWriter.ToString();
            }
            XmlDocument xml = new XmlDocument();
            // StringWriter reports UTF-16, so the serializer writes encoding="utf-16" in the
            // declaration. Removing it leaves <?xml version="1.0"?>, which InnerXml keeps. Loading
            // with default XmlDocument settings also drops the indentation, so the result is one
            // compact string.
            xml.LoadXml(xmlData.Replace(" encoding=\"utf-16\"", ""));
            return new SelectResponse { Result = xml.InnerXml, Message = export.Message, Status = export.Status };
        }

        /// <summary>
        /// The exports of every portlet of an installed app.
        /// </summary>
        public async Task<SelectResponse<List<Providers.Portlet>>> ExportAppPortletsAsync(SelectRequest request, long installedappid)
        {
            List<Providers.Portlet> portletlist = new List<Providers.Portlet>();
            // Uses the app overload, so a user who is not admin exports only the portlets he may
            // see, in index order. The first failing export aborts with 417 and returns none of
            // the list.
            var portlets = await GetPortletsAsync(SelectRequest.FromRequest(request), installedappid);
            foreach (Portlet portlet in portlets.Result)
            {
                var export = await ExportPortletAsync(SelectRequest.FromRequest(request), portlet);
                if (export.Status == ResponseStatus.Failure)
                    return SelectResponse<List<Providers.Portlet>>.CreateErrorResponse("417", export.Message);
                portletlist.Add(export.Result);
            }
            return SelectResponse<List<Providers.Portlet>>.CreateSuccessResponse("Success", portletlist, portletlist.Count);
        }

        #endregion
    }
}
