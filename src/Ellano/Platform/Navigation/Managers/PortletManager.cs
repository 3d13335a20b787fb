using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ellano.Security.Cryptography;
using Ellano.Security.Principal;
using Ellano.Dependency;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Utilities;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Serialization;
using Ellano.Helpers.FileHelper;


using Ellano.Core;
using Ellano.Core.Persistence;

using Ellano.Platform.Data;
using Ellano.Platform.Configuration;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Entities;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Entities;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.AppKeys;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Apps;

namespace Ellano.Platform.Navigation.Managers
{
    /// <summary>
    /// Manages entities for portlet
    /// </summary>
    public class PortletManager : BaseManager, IPortletManager
    {
        #region Initialization
        /// <summary>
        /// Separate repository used in this class only by SavePortletTrack to write
        /// PortletTrackEntity rows; every other write goes through _repository.
        /// </summary>
        IRepository _nsdbRepository = new NsDbRepository();
        /// <summary>
        /// These managers are resolved once in the constructor. CreatePortletLayout,
        /// ImportAppPortlet and GetExportedPortlets declare locals with the same names, which hide
        /// these fields inside those methods.
        /// </summary>
        private readonly IAppManager _appManager = null;
        private readonly IIdentityManager _identityManager = null;
        private readonly ILayoutManager _layoutManager = null;
        private readonly IReportManager _reportManager = null;

        /// <summary>
        /// Resolution happens at construction time, so DependencyConfig must already have
        /// registrations for all four interfaces before a PortletManager is created.
        /// </summary>
        public PortletManager()
        {
            // IAppManager is used by CreatePortletLayout to turn an AppUniqueId into an
            // InstalledAppId when the layout request carries no id.
            _appManager = DependencyConfig.Resolve<IAppManager>();
            _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            _reportManager = DependencyConfig.Resolve<IReportManager>();
        }

        #endregion

        #region Operations

        /// <summary>
        /// Change Portlet Group based on GroupId and PortletId
        /// </summary>
        /// <param name="request">Action Request Instance</param>
        /// <returns>ActionResponse with the result of the group change</returns>
        [ActionMethod(ApiName = "change Portlet Group", UniqueName = "ellano_navigation_change_portlets_groups", MethodName = "changegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "change portlet group")]
        public ActionResponse ChangeGroup(ActionRequest request, Requests.Portlet obj)
        {
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                try
                {
                    // Only TableName and Id of these options feed the Update statement below; the
                    // other settings are not read again in this method.
                    EntityOptions options = new EntityOptions();
                    options.IsIdentity = true;
                    options.IsNewEntity = false;
                    options.PkColumn = obj.PortletId.ToString();
                    options.Id = obj.PortletId;
                    options.TableName = "ellano_portlets";
                    // Writes PortletGroupId straight to the ellano_portlets row matching PortletId
                    // with a single UPDATE, without loading the entity first, so no other portlet
                    // column is touched.
                    Update q = new Update(options.TableName)
                                    .Value("PortletGroupId", obj.PortletGroupId)
                                    .Where(Exp.Eq("PortletId", options.Id));
                    ActionResponse response = _repository.Execute(request, q);
                    // A Failure status from Execute is handled the same way as an exception: the
                    // local transaction is rolled back and the same error text is returned.
                    if (response.Status == ResponseStatus.Failure)
                    {
                        if (transaction.StartedLocal)
                            request.RollbackTransaction();
                        return ActionResponse.CreateErrorResponse("", "portlet group can't be changed.");
                    }

                    // Committing only when StartedLocal lets this method join an outer
                    // transaction; in that case the caller owns the commit.
                    if (transaction.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception)
                {
                    // Any exception thrown while building or executing the update lands here and
                    // is turned into the same error response after a local rollback.
                    if (transaction.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse.CreateErrorResponse("", "portlet group can't be changed.");
                }
            }
            // Reached only when neither the failure branch nor the catch returned, so success is
            // reported after the transaction scope is disposed.
            return ActionResponse.CreateSuccessResponse("portlet group changed successfully.");
        }

        /// <summary>
        /// Remove PortletGroup based on GroupId
        /// </summary>
        /// <param name="request">Action Request Instance</param>
        /// <returns>ActionResponse with the result of the deletion</returns>
        [ActionMethod(ApiName = "delete portlet group", UniqueName = "ellano_navigation_delete_portlet_group", MethodName = "removegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet group", ParamName1 = "GroupId")]
        public ActionResponse<PortletGroup> RemoveGroup(ActionRequest request, long GroupId)
        {
            SelectRequest obj = SelectRequest.FromRequest(request);
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                // A GroupId of 0 skips the delete but the method still commits and returns the
                // success message. Portlets that point at the deleted group keep their
                // PortletGroupId here; DeleteGroup is the variant that first resets them to 0.
                if (GroupId != 0)
                {
                    var result = _repository.Delete<PortletGroupEntity>(request, GroupId);
                }
                if (transaction.StartedLocal)
                    request.CommitTransaction();
            }
            return ActionResponse<PortletGroup>.CreateSuccessResponse("Group deleted successfully");
        }

        [ActionMethod(ApiName = "un group all portlets", UniqueName = "ellano_navigation_un_group_all_portlets", MethodName = "deletegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "un group all portlets", ParamName1 = "GroupId", ParamName2 = "GroupItems")]
        public ActionResponse DeleteGroup(ActionRequest request, long GroupId, string GroupItems)
        {
            SelectRequest obj = SelectRequest.FromRequest(request);
            try
            {
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                // GroupItems is a comma-separated list of portlet ids, for example "4,7" becomes
                // [4, 7]. An empty string, a trailing comma or a non-numeric entry makes
                // long.Parse throw, and a null GroupItems throws too; either way the catch below
                // returns the error before the group itself is deleted.
                long[] PortletIdList = GroupItems.Split(',').Select(long.Parse).ToArray();
                if (PortletIdList != null)
                {
                    for (int i = 0; i < PortletIdList.Length; i++)
                    {
                        PortletEntity entity = new PortletEntity();
                        // Each portlet is ungrouped in its own transaction. When the portlet is
                        // not found, continue skips the commit and moves to the next id.
                        using (RequestTransaction transaction = request.BeginTransaction())
                        {
                            entity = _repository.Get<PortletEntity>(selectRequest, Convert.ToInt64(PortletIdList[i]));
                            if (entity != null)
                            {
                                // Setting PortletGroupId to 0 is what GetUngroupedPortlets and
                                // GetUngroupedDashboardPortlets look for (together with
                                // InstalledAppId 0), so ungrouped dashboard portlets show up there
                                // again.
                                entity.PortletGroupId = 0;
                                _repository.Save(request, entity);
                            }
                            else
                                continue;
                            if (transaction.StartedLocal)
                                request.CommitTransaction();
                        }
                    }
                }
                // The group row is deleted only after every listed portlet has been processed; an
                // exception in the loop above jumps to the catch and leaves the group in place.
                using (RequestTransaction transaction = request.BeginTransaction())
                {
                    if (GroupId != 0)
                    {
                        PortletGroupEntity entity = new PortletGroupEntity();
                        entity = _repository.Get<PortletGroupEntity>(obj, GroupId);
                        var result = _repository.Delete<PortletGroupEntity>(request, GroupId);
                    }
                    if (transaction.StartedLocal)
                        request.CommitTransaction();
                }
            }
            catch (Exception ex)
            {
                // Every failure, whether a parse error, a missing repository result or a delete
                // error, maps to this single message.
                return ActionResponse.CreateErrorResponse("", "portlet group can't be deleted.");
            }
            return ActionResponse.CreateSuccessResponse("portlet group deleted successfully");
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Get Portlet Group based on Groupname
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        public SelectResponse<PortletGroup> GetGroup(SelectRequest request, string GroupName)
        {
            // Filters by exact group name; SaveGroup relies on this to reject a second group with
            // the same name.
            Exp exp = Exp.Eq(PortletGroup.Property.PortletGroupName.ToString(), GroupName);
            request.Filter(exp);
            return GetSingle<PortletGroup>(request);
        }

        /// <summary>
        /// Get Portlet Group based on Groupid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletGroupId"></param>
        /// <returns></returns>

        [SelectMethod(ApiName = "get portlet group id", UniqueName = "ellano_navigation_portlets_groupby_id", MethodName = "getgroupbyid", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get  portlet groupid", ParamName1 = "PortletGroupId")]
        public SelectResponse<PortletGroup> GetGroup(SelectRequest request, long PortletGroupId)
        {
            // Exposed as a select method; the id filter is applied to the passed request and
            // GetSingle returns the matching PortletGroup or a null Result.
            Exp exp = Exp.Eq(PortletGroup.Property.PortletGroupId.ToString(), PortletGroupId);
            request.Filter(exp);
            return GetSingle<PortletGroup>(request);
        }

        /// <summary>
        /// Get all Portlet Groups
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [SelectMethod(ApiName = "get Portlet Groups", UniqueName = "ellano_navigation_portlets_groups_get", MethodName = "getgroups", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlet groups")]
        public SelectResponse<List<PortletGroup>> GetGroups(SelectRequest request)
        {
            // No filter is added here, so the result is whatever the incoming request's own
            // filter, sorting and paging select.
            return GetList<PortletGroup>(request);
        }

        /// <summary>
        /// Saves a new Portlet Group
        /// </summary>
        /// <param name="request">Action Request Instance</param>
        /// <param name="obj">Portlet</param>
        /// <returns>
        /// ActionResponse PortletGroup with the saved group, or an error response
        /// if the group already exists or saving fails
        /// </returns>
        [ActionMethod(ApiName = "Save Portlet Group", UniqueName = "ellano_navigation_portlets_groups_save", MethodName = "savegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet group")]
        public ActionResponse<PortletGroup> SaveGroup(ActionRequest request, Requests.PortletGroup obj)
        {
            // response stays as this empty object unless a new group is saved successfully, which
            // decides what Result the method returns at the end.
            PortletGroupEntity entity = null;
            SelectResponse<PortletGroup> response = new SelectResponse<PortletGroup>();
            try
            {
                // PortletGroupId 0 means create. The create path checks for a duplicate name and
                // writes roles; the update path further down only changes name, DisplayIndex and
                // ViewAll and does not check names.
                if (obj.PortletGroupId == 0)
                {

                    entity = new PortletGroupEntity();
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);
                    // An existing group with the same name stops the create with code "1" before
                    // anything is written. For example saving "Sales" when "Sales" exists returns
                    // "Group Already Exists".
                    SelectResponse<PortletGroup> selectResponse = GetGroup(selectRequest, obj.PortletGroupName);
                    if (selectResponse.Result != null)
                        return ActionResponse<PortletGroup>.CreateErrorResponse("1", "Group Already Exists");
                    // InstalledAppId is set only on create; the update branch never changes which
                    // app a group belongs to.
                    entity.__IsNewEntity = true;
                    entity.PortletGroupName = obj.PortletGroupName;
                    entity.DisplayIndex = obj.DisplayIndex;
                    entity.ViewAll = obj.ViewAll;
                    entity.InstalledAppId = obj.InstalledAppId;


                    // On success the saved group is reloaded through GetGroup by the new id so the
                    // returned value is the PortletGroup view rather than the entity.
                    ActionResponse<PortletGroupEntity> ra = _repository.Save<PortletGroupEntity>(request, entity);
                    if (ra.Status == ResponseStatus.Success)
                    {
                        PortletGroupEntity entity2 = ra.Result;
                        response = GetGroup(selectRequest, entity2.__Id);
                    }


                    // Roles are written only if the entity carries a nonzero __Id after the save,
                    // so a save that produced no id skips all role writes.
                    if (entity.__Id != 0)
                    {
                        if (obj.ViewRoles != null)
                        {
                            // Each id in ViewRoles becomes a PortletGroupRole with IsExclude
                            // false. SaveGroupRole upserts by group and role, so repeating an id
                            // does not create a second row.
                            for (int i = 0; i < obj.ViewRoles.Count; i++)
                            {
                                Requests.PortletGroupRole portletgrouprole = new Requests.PortletGroupRole();
                                portletgrouprole.PortletGroupId = entity.__Id;
                                portletgrouprole.RoleId = obj.ViewRoles[i];
                                portletgrouprole.IsExclude = false;
                                SaveGroupRole(request, portletgrouprole);
                            }
                        }

                        // Exclude roles are written after view roles; since SaveGroupRole reuses
                        // the row for the same group and role, a role listed in both ViewRoles and
                        // ExcludeRoles ends up with IsExclude true.
                        if (obj.ExcludeRoles != null)
                        {
                            for (int i = 0; i < obj.ExcludeRoles.Count; i++)
                            {
                                Requests.PortletGroupRole portletgrouprole = new Requests.PortletGroupRole();
                                portletgrouprole.PortletGroupId = entity.__Id;
                                portletgrouprole.RoleId = obj.ExcludeRoles[i];
                                portletgrouprole.IsExclude = true;
                                SaveGroupRole(request, portletgrouprole);
                            }
                        }

                    }

                }
                else
                {
                    // Updating an unknown PortletGroupId makes Get return null and the next line
                    // throws, which the catch turns into the "Group Creation Failed" error with
                    // the exception message.
                    SelectRequest selectRequest = SelectRequest.FromRequest(request); ;
                    entity = _repository.Get<PortletGroupEntity>(selectRequest, obj.PortletGroupId);
                    entity.PortletGroupName = obj.PortletGroupName;
                    entity.DisplayIndex = obj.DisplayIndex;
                    entity.ViewAll = obj.ViewAll;
                    _repository.Save<PortletGroupEntity>(request, entity);

                }
                // Portlet assignment runs for both create and update, after the group has an id.
                SelectRequest selectRequest2 = SelectRequest.FromRequest(request);
                // PortletsList must not be null; a null list throws here and is reported through
                // the catch as a failed group save even though the group itself may already be
                // stored.
                if (obj.PortletsList.Count > 0)
                {
                    for (int i = 0; i < obj.PortletsList.Count; i++)
                    {
                        PortletEntity entity1 = new PortletEntity();
                        entity1 = _repository.Get<PortletEntity>(selectRequest2, Convert.ToInt64(obj.PortletsList[i]));
                        if (entity1 != null)
                        {
                            
                            // Each listed portlet is moved into this group by writing the group's
                            // __Id; ids that do not resolve to a portlet are skipped without
                            // error.
                            entity1.PortletGroupId = entity.__Id;
                            ActionResponse<PortletEntity> ra3 = _repository.Save<PortletEntity>(request, entity1);
                        }
                        else
                            continue;
                    }
                }
            }
            catch (Exception e)
            {

                // The error code is "400" and the message appends the exception text, for example
                // "Group Creation Failed Object reference not set to an instance of an object."
                return ActionResponse<PortletGroup>.CreateErrorResponse("400", "Group Creation Failed " + e.Message.ToString());
            }
            // SaveGroup opens no RequestTransaction of its own. In the update branch response was
            // never reassigned, so the success response carries a null Result there; only a
            // successful create returns the reloaded group.
            return ActionResponse<PortletGroup>.CreateSuccessResponse("Group Saved Successfully",response.Result);
        }

        /// <summary>
        /// Removes a Portlet
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        [ActionMethod(ApiName = "Delete Portlet", UniqueName = "ellano_navigation_delete_portlet", MethodName = "delete", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Delete Portlet", ParamName1 = "portletid")]
        public ActionResponse DeletePortlet(ActionRequest request, long PortletId)
        {

            // The same SelectRequest is reused by the widget lookup, the user-portlet lookup and
            // the Get below, each adding its own filter to it.
            SelectRequest obj = SelectRequest.FromRequest(request);
            SelectResponse<List<PortletWidget>> response = GetWidgets(obj, PortletId);

            SelectResponse<List<UserPortlet>> response3 = GetUserPortlets(obj, request.Identity.UserId);
            // A portlet with any PortletWidget rows cannot be deleted; the caller must remove the
            // widgets first, and nothing is written in that case.
            if (response.Result.Count > 0)
                return ActionResponse.CreateErrorResponse("", "Please remove all widgets from this portlet first");
            else
            {
                using (RequestTransaction transaction = request.BeginTransaction())
                {
                    // The portlet must exist: an unknown PortletId makes entity null and the next
                    // line throws outside any catch, so the exception reaches the caller.
                    PortletEntity entity = _repository.Get<PortletEntity>(obj, PortletId);
                    entity.statusid = 3;
                    _repository.Delete<PortletEntity>(request, PortletId);
                    if (transaction.StartedLocal)
                        request.CommitTransaction();
                }
                return ActionResponse.CreateSuccessResponse("Portlet Deleted successfully");
            }
        }

        /// <summary>
        /// Add and Edit Portlet
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// 
        [ActionMethod(ApiName = "Save Portlet", UniqueName = "ellano_navigation_portlets_save", MethodName = "saveportlet", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet")]
        public ActionResponse<Infos.Portlet> SavePortlet(ActionRequest request, Requests.Portlet obj)
        {
            // response is filled by GetPortlet after the save; the returned Result is the
            // Infos.Portlet view of the stored row.
            PortletEntity entity = null;
            SelectResponse<Infos.Portlet> response = new SelectResponse<Infos.Portlet>();
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                // PortletId 0 creates a new portlet, any other value loads and overwrites the
                // existing one.
                if (obj.PortletId == 0)
                {
                    entity = new PortletEntity();
                    entity.__IsNewEntity = true;
                    // When a new portlet arrives with PortletIndex 0, it takes the highest index
                    // among the app's portlets. For example existing indexes 1, 3 and 5 give the
                    // new portlet 5, the maximum itself rather than one past it.
                    if (obj.PortletIndex == 0)
                    {
                        SelectRequest obj1 = SelectRequest.FromRequest(request); Exp exp = Exp.Eq(Infos.Portlet.Property.InstalledAppId.ToString(), obj.InstalledAppId);
                        obj1.Filter(exp);
                        // GetPortlets with an app id applies the role visibility rules for
                        // non-admins, so the maximum index is taken only over portlets the caller
                        // can see.
                        SelectResponse<List<Infos.Portlet>> response1 = GetPortlets(obj1, obj.InstalledAppId);
                        if (response1.Result.Count != 0)
                        {
                            var list = response1.Result.OrderByDescending(x => x.PortletIndex);
                            // ElementAt(0) after OrderByDescending picks the largest PortletIndex;
                            // the Count check above keeps this from running on an empty list, in
                            // which case the index stays 0.
                            obj.PortletIndex = list.ElementAt(0).PortletIndex;
                        }
                    }
                }
                else
                {
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);
                    // An unknown PortletId yields a null entity and the field assignments below
                    // throw, aborting the method without a commit.
                    entity = _repository.Get<PortletEntity>(selectRequest, obj.PortletId);
                }
                // Every listed field is overwritten from the request, including PortletGroupId and
                // IsMandatory, so an update must carry the current group and flags or they are
                // reset. ViewAllStages is not set here; SetViewToAllStages owns it.
                entity.PortletName = obj.PortletName;
                entity.InstalledAppId = obj.InstalledAppId;
                entity.PortletIndex = obj.PortletIndex;
                entity.IsMandatory = obj.IsMandatory;
                entity.PortletGroupId = obj.PortletGroupId;
                entity.IsTrackable = obj.IsTrackable;
                // The save result is not inspected; the reload below is what determines the
                // returned portlet.
                _repository.Save<PortletEntity>(request, entity);
                SelectRequest selectRequest2 = SelectRequest.FromRequest(request);
                // The reload happens inside the transaction before commit, so it sees the row just
                // written when the transaction is local.
                response = GetPortlet(selectRequest2, entity.__Id);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

            }
            return ActionResponse<Infos.Portlet>.CreateSuccessResponse("Portlet saved successfully", response.Result);

        }

        /// <summary>
        /// Get a portlet based on portlet id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        /// 
        [SelectMethod(ApiName = "get portlet by portlet", UniqueName = "ellano_navigation_get_portlet_by_portletId", MethodName = "get", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get portlet by portlet", ParamName1 = "PortletId")]
        public SelectResponse<Infos.Portlet> GetPortlet(SelectRequest request, long PortletId)
        {
            // Adds a PortletId filter and returns the single matching portlet view, or a null
            // Result when none matches.
            Exp exp = Exp.Eq(Infos.Portlet.Property.PortletId.ToString(), PortletId);
            request.Filter(exp);
            return GetSingle<Infos.Portlet>(request);
        }

        public SelectResponse<Infos.Portlet> GetPortlet(SelectRequest request,string PortletName, long InstalledAppId)
        {
            // Looks a portlet up by name within one installed app; CreatePortletLayout uses this
            // to decide whether importing a layout updates an existing portlet or inserts a new
            // one.
            Exp exp = Exp.Eq("PortletName", PortletName).And (Exp.Eq("InstalledAppId", InstalledAppId));
            request.Filter(exp);
            return GetSingle<Infos.Portlet>(request);
        }
        /// <summary>
        /// Get a List of all portlets
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>

        [SelectMethod(ApiName = "get portlets", UniqueName = "ellano_navigation_get-portlets", MethodName = "portlets", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlet ", ParamName1 = "installedappid", ParamName2 = "stageid")]
        public SelectResponse<List<Infos.Portlet>> GetPortlets(SelectRequest request, long InstalledAppId, long StageId)
        {
            // For admins only this InstalledAppId filter is applied, with no role or stage
            // filtering. StageId is the stage the caller is currently in and is only consulted for
            // non-admins.
            Exp filter = Exp.Eq("InstalledAppId", InstalledAppId);
            var ActiveStage = StageId;
      
            // Non-admin path: start from the role-filtered list of the two-argument overload,
            // collect the portlets that fail the stage check, then return the rest.
            if (!request.Identity.IsAdmin)
            {
                //These below code lines are to show the portlet filtered by the statuses

                SelectResponse<List<Infos.Portlet>> response = GetPortlets(request, InstalledAppId); //Getting the list of portlets by the Particular installedappId and List of roles is bind with that roleid
                // filteredPortlets holds the portlets to drop, not the ones to show.
                List<Infos.Portlet> filteredPortlets = new List<Infos.Portlet>();
                foreach (Infos.Portlet portlet in response.Result)
                {
                    // Portlets with ViewAllStages true skip the stage check entirely and are
                    // always kept.
                    if (portlet.ViewAllStages == false)
                    {
                        // getting only portlets to Statuses except ViewAllStatues is true
                        var stageresponse = GetPortletStages(request, portlet.PortletId);
                        if (stageresponse.Result.Count != 0)
                        {
                            // A portlet restricted to stages is kept only if one of its stage rows
                            // has StageId equal to the current stage and StatusId 1. For example
                            // rows {StageId 5, StatusId 1} keep the portlet when StageId is 5 and
                            // drop it when StageId is 6.
                            var list = stageresponse.Result.Where(x => x.StageId == ActiveStage && x.StatusId == 1).ToList();
                            if (list.Count == 0)
                            {
                                // No qualifying stage row for the current stage, so the portlet is
                                // marked for removal.
                                filteredPortlets.Add(portlet);
                            }
                        }
                        //Add those portlets which doesnt have statuses
                        if(stageresponse.Result.Count == 0)
                        {
                            // A portlet with ViewAllStages false and no stage rows at all is also
                            // removed for non-admins.
                            filteredPortlets.Add(portlet);
                        }
                    }
                }
                // The dropped portlets are references taken from response.Result itself, so Except
                // removes exactly those instances and keeps the order of the remaining ones.
                List<Infos.Portlet> filteredPortlets2 = response.Result.Except(filteredPortlets).ToList();


                // Only Result is populated on this new response; no status or message from the
                // inner GetList call is carried over.
                return new SelectResponse<List<Infos.Portlet>>() { Result = filteredPortlets2 };
            }
            else
            {
                // Admins get an unsorted list of every portlet in the app.
                request.Filter(filter);
                return GetList<Infos.Portlet>(request);
            }
        }
        public SelectResponse<List<Infos.Portlet>> GetPortlets(SelectRequest request, long installedappid)
        {
            // The app filter is ANDed with whatever filter the caller already set, so callers can
            // narrow the list further before calling.
            Exp filter = Exp.Eq(Infos.Portlet.Property.InstalledAppId.ToString(), installedappid);

            if (request.Filter() != null)
                filter &= request.Filter();
            else
                filter = Exp.Eq(Infos.Portlet.Property.InstalledAppId.ToString(), installedappid);

            // For non-admins the final filter is ((existing AND app AND PortletId in included
            // roles) OR (app AND IsMandatory)) AND NOT PortletId in excluded roles, following the
            // order of the compound assignments below.
            if (!request.Identity.IsAdmin)
            {
                // Included portlets are those with a portlet role row for one of the user's roles
                // whose isexclude is false or null.
                string s = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'false' or ellano_portletroles.isexclude is null) and ellanopermissions_userroles.userid = " + request.Identity.UserId;
                Select includeselect = new Select().FromQuery(s).AllColumns();
                // Without this, a non-admin would see every portlet of the app regardless of role
                // assignments.
                filter &= Exp.In("PortletId", includeselect);
                // A present and mandatory
                Exp appexp = Exp.Eq("InstalledAppId", installedappid);
                Exp Mandexp = Exp.Eq("IsMandatory", true);
                // Mandatory portlets of the app are added back even when the user has no including
                // role, and this branch ignores the caller's prior filter.
                filter |= Exp.And(appexp, Mandexp);

                // Excluded portlets are those with a portlet role row for one of the user's roles
                // marked isexclude true.
                string s1 = "select PortletId from ellano_portletroles inner join ellanopermissions_userroles on ellano_portletroles.roleid = ellanopermissions_userroles.RoleId where (ellano_portletroles.isexclude = 'true') and ellanopermissions_userroles.userid =" + request.Identity.UserId;
                Select excludeselect = new Select().FromQuery(s1).AllColumns();
                // Exclusion is applied last, so it wins over both the role include and
                // IsMandatory: a mandatory portlet excluded for one of the user's roles stays
                // hidden.
                filter &= !Exp.In("PortletId", excludeselect);
            }

            request.Filter(filter);
            // Results are ordered by PortletIndex ascending; SavePortlet and ReOrderPortlets are
            // what set that index.
            request.SortBy(new SortList{
                                            new Sort(Infos.Portlet.Property.PortletIndex.ToString(), SortOrder.Ascending)
                                        });
            return GetList<Infos.Portlet>(request);
        }

        /// <summary>
        /// Get a List of portlets by grop
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupId"></param>
        /// <returns></returns>

        [ActionMethod(ApiName = "get portlets by groupid", UniqueName = "ellano_navigation_getportletsby_groupid", MethodName = "getportletsbygroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get portlets by groupid", ParamName1 = "GroupId")]
        public SelectResponse<List<Infos.Portlet>> GetPortletsByGroup(SelectRequest request, long GroupId)
        {

            // Returns every portlet whose PortletGroupId equals GroupId; passing 0 returns the
            // ungrouped ones across all apps.
            Exp exp = Exp.Eq("PortletGroupId", GroupId);
            request.Filter(exp);
            return GetList<Infos.Portlet>(request);

        }

        /// <summary>
        /// Getportlets by Group name
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        public SelectResponse<List<Infos.Portlet>> GetPortletsByGroupName(SelectRequest request, string GroupName)
        {

            // Matches on the group name column of the portlet view; ExportDashboardPortlets uses
            // this to collect a group's portlets for export.
            Exp exp = Exp.Eq("PortletGroupName", GroupName);
            request.Filter(exp);
            return GetList<Infos.Portlet>(request);

        }

        /// <summary>
        /// Get List of Portlet Groups
        /// </summary>
        /// <returns></returns>
        public SelectResponse<List<PortletGroup>> GetPortletGroups(SelectRequest request)
        {
            // Like GetGroups, adds no filter; the dashboard export uses it to enumerate every
            // group.
            return GetList<PortletGroup>(request);

        }

        /// <summary>
        /// Get Portlet Group
        /// </summary>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        public SelectResponse<PortletGroup> GetPortletGroup(SelectRequest request, long GroupId)
        {
            // Single group lookup by id using the plain column name rather than the Property enum.
            Exp exp = Exp.Eq("PortletGroupId", GroupId);
            request.Filter(exp);
            return GetSingle<PortletGroup>(request);
        }

        /// <summary>
        /// Get Portlet Group bu Name
        /// </summary>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        public SelectResponse<PortletGroup> GetPortletGroupsByName(SelectRequest request, string GroupName)
        {
            // Returns the one group with this name; ImportDashboard uses it to find the id of a
            // group just saved by the dashboard manager.
            Exp exp = Exp.Eq("PortletGroupName", GroupName);
            request.Filter(exp);
            return GetSingle<PortletGroup>(request);

        }

        /// <summary>
        /// Create the Layout
        /// </summary>
        /// <param name="LayoutReq"></param>
        /// <returns></returns>
        public ActionResponse<List<string>> CreatePortletLayout(ActionRequest aRequest, Requests.PortletLayout LayoutReq, bool IsDuplicate)
        {
            try
            {
                ActionResponse<List<string>> response = new ActionResponse<List<string>>();
                IEnumerable<string> list = new List<string>();
                // This local resolves a fresh ILayoutManager and hides the field of the same name
                // for the rest of the method.
                ILayoutManager _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
                SelectRequest sRequest = SelectRequest.FromRequest(aRequest);
                long InstalledAppId = 0;
                // Resolving the app id: when both AppUniqueId and InstalledAppId are given the id
                // is used without a lookup; when only AppUniqueId is given it is looked up; when
                // only the id is given it is used; when neither is given the portlet gets
                // InstalledAppId 0, a dashboard portlet.
                if (!string.IsNullOrEmpty(LayoutReq.AppUniqueId) && LayoutReq.InstalledAppId != 0)
                {
                    InstalledAppId = LayoutReq.InstalledAppId;

                }
                else if (!string.IsNullOrEmpty(LayoutReq.AppUniqueId))
                {
                    // An AppUniqueId that matches no installed app stops the whole layout with
                    // code "1" before any portlet is written.
                    var InstalledAppResponse = _appManager.GetInstalledApp(sRequest, LayoutReq.AppUniqueId);
                    if (InstalledAppResponse.Result != null)
                        InstalledAppId = InstalledAppResponse.Result.InstalledAppId;
                    else
                    {
                        return new ActionResponse<List<string>>()
                        {
                            Code = "1",
                            Message = "installed app not found for " + LayoutReq.AppUniqueId,
                            Status = ResponseStatus.Failure
                        };
                    }
                }
                else if (LayoutReq.InstalledAppId != 0)
                {
                    // Only reached when AppUniqueId is null or empty.
                    InstalledAppId = LayoutReq.InstalledAppId;
                }

                // A null Result means no portlet of that name exists in the app yet, so PortletId
                // 0 below makes SavePortlet insert; otherwise the existing portlet is updated in
                // place.
                var PortletResponse = GetPortlet(sRequest, LayoutReq.PortletName, InstalledAppId);
                Requests.Portlet portlet = new Requests.Portlet
                {
                    PortletId = PortletResponse.Result == null ? 0 : PortletResponse.Result.PortletId,
                    PortletName = LayoutReq.PortletName,
                    PortletIndex = LayoutReq.PortletIndex,
                    InstalledAppId = InstalledAppId,
                    Roles = "",
                    IsMandatory = LayoutReq.IsMandatory,
                    PortletGroupId = LayoutReq.PortletGroupId
                };
                // SavePortlet overwrites index, group and IsMandatory of an existing portlet with
                // the layout's values, so re-importing a layout resets those fields.
                var PortletActionRepsonse = SavePortlet(aRequest, portlet);
                var PortletReponse = PortletActionRepsonse.Result;
                // If the save returned no portlet view, the portlet is looked up again by name and
                // app so the role, stage and widget steps still get a PortletId.
                if (PortletActionRepsonse.Result == null)
                {
                    var presponse = GetPortlet(sRequest, portlet.PortletName, portlet.InstalledAppId);
                    PortletReponse = presponse.Result;
                }

                // Role assignments are only added: an existing row for the same portlet and role
                // is left unchanged.
                if (LayoutReq.PortletRoles != null && LayoutReq.PortletRoles.Any())
                {
                    foreach (Requests.PortletRole pRole in LayoutReq.PortletRoles)
                    {
                        try
                        {
                            // Exceptions from a single role are caught by the empty catch below
                            // and the loop moves on to the next role.
                            var role = GetPortletRole(sRequest, pRole.RoleId, PortletReponse.PortletId);
                            if (role.Result == null)
                            {
                                Requests.PortletRole roleReq = new Requests.PortletRole()
                                {
                                    PortletId = PortletReponse.PortletId,
                                    RoleId = pRole.RoleId,
                                };
                                var resp = SavePortletRole(aRequest, roleReq);
                                // A failed role save ends the whole layout with code "1"; writes
                                // already made stay under the enclosing transaction's control.
                                if (resp.Status == ResponseStatus.Failure)
                                {
                                    return new ActionResponse<List<string>>()
                                    {
                                        Code = "1",
                                        Message = response.Message,
                                        Status = ResponseStatus.Failure

                                    };
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }

                // Stage rows are upserted one by one; as with roles, an exception on one stage is
                // ignored and the loop continues.
                if (LayoutReq.PortletStages != null && LayoutReq.PortletStages.Any())
                {
                    foreach (Requests.PortletStage pStage in LayoutReq.PortletStages)
                    {
                        try
                        {

                            // Portlet_StageId of the request is kept when nonzero; only when it is
                            // 0 is the stage id of an existing row used instead.
                            var stage = GetPortletStage(sRequest, PortletReponse.PortletId, pStage.Portlet_StageId);
                            Requests.PortletStage _ps = new Requests.PortletStage()
                            {
                                Portlet_StageId = pStage.Portlet_StageId == 0 ? (stage.Result == null ? pStage.Portlet_StageId : stage.Result.StageId) : pStage.Portlet_StageId,
                                PortletId = PortletReponse.PortletId,
                                PortletStageId = stage.Result == null ? 0 : stage.Result.StageId
                            };
                            // SavePortletStage repeats the lookup by PortletId and
                            // Portlet_StageId; when no row exists both lookups agree,
                            // PortletStageId stays 0 and a new stage row is inserted.
                            var resp1 = SavePortletStage(aRequest, _ps);
                            if (resp1.Status == ResponseStatus.Failure)
                            {
                                return new ActionResponse<List<string>>()
                                {
                                    Code = "1",
                                    Message = response.Message,
                                    Status = ResponseStatus.Failure
                                };
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }

                // Standalone widget definitions are imported before portlet widgets are attached,
                // so the widget lookups below can find them by unique id.
                if (LayoutReq.Widgets != null)
                {
                    for (int i = 0; i < LayoutReq.Widgets.Count; i++)
                    {
                        // Each widget carries the old and new app titles so ImportWidgets can
                        // rename ids when a layout is duplicated for another app.
                        LayoutReq.Widgets[i].NewAppTitle = LayoutReq.NewAppTitle;
                        LayoutReq.Widgets[i].OldAppTitle = LayoutReq.OldAppTitle;
                    }
                    // Strings returned by ImportWidgets are accumulated into list and become the
                    // Result of the success response.
                    List<string> list1 = _layoutManager.ImportWidgets(aRequest, LayoutReq.Widgets, IsDuplicate);
                    list = list.Concat(list1.ToList());
                }
                // Attaches widgets to the portlet in the order given; widgets that cannot be found
                // are skipped.
                if (LayoutReq.PortletWidgets != null && LayoutReq.PortletWidgets.Any())
                {
                    // index counts only widgets that were found and attached, so a missing widget
                    // leaves no gap: with three widgets where the middle one is missing, the
                    // others get 0 and 1.
                    int index = 0;
                    foreach (Requests.PortletWidget portletWidget in LayoutReq.PortletWidgets)
                    {
                        try
                        {
                            // Spaces in the unique id are replaced by underscores before lookup,
                            // for example "Sales Chart" is looked up as "Sales_Chart".
                            var widgetResponse = _layoutManager.GetWidget(sRequest, portletWidget.WidgetUniqueId.Replace(" ", "_"));
                            if (widgetResponse.Result != null)
                            {
                                portletWidget.WidgetId = widgetResponse.Result.WidgetId;
                                // The running index replaces any index carried in the request.
                                portletWidget.index = index;
                                portletWidget.PortletId = PortletReponse.PortletId;
                                portletWidget.ViewAll = portletWidget.ViewAll;
                                
                                // A failed AddWidget ends the layout with code "1"; a null Result
                                // without failure just skips the role and stage steps for that
                                // widget.
                                var widgetResponse1 = _layoutManager.AddWidget(aRequest, portletWidget);
                                if (widgetResponse1.Status == ResponseStatus.Failure)
                                {
                                    return new ActionResponse<List<string>>()
                                    {
                                        Code = "1",
                                        Message = response.Message,
                                        Status = ResponseStatus.Failure
                                    };
                                }
                                if (widgetResponse1.Result != null)
                                {
                                    if (portletWidget.WidgetRoles != null && portletWidget.WidgetRoles.Any())
                                    {
                                        foreach (Requests.WidgetRole wRole in portletWidget.WidgetRoles)
                                        {
                                            // The widget role is upserted: WidgetRoleId comes from
                                            // the existing row when there is one, and a RoleId of
                                            // 0 falls back to that row's RoleId.
                                            var widgetRolesResponse = _layoutManager.GetWidgetRole(sRequest, widgetResponse1.Result.PortletWidgetId, wRole.RoleId);
                                            Requests.WidgetRole _role = new Requests.WidgetRole()
                                            {
                                                PortletWidgetId = widgetResponse1.Result.PortletWidgetId,
                                                RoleId = wRole.RoleId == 0 ? (widgetRolesResponse.Result != null ? widgetRolesResponse.Result.RoleId : wRole.RoleId) : wRole.RoleId,
                                                IsExclude = wRole.IsExclude,
                                                WidgetRoleId = widgetRolesResponse.Result == null ? 0 : widgetRolesResponse.Result.WidgetRoleId
                                            };
                                            _layoutManager.SaveWidgetRole(aRequest, _role);
                                        }
                                    }

                                    if (portletWidget.WidgetStages != null && portletWidget.WidgetStages.Any())
                                    {
                                        foreach (Requests.WidgetStage wStage in portletWidget.WidgetStages)
                                        {
                                            try
                                            {
                                                // Same upsert pattern for widget stages: an existing
                                                // row supplies WidgetStageId, and a zero
                                                // Widget_StageId falls back to the existing row's
                                                // StageId.
                                                var widgetStageResponse = _layoutManager.GetWidgetStage(sRequest, widgetResponse1.Result.PortletWidgetId, wStage.Widget_StageId);
                                                Requests.WidgetStage _stage = new Requests.WidgetStage()
                                                {
                                                    Widget_StageId = wStage.Widget_StageId == 0 ? (widgetStageResponse.Result == null ? wStage.Widget_StageId : widgetStageResponse.Result.StageId) : wStage.Widget_StageId,
                                                    PortletWidgetId = widgetResponse1.Result.PortletWidgetId,
                                                    WidgetStageId = widgetStageResponse.Result == null ? 0 : widgetStageResponse.Result.WidgetStageId
                                                };
                                                ActionResponse<Infos.WidgetStage> wis = _layoutManager.SaveWidgetStage(aRequest, _stage);
                                                if (wis.Status == ResponseStatus.Failure)
                                                {
                                                    return new ActionResponse<List<string>>()
                                                    {
                                                        Code = "1",
                                                        Message = response.Message,
                                                        Status = ResponseStatus.Failure
                                                    };
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }
                                    }

                                }
                                // Incremented only after a widget was found, which keeps the
                                // attached widgets numbered contiguously.
                                index = index + 1;
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }

                // The success Result lists the messages gathered from ImportWidgets; it is empty
                // when the layout had no Widgets.
                return ActionResponse<List<string>>.CreateSuccessResponse("Layout Created Successfullty.", list.ToList());
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        [ActionMethod(ApiName = "delete portlet group role", UniqueName = "ellano_navigation_delete_portletgroup_role", MethodName = "deleteportletgrouprole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet group role", ParamName1 = "PortletGroupId", ParamName2 = "RoleId")]
        public ActionResponse DeleteGroupRole(ActionRequest request, long PortletGroupId, long RoleId)
        {
            // Deletes the group-role row for one group and role; a missing pair is reported as
            // success with "Deleted." and nothing is written.
            SelectRequest select = SelectRequest.FromRequest(request);
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                try
                {
                    PortletGroupRoleEntity _entity = null;
                    // The RoleId filter is set first and GetGroupRoles ANDs the group id onto it,
                    // so response holds at most the rows for this exact pair.
                    Exp exp = Exp.Eq(PortletGroupRole.Property.RoleId.ToString(), RoleId);
                    select.Filter(exp);
                    SelectResponse<List<PortletGroupRole>> response = GetGroupRoles(select, PortletGroupId);
                    if (response.Result.Count == 0)
                    {
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    }
                    else
                    {
                        // Only the first matching row is removed; any further rows for the same
                        // pair stay.
                        long id = response.Result[0].PortletGroupRoleId;
                        _entity = _repository.Get<PortletGroupRoleEntity>(select, id);
                        // statusid is changed only on the loaded entity; Delete receives just the
                        // id.
                        _entity.statusid = 3;
                        _repository.Delete<PortletGroupRoleEntity>(request, id);
                    }
                    if (transaction.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception ex)
                {
                    // Errors roll back a local transaction and return code "400" with the
                    // exception message in the detail list.
                    if (transaction.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse.CreateErrorResponse("400", "There is error is deleting group role", new List<string> { ex.Message });
                }
            }
            return ActionResponse.CreateSuccessResponse("Portlet permission removed successfully");
        }

        /// <summary>
        /// DeletePortlet uses this to refuse deleting a portlet that still has widgets.
        /// </summary>
        public SelectResponse<List<PortletWidget>> GetWidgets(SelectRequest request, long PortletId)
        {
            Exp exp = Exp.Eq(PortletWidget.Property.PortletId.ToString(), PortletId);
            request.Filter(exp);
            return GetList<PortletWidget>(request);
        }

        [ActionMethod(ApiName = "delete portlet role", UniqueName = "ellano_navigation_delete_portlet_role", MethodName = "portletroles", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet role", ParamName1 = "portletid", ParamName2 = "roleid")]
        public ActionResponse DeletePortletRole(ActionRequest request, long PortletId, long RoleId)
        {
            // Same shape as DeleteGroupRole, but for a portlet's role row; an absent portlet and
            // role pair returns "Deleted." without writing.
            SelectRequest select = SelectRequest.FromRequest(request);
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                try
                {
                    // RoleId is filtered first and GetPortletRoles ANDs the PortletId onto it.
                    Exp exp = Exp.Eq("RoleId", RoleId);
                    select.Filter(exp);
                    SelectResponse<List<PortletRole>> response = GetPortletRoles(select, PortletId);
                    if (response.Result.Count == 0)
                    {
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    }
                    else
                    {
                        long pid = response.Result[0].PortletRoleId;
                        PortletRoleEntity _entity = _repository.Get<PortletRoleEntity>(select, pid);
                        _entity.statusid = 3;
                        // The statusid change is saved before the delete so both writes happen
                        // inside the same transaction.
                        _repository.Save(request, _entity);
                        _repository.Delete<PortletRoleEntity>(request, pid);
                    }
                    if (transaction.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception ex)
                {
                    if (transaction.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse.CreateErrorResponse("400", "There is an error while deleting portlet role", new List<string> { ex.Message });
                }
            }
            return ActionResponse.CreateSuccessResponse("Portlet permission removed successfully");
        }

        [ActionMethod(ApiName = "delete portlet stage", UniqueName = "ellano_navigation_delete_portlet_stage", MethodName = "removeportletstage", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "delete portlet stage")]
        public ActionResponse DeletePortletStage(ActionRequest request, Requests.PortletStage Obj)
        {
            // Stage removal here is a status change only: the row is saved with statusid 3 and
            // kept, so GetPortletStages still returns it.
            SelectRequest select = SelectRequest.FromRequest(request);
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                try
                {
                    // Filters on the StageId column with the request's Portlet_StageId, then
                    // GetPortletStages ANDs the PortletId onto it.
                    Exp exp = Exp.Eq("StageId", Obj.Portlet_StageId);
                    select.Filter(exp);
                    SelectResponse<List<PortletStage>> response = GetPortletStages(select, Obj.PortletId);
                    if (response.Result.Count == 0)
                    {
                        return ActionResponse.CreateSuccessResponse("Deleted.");
                    }
                    else
                    {
                        // Only the first matching stage row is changed.
                        long psid = response.Result[0].PortletStageId;
                        PortletStageEntity _entity = _repository.Get<PortletStageEntity>(select, psid);
                        _entity.statusid = 3;
                        _repository.Save(request, _entity);
                    }
                    if (transaction.StartedLocal)
                        request.CommitTransaction();
                }
                catch (Exception ex)
                {
                    if (transaction.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse.CreateErrorResponse("", "getting error while processing.");
                }
            }
            return ActionResponse.CreateSuccessResponse("portlet stage removed successfully");
        }

        /// <summary>
        /// Assigned User Portlets.
        /// 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SelectResponse<List<UserPortlet>> GetAssignedUserPortlets(SelectRequest request, long UserId)
        {
            // A fresh request is built so the UserId filter does not leak into the caller's
            // request, which is used unchanged for the portlet list below.
            SelectRequest obj = SelectRequest.FromRequest(request);
            Exp exp = Exp.Eq(UserPortlet.Property.UserId.ToString(), UserId);
            obj.Filter(exp);

            #region
            // All of the user's UserPortlet rows; with none, the method returns an empty list
            // without fetching portlets.
            SelectResponse<List<UserPortlet>> response = GetList<UserPortlet>(obj);
            List<UserPortlet> list = response.Result;
            //Assign Portlet Id from Portlets and Portlet Index from user portlets. Assign user id from user portlets.
            List<UserPortlet> list1 = new List<UserPortlet>();
            if (list.Count > 0)
            {
                #region
                // Fetches portlets with the caller's original request and no extra filter, so the
                // join below drops user rows whose portlet is not in that result.
                List<Infos.Portlet> userPortlets = GetPortlets(request).Result;

                // Inner join on PortletId. For example user rows for portlets 2 and 5 against a
                // portlet list containing only 2 yield one entry for portlet 2; the name and
                // indexes come from the user row.
                list1 = userPortlets.Join(list,
                                Portlets => Portlets.PortletId,
                                UPortlets => UPortlets.PortletId,
                                (Portlets, UPortlets) => new UserPortlet
                                {
                                    PortletId = Portlets.PortletId,
                                    UserPortletId = UPortlets.UserPortletId,
                                    DisplayIndex = UPortlets.DisplayIndex,
                                    UserId = UPortlets.UserId,
                                    GroupableStatusId = UPortlets.GroupableStatusId,
                                    PortletName = UPortlets.PortletName
                                }).ToList();
                #endregion
            }

            // The joined list replaces the raw user rows in the same response object, so status
            // and message come from the user-portlet query.
            response.Result = list1;
            return response;
            #endregion
        }

        /// <summary>
        /// Get Dashboardportlet
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletName"></param>
        /// <param name="PortletGroupId"></param>
        /// <returns></returns>
        /// 
        public SelectResponse<Infos.Portlet> GetDashboardPortlet(SelectRequest request, string PortletName, long PortletGroupId)
        {
            // Finds a portlet by name inside one group; the fully qualified Property names refer
            // to the same Infos.Portlet type as elsewhere in this class.
            Exp exp = Exp.And(Exp.Eq(global::Ellano.Platform.Navigation.Infos.Portlet.Property.PortletName.ToString(), PortletName), Exp.Eq(global::Ellano.Platform.Navigation.Infos.Portlet.Property.PortletGroupId.ToString(), PortletGroupId));
            request.Filter(exp);
            return GetSingle<Infos.Portlet>(request);

        }

        [ActionMethod(ApiName = "get group roles", UniqueName = "ellano_navigation_get group roles", MethodName = "getportletgroupprole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get group roles", ParamName1 = "PortletGroupId")]
        public SelectResponse<List<PortletGroupRole>> GetGroupRoles(SelectRequest request, long PortletGroupId)
        {
            // ANDs the group id onto any filter already on the request; SaveGroupRole and
            // DeleteGroupRole set a RoleId filter first to find one group and role pair.
            var filter = request.Filter();
            if (request.Filter() != null)
            {
                filter &= Exp.Eq("PortletGroupId", PortletGroupId);
            }
            else
            {
                filter = Exp.Eq("PortletGroupId", PortletGroupId);
            }
            request.Filter(filter);
            return GetList<PortletGroupRole>(request);
        }

        /// <summary>
        /// Lists the line-of-business links of one portlet by filtering the LobPortlet view on
        /// PortletId.
        /// </summary>
        public SelectResponse<List<LobPortlet>> GetLobPortlets(SelectRequest srequest, long PortletId)
        {
            Exp exp = Exp.Eq(Infos.Portlet.Property.PortletId.ToString(), PortletId);
            srequest.Filter(exp);

            return GetList<LobPortlet>(srequest);

        }

        /// <summary>
        /// Combines the request's existing filter with RoleId and PortletId; CreatePortletLayout
        /// uses the result to skip roles already assigned.
        /// </summary>
        public SelectResponse<PortletRole> GetPortletRole(SelectRequest request, long RoleId, long PortletId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(PortletRole.Property.RoleId.ToString(), RoleId);
            exp &= Exp.Eq(PortletRole.Property.PortletId.ToString(), PortletId);
            request.Filter(exp);
            return GetSingle<PortletRole>(request);
        }

        /// <summary>
        /// Get Portlet Roles.
        /// </summary>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        [SelectMethod(ApiName = "get portlet roles", UniqueName = "ellano_navigation_get-portlet_roles", MethodName = "portletroles", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "get portlet roles list", ParamName1 = "portletid")]
        public SelectResponse<List<PortletRole>> GetPortletRoles(SelectRequest request, long PortletId)
        {
            // ANDs the PortletId onto the existing filter, so a caller that set a RoleId filter
            // first gets only that role's rows for the portlet.
            var filter = request.Filter();
            filter &= Exp.Eq(PortletRole.Property.PortletId.ToString(), PortletId);
            request.Filter(filter);
            return GetList<PortletRole>(request);
        }

        /// <summary>
        /// Get portlet
        /// </summary>
        /// <returns></returns>

        [SelectMethod(ApiName = "get Portlets", UniqueName = "ellano_navigation_portlets_get", MethodName = "getportlets", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlets")]
        public SelectResponse<List<Infos.Portlet>> GetPortlets(SelectRequest request)
        {

            // No filter is added; GetAssignedUserPortlets relies on this to join against all
            // portlets the request selects.
            return GetList<Infos.Portlet>(request);

        }

        /// <summary>
        /// Get stages of a portlet
        /// </summary>
        /// <param name="PortletId"></param>
        /// <returns></returns>

        [SelectMethod(ApiName = "get Portlet stages", UniqueName = "ellano_navigation_portlets_getporletstages", MethodName = "getportletstages", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all portlet stages", ParamName1 = "portletid")]
        public SelectResponse<List<PortletStage>> GetPortletStages(SelectRequest request, long PortletId)
        {
            // Returns every stage row of the portlet, whatever its statusid; the stage-aware
            // GetPortlets checks StatusId itself.
            var filter = request.Filter();
            filter &= Exp.Eq(PortletStage.Property.PortletId.ToString(), PortletId);
            request.Filter(filter);
            return GetList<PortletStage>(request);
        }

        /// <summary>
        /// Get Portlet Stage
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <param name="stageid"></param>
        /// <returns></returns>
        public SelectResponse<PortletStage> GetPortletStage(SelectRequest request, long PortletId, long stageid)
        {
            // Matches one stage row by PortletId and the Portlet_StageId column; SavePortletStage
            // and CreatePortletLayout use it to reuse an existing row.
            var filter = request.Filter();
            filter &= Exp.Eq(PortletStage.Property.PortletId.ToString(), PortletId);
            filter &= Exp.Eq(PortletStage.Property.Portlet_StageId.ToString(), stageid);
            request.Filter(filter);
            return GetSingle<PortletStage>(request);
        }

        /// <summary>
        /// Get a list of ungrouped dashboard portlets
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SelectResponse<List<Infos.Portlet>> GetUngroupedDashboardPortlets(SelectRequest request)
        {
            // Ungrouped dashboard portlets are those with InstalledAppId 0 and PortletGroupId 0,
            // the state DeleteGroup leaves portlets in.
            Exp exp = Exp.And(Exp.Eq("InstalledAppId", 0), Exp.Eq("PortletGroupId", 0));
            request.Filter(exp);
            return GetList<Infos.Portlet>(request);

        }

        [SelectMethod(ApiName = "get Ungrouped Portlet", UniqueName = "ellano_navigation_portlets_ungroups_get", MethodName = "ungrouped", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "Get the list of all ungroups portlet ")]
        public SelectResponse<List<Infos.Portlet>> GetUngroupedPortlets(SelectRequest request)
        {
            // Same filter as GetUngroupedDashboardPortlets, exposed as a select method.
            Exp exp = Exp.And(Exp.Eq("InstalledAppId", 0), Exp.Eq("PortletGroupId", 0));
            request.Filter(exp);
            return GetList<Infos.Portlet>(request);

        }

        /// <summary>
        /// Finds the single UserPortlet row for a portlet and user; UnGroupUserPortlet and
        /// ReorderUserPortlets use it to decide between insert and update.
        /// </summary>
        public SelectResponse<Infos.UserPortlet> GetUserPortlet(SelectRequest request, long PortletId, long UserId)
        {
            Exp exp = Exp.And(Exp.Eq("PortletId", PortletId), Exp.Eq("UserId", UserId));
            request.Filter(exp);
            return GetSingle<Infos.UserPortlet>(request);

        }

        /// <summary>
        /// Lists every UserPortlet row for the user with no join against portlets.
        /// </summary>
        public SelectResponse<List<Infos.UserPortlet>> GetUserPortlets(SelectRequest request, long UserId)
        {
            Exp exp = Exp.Eq(Infos.UserPortlet.Property.UserId.ToString(), UserId);
            request.Filter(exp);
            return GetList<Infos.UserPortlet>(request);
        }

        /// <summary>
        /// Edit Layout - ReGroup User Portlets
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public ActionResponse<Infos.UserPortlet> ReGroupUserPortlet(ActionRequest request, Requests.UserPortlet obj)
        {
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                // Only TableName from these options is used by the update below.
                EntityOptions options = new EntityOptions();
                options.IsIdentity = false;
                options.IsNewEntity = false;
                options.PkColumn = obj.UserPortletId.ToString();
                options.TableName = "GalmelioNavigation_UserPortlets";
                // Sets GroupableStatusId to 1 on the row matching PortletId and UserId, not
                // UserPortletId; UnGroupUserPortlet writes 2 to the same rows.
                Update q = new Update(options.TableName)
                                .Value("GroupableStatusId", 1)
                                .Where(Exp.And(Exp.Eq("PortletId", obj.PortletId), Exp.Eq("UserId", obj.UserId)));
                ActionResponse response = _repository.Execute(request, q);
                if (response.Status == ResponseStatus.Failure)
                {
                    if (transaction.StartedLocal)
                        request.RollbackTransaction();
                    return ActionResponse<Infos.UserPortlet>.CreateErrorResponse("", "user portlet group can't be changed.");
                }

                if (transaction.StartedLocal)
                    request.CommitTransaction();

            }
            return ActionResponse<Infos.UserPortlet>.CreateSuccessResponse("user portlet group changed successfully.");
        }

        /// <summary>
        ///Rename Portlet Group based on GroupId
        /// </summary>
        /// <param name="request">Action Request Instance</param>
        /// <returns>ActionResponse PortletGroup with the result of the update</returns>
        [SelectMethod(ApiName = "rename portlet group", UniqueName = "ellano_navigation_rename_portletgroup", MethodName = "renamegroup", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "rename portlet group")]
        public ActionResponse<PortletGroup> RenameGroup(ActionRequest request, Requests.PortletGroup obj)
        {
            // Despite the name this also writes DisplayIndex; ViewAll, roles and portlet
            // membership are left as they are.
            PortletGroupEntity entity = null;
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                if (obj.PortletGroupId == 0)
                {
                    entity = new PortletGroupEntity();
                }
                else
                {
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);
                    entity = _repository.Get<PortletGroupEntity>(selectRequest, obj.PortletGroupId);
                }
                // For an existing group an unknown id leaves entity null and this line throws;
                // there is no catch in this method.
                entity.PortletGroupName = obj.PortletGroupName;
                entity.DisplayIndex = obj.DisplayIndex;
                _repository.Save(request, entity);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

            }
            return ActionResponse<PortletGroup>.CreateSuccessResponse("Group Updated Successfully");
        }

        /// <summary>
        /// Each portlet is updated on its own with no transaction opened here, so an exception
        /// stops the loop and the portlets already saved keep their new index.
        /// </summary>
        public ActionResponse ReOrderPortlets(ActionRequest request, List<Requests.Portlet> portletList)
        {
            foreach (Requests.Portlet obj in portletList)
            {
                try
                {
                    // A fresh request per portlet keeps filters from one lookup from affecting the
                    // next.
                    SelectRequest SRrequest = SelectRequest.FromRequest(request);
                    Exp exp = Exp.Eq("PortletId", obj.PortletId);
                    Infos.Portlet pInfo = new Infos.Portlet();
                    PortletEntity _entity = new PortletEntity();

                    // Ids that do not resolve are skipped; only PortletIndex is written.
                    _entity = _repository.Get<PortletEntity>(SRrequest, obj.PortletId);
                    if (_entity != null)
                    {
                        _entity.PortletIndex = obj.PortletIndex;
                        _repository.Save(request, _entity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            return ActionResponse.CreateSuccessResponse("Portlets re-arranged successfully");
        }

        /// <summary>
        /// Works on the calling user's rows: the user id comes from request.Identity, not from the
        /// items in portletList.
        /// </summary>
        public ActionResponse<UserPortlet> ReorderUserPortlets(ActionRequest request, List<Requests.UserPortlet> portletList)
        {
            foreach (Requests.UserPortlet obj in portletList)
            {
                try
                {
                    SelectRequest SRrequest = SelectRequest.FromRequest(request);
                    Exp exp = Exp.Eq(Infos.UserPortlet.Property.PortletId.ToString(), obj.PortletId);
                    SRrequest.Filter(exp);
                    Infos.Portlet pInfo = new Infos.Portlet();
                    UserPortletEntity _entity = new UserPortletEntity();

                    // Finds the UserPortlet row for this portlet and the current user; portlets
                    // with no row for the user are skipped.
                    SelectResponse<Infos.UserPortlet> upResp = GetUserPortlet(SRrequest, obj.PortletId, request.Identity.UserId);
                    // The entity is then loaded by its UserPortletId with a clean request so the
                    // filter set above does not apply to the Get.
                    _entity = upResp.Result == null ? null : _repository.Get<UserPortletEntity>(SelectRequest.FromRequest(request), upResp.Result.UserPortletId);
                    if (_entity != null)
                    {
                        _entity.DisplayIndex = obj.DisplayIndex;
                        _repository.Save(request, _entity);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return ActionResponse<UserPortlet>.CreateSuccessResponse("UserPortlets re-arranged successfully.");
        }

        /// <summary>
        /// Makes the set of line-of-business links of a portlet match the comma-separated lobs:
        /// links not listed are deleted and missing ones are added. A null lobs leaves all links
        /// unchanged.
        /// </summary>
        public ActionResponse<LobPortlet> SaveLobPortlets(ActionRequest request, long PortletId, string lobs)
        {
            LobPortletEntity entity = null;
            SelectResponse<LobPortlet> response = new SelectResponse<LobPortlet>();
            SelectRequest SRrequest = SelectRequest.FromRequest(request);
            Exp exp;
            try
            {
                using (RequestTransaction transaction = request.BeginTransaction())
                {
                    // Reads the current links of the portlet once, before any delete or insert.
                    exp = Exp.Eq(LobPortlet.Property.PortletId.ToString(), PortletId);
                    SRrequest.Filter(exp);
                    SelectResponse<List<LobPortlet>> portletlobresponse = GetList<LobPortlet>(SRrequest);
                    if (lobs != null)
                    {
                        string[] finallist = lobs.Split(',');
                        // Empty entries are dropped, so "2,4," becomes ["2", "4"].
                        finallist = finallist.Where(x => !string.IsNullOrEmpty(x)).ToArray();
                        var deleteList = new List<string>();
                        // Comparison is by text, LobId.ToString() against the list entry. With
                        // existing LobIds 1, 2 and 3 and lobs "2,4", the links for 1 and 3 are
                        // queued for deletion, 2 is kept and 4 is added below.
                        foreach (var item in portletlobresponse.Result)
                        {
                            var lobitem = finallist.Where(x => x == item.LobId.ToString()).Select(x => x).FirstOrDefault();
                            if (lobitem == null)
                            {
                                deleteList.Add(item.LobPortletId.ToString());
                            }
                        }
                        // Deletion is by LobPortletId, the link row's own id, not by LobId.
                        foreach(var lobid in deleteList)
                        {
                           _repository.Delete<LobPortletEntity>(request, Convert.ToInt64(lobid));

                        }

                        // Each entry is converted with Convert.ToInt64, so a non-numeric entry
                        // throws, is rethrown by the catch and leaves the local transaction
                        // uncommitted.
                        foreach (string lobid in finallist)
                        {
                            #region
                            entity = new LobPortletEntity();
                            // Checks whether the link already exists before inserting, so listed
                            // LobIds that are already linked are not inserted twice.
                            exp = Exp.And(Exp.Eq(LobPortlet.Property.PortletId.ToString(), PortletId), Exp.Eq(LobPortlet.Property.LobId.ToString(), Convert.ToInt64(lobid)));
                            SRrequest.Filter(exp);
                            response = GetSingle<LobPortlet>(SRrequest);
                            // An entry like "02" does not match LobId 2 as text, so the existing
                            // link is deleted above and then, since Convert gives 2 and the row is
                            // gone, inserted again here.
                            if (response.Result == null)
                            {
                                entity.PortletId = PortletId;
                                entity.LobId = Convert.ToInt64(lobid);
                                _repository.Save(request, entity);
                            }
                            #endregion
                        }
                    }

                    if (transaction.StartedLocal)
                        request.CommitTransaction();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ActionResponse<LobPortlet>.CreateSuccessResponse("Lob Portlets Saved Successfully");

        }
        [ActionMethod(ApiName = "save group role", UniqueName = "ellano_navigation_save_group_role", MethodName = "saveportletgrouprole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save group role")]
        public ActionResponse<PortletGroupRole> SaveGroupRole(ActionRequest request, Requests.PortletGroupRole obj)
        {
            // Upserts a group-role row keyed by PortletGroupId and RoleId. No transaction is
            // opened here, so it runs in whatever transaction the request already has.
            PortletGroupRoleEntity _entity = null;
            SelectRequest sel = SelectRequest.FromRequest(request);

            // RoleId is filtered first; GetGroupRoles then ANDs the group id onto it.
            Exp exp = Exp.Eq(PortletGroupRole.Property.RoleId.ToString(), obj.RoleId);
            sel.Filter(exp);
            var responseforgrouprole = GetGroupRoles(sel, obj.PortletGroupId);
            // An existing pair is reloaded and updated, so calling this twice for the same group
            // and role changes IsExclude rather than adding a row.
            if (responseforgrouprole.Result.Count > 0)
                _entity = _repository.Get<PortletGroupRoleEntity>(sel, responseforgrouprole.Result[0].PortletGroupRoleId);
            else
            {
                _entity = new PortletGroupRoleEntity();
                _entity.__IsNewEntity = true;
            }

            // Group and role are written again even for an existing row, which keeps them equal to
            // the lookup keys.
            _entity.PortletGroupId = obj.PortletGroupId;
            _entity.RoleId = obj.RoleId;
            _entity.IsExclude = obj.IsExclude;
            _repository.Save(request, _entity);
            // The returned object is built from the entity after Save, so PortletGroupRoleId is
            // the entity's __Id.
            PortletGroupRole pgRole = new PortletGroupRole();
            pgRole.PortletGroupRoleId = _entity.__Id;
            pgRole.RoleId = _entity.RoleId;
            pgRole.PortletGroupId = _entity.PortletGroupId;
            pgRole.IsExclude = _entity.IsExclude;

            return ActionResponse<PortletGroupRole>.CreateSuccessResponse("Portlet Permission saved successfully", pgRole);

        }
        [ActionMethod(ApiName = "save portlet role", UniqueName = "ellano_navigation_saveportletrole", MethodName = "saveportletrole", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet role")]
        public ActionResponse<PortletRole> SavePortletRole(ActionRequest request, Requests.PortletRole obj)
        {
            // Upserts a portlet-role row keyed by PortletId and RoleId, inside its own transaction
            // when none is open.
            PortletRoleEntity _entity = null;
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                SelectRequest sel = SelectRequest.FromRequest(request);
                Exp exp = Exp.Eq(PortletRole.Property.RoleId.ToString(), obj.RoleId);
                sel.Filter(exp);
                var resp = GetPortletRoles(sel, obj.PortletId);
                // Reuses the first existing row for this portlet and role, so a second call
                // updates IsExclude instead of inserting.
                if (resp.Result.Count > 0)
                    _entity = _repository.Get<PortletRoleEntity>(sel, resp.Result[0].PortletRoleId);
                else
                {
                    _entity = new PortletRoleEntity();
                    _entity.__IsNewEntity = true;
                }

                _entity.PortletId = obj.PortletId;
                _entity.RoleId = obj.RoleId;
                _entity.IsExclude = obj.IsExclude;
                _repository.Save(request, _entity);

                if (transaction.StartedLocal)
                    request.CommitTransaction();

            }
            // The response is built after the transaction scope from the saved entity, so
            // PortletRoleId is the entity's __Id.
            PortletRole plResp = new PortletRole();
            plResp.PortletRoleId = _entity.__Id;
            plResp.RoleId = _entity.RoleId;
            plResp.PortletId = _entity.PortletId;
            plResp.IsExclude = _entity.IsExclude;
            return ActionResponse<PortletRole>.CreateSuccessResponse("Portlet Permission saved successfully", plResp);
        }
        [ActionMethod(ApiName = "save portlet stage", UniqueName = "ellano_navigation_saveportletstage", MethodName = "saveportletstage", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "save portlet stage")]
        public ActionResponse<PortletStage> SavePortletStage(ActionRequest request, Requests.PortletStage obj)
        {
            // Upserts a stage row keyed by PortletId and Portlet_StageId and maps the Status flag
            // to statusid.
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                SelectRequest sel = SelectRequest.FromRequest(request);
                // Looks for an existing row before deciding between insert and update.
                var resp = GetPortletStage(sel, obj.PortletId, obj.Portlet_StageId);
                PortletStageEntity _entity = new PortletStageEntity();
                // An existing row overrides any PortletStageId sent by the caller, so the row
                // found by portlet and stage is the one updated.
                if (resp.Result != null)
                {
                    obj.PortletStageId = resp.Result.PortletStageId;
                }
                // PortletStageId 0 after the lookup means insert; a nonzero id that matches no row
                // would make the Get below return null and the next assignments throw.
                if (obj.PortletStageId == 0)
                {
                    _entity.__IsNewEntity = true;
                }
                else
                {
                    _entity = _repository.Get<PortletStageEntity>(sel, obj.PortletStageId);
                    _entity.__IsNewEntity = false;
                }
                // Status false stores statusid 3 and true stores statusid 1; the stage filter in
                // GetPortlets only counts rows with StatusId 1.
                if (obj.Status == false)
                {
                    _entity.statusid = 3;
                }
                else
                {
                    _entity.statusid = 1;
                }
                _entity.PortletId = obj.PortletId;
                _entity.Portlet_StageId = obj.Portlet_StageId;
                _repository.Save(request, _entity);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

            }
            return ActionResponse<PortletStage>.CreateSuccessResponse("Portlet Permission saved successfully");
        }

        [ActionMethod(ApiName = "set view to all stages", UniqueName = "ellano_navigation_setviewtoallstages", MethodName = "setviewtoallstages", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "set view to all stages", ParamName1 = "PortletId", ParamName2 = "ViewAll")]
        public ActionResponse SetViewToAllStages(ActionRequest request, long PortletId, bool Viewall)
        {

            // Toggles ViewAllStages on one portlet; with true, the stage-aware GetPortlets stops
            // checking the portlet's stage rows.
            PortletEntity entity = new PortletEntity();
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                SelectRequest selRequest = SelectRequest.FromRequest(request);
                entity = _repository.Get<PortletEntity>(selRequest, PortletId);
                // An unknown PortletId leaves entity null and this line throws to the caller.
                entity.ViewAllStages = Viewall;
                ActionResponse<PortletEntity> ra = _repository.Save<PortletEntity>(request, entity);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

                Infos.Portlet plt = new Infos.Portlet();
                plt.PortletId = entity.__Id;
                plt.ViewAllStages = entity.ViewAllStages;
                // Commit happens before this check, so the result reflects the saved entity: a
                // nonzero __Id returns the id and flag, a zero id returns code "1" "Failed".
                if (entity.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("Success", plt);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "Failed");
                }
            }

        }

        public ActionResponse SavePortletTrack(ActionRequest request, Requests.PortletTracking obj)
        {
            PortletTrackEntity _entity = null;

            // Records a portlet view with name, time, contact and portlet id, and returns the
            // stored record looked up by its id.
            SelectRequest selReq = SelectRequest.FromRequest(request);
            // When the identity has SecDataEnabled the stored name is suffixed, for example
            // "Sales" is stored as "Sales (Secondary)".
            if (((Request)selReq).Identity.SecDataEnabled)
                obj.PortletName += " (Secondary)";
            _entity = new PortletTrackEntity();
            _entity.PortletName = obj.PortletName;
            _entity.TrackTime = obj.TrackTime;
            _entity.ContactId = obj.ContactId;
            _entity.PortletId = obj.PortletId;
            // Written through _nsdbRepository rather than _repository, and outside any
            // RequestTransaction.
            _nsdbRepository.Save(request, _entity);

            // The lookup key is the entity's _id rendered as a string, which GetPortletTrack
            // matches against PortletTrackId.
            SelectResponse<PortletTracking> resp = GetPortletTrack(selReq, _entity._id.ToString());
            // The whole SelectResponse, not just its Result, is passed as the success payload.
            return ActionResponse.CreateSuccessResponse("PortletTrack saved successfully", resp);

        }

        public SelectResponse<PortletTracking> GetPortletTrack(SelectRequest request, string PortletTrackId)
        {
            // Combines the existing filter with the string PortletTrackId and passes the filtered
            // request straight to GetSingle.
            List<Infos.PortletTracking> list = new List<PortletTracking>();
            SelectRequest selReq = SelectRequest.FromRequest(request);
            Exp exp = request.Filter() & Exp.Eq("PortletTrackId", PortletTrackId);
            return GetSingle<PortletTracking>(request.Filter(exp));
        }
        /// <summary>
        /// Save UserPortlet
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public ActionResponse<Infos.UserPortlet> SaveUserPortlet(ActionRequest request, Requests.UserPortlet obj)
        {
            // Creates or updates one UserPortlet row from the request, overwriting all four stored
            // fields.
            AppIdentity id = request.Identity;
            SelectRequest select = SelectRequest.FromRequest(request);

            using (RequestTransaction transaction = request.BeginTransaction())
            {
                UserPortletEntity _entity = null;
                // UserPortletId 0 creates a new entity; otherwise the existing row is loaded and
                // explicitly marked as not new.
                if (obj.UserPortletId == 0)
                {
                    _entity = new UserPortletEntity();

                }
                else
                {
                    _entity = _repository.Get<UserPortletEntity>(select, obj.UserPortletId);
                    _entity.__IsNewEntity = false;
                }


                // UserId, DisplayIndex, PortletId and GroupableStatusId are all taken from the
                // request, so an update must send every field.
                _entity.UserId = obj.UserId;
                _entity.DisplayIndex = obj.DisplayIndex;
                _entity.PortletId = obj.PortletId;
                _entity.GroupableStatusId = obj.GroupableStatusId;
                _repository.Save(request, _entity);

                if (transaction.StartedLocal)
                    request.CommitTransaction();

                return ActionResponse<Infos.UserPortlet>.CreateSuccessResponse("Success");
            }

        }

        /// <summary>
        ///Set whether a Portlet Group is viewable by all, based on GroupId
        /// </summary>
        /// <param name="request">Action Request Instance</param>
        /// <returns>ActionResponse with the group id on success, or an error response</returns>
        [ActionMethod(ApiName = "set group as viewable", UniqueName = "ellano_navigation_setgroupasviewable", MethodName = "setgroupasviewable", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "set group as viewable", ParamName1 = "PortletGroupId", ParamName2 = "ViewAll")]
        public ActionResponse SetGroupAsViewable(ActionRequest request, long PortletGroupId, bool ViewAll)
        {
            // Sets the ViewAll flag of one portlet group, following the same load, change, save
            // and commit pattern as SetViewToAllStages.
            PortletGroupEntity entity = new PortletGroupEntity();
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                SelectRequest selRequest = SelectRequest.FromRequest(request);
                entity = _repository.Get<PortletGroupEntity>(selRequest, PortletGroupId);
                // An unknown group id leaves entity null and this line throws.
                entity.ViewAll = ViewAll;
                ActionResponse<PortletGroupEntity> ra = _repository.Save<PortletGroupEntity>(request, entity);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

                PortletGroup pltgrp = new PortletGroup();
                pltgrp.PortletGroupId = entity.__Id;
                // Only the group id is copied into the response; a zero __Id after save returns
                // code "1" "failed".
                if (entity.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("success.", pltgrp);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "failed");
                }
            }


        }
        [ActionMethod(ApiName = "update is trackable", UniqueName = "ellano_navigation_updateistrackable", MethodName = "updateistrackable", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "update is trackable")]
        public ActionResponse UpdateIsTrackable(ActionRequest request, Requests.Portlet obj)
        {
            // PortletId 0 skips the load, so a new PortletEntity with only IsTrackable set is
            // saved.
            PortletEntity _entity = _entity = new PortletEntity();
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                if (obj.PortletId != 0)
                {
                    // This SelectRequest is built on request.Transaction with the caller's
                    // identity, so the read runs on the action's open transaction.
                    SelectRequest selReq = new SelectRequest(request.Transaction);
                    selReq.Identity = request.Identity;
                    Exp exp = Exp.Eq(Infos.Portlet.Property.PortletId.ToString(), obj.PortletId);
                    selReq.Filter(exp);
                    _entity = _repository.Get<PortletEntity>(selReq, obj.PortletId);
                }
                // Only IsTrackable is changed on the loaded portlet before saving.
                _entity.IsTrackable = obj.IsTrackable;
                _repository.Save(request, _entity);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

            }
            return ActionResponse.CreateSuccessResponse("Portlet track setting saved successfully");
        }

        [ActionMethod(ApiName = "set portlet As viewable", UniqueName = "ellano_navigation_setportletAsviewable", MethodName = "setportletAsviewable", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "set portlet As viewable", ParamName1 = "PortletId", ParamName2 = "ViewAll")]
        public ActionResponse SetPortletAsViewable(ActionRequest request, long PortletId, bool ViewAll)
        {
            // The ViewAll argument is stored in IsMandatory, which the two-argument GetPortlets
            // treats as visible to every non-admin of the app unless a role excludes it.
            PortletEntity entity = new PortletEntity();
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                SelectRequest selRequest = SelectRequest.FromRequest(request);
                entity = _repository.Get<PortletEntity>(selRequest, PortletId);
                // An unknown PortletId makes entity null and this assignment throws.
                entity.IsMandatory = ViewAll;
                ActionResponse<PortletEntity> ra = _repository.Save<PortletEntity>(request, entity);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

                Infos.Portlet plt = new Infos.Portlet();
                plt.PortletId = entity.__Id;
                if (entity.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("success.", plt);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "failed");
                }
            }

        }

        public ActionResponse<Infos.UserPortlet> UnGroupUserPortlet(ActionRequest request, Requests.UserPortlet obj)
        {
            // With no existing row for the portlet and user, a row is written from the request;
            // with an existing row only GroupableStatusId is set to 2.
            SelectRequest selReq = SelectRequest.FromRequest(request);
            UserPortletEntity _entity = null;
            SelectResponse<Infos.UserPortlet> response = new SelectResponse<Infos.UserPortlet>();
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                // The existing-row check is by PortletId and UserId, not by UserPortletId.
                var resp = GetUserPortlet(selReq, obj.PortletId, obj.UserId);
                if (resp.Result == null)
                {
                    // if user portlet not exist in table then insert data into that table
                    #region
                    if (obj.UserPortletId == 0)
                    {
                        _entity = new UserPortletEntity();

                    }
                    else
                    {
                        SelectRequest select = SelectRequest.FromRequest(request);
                        _entity = _repository.Get<UserPortletEntity>(select, obj.UserPortletId);
                    }
                    _entity.PortletId = obj.PortletId;
                    _entity.UserId = obj.UserId;
                    _entity.GroupableStatusId = obj.GroupableStatusId;
                    _entity.DisplayIndex = obj.DisplayIndex;
                    _repository.Save(request, _entity);
                    #endregion
                }
                else
                {
                    #region
                    // Direct UPDATE on the user-portlet table; DisplayIndex and the request's
                    // GroupableStatusId are ignored on this path.
                    Update q = new Update("GalmelioNavigation_UserPortlets")
                                  .Value("GroupableStatusId", 2)
                                  .Where(Exp.And(Exp.Eq("PortletId", obj.PortletId), Exp.Eq("UserId", obj.UserId)));
                    _repository.Execute(request, q);
                    #endregion
                }
                if (transaction.StartedLocal)
                    request.CommitTransaction();

                return ActionResponse<Infos.UserPortlet>.CreateSuccessResponse("Portlet added to favorites");
            }
        }
        public ActionResponse<PortletTracking> UpdateTrackingStatus(ActionRequest request, Requests.PortletTracking obj)
        {
            // Updates only TrackTime of a tracking record, through _repository.
            PortletTrackEntity _entity = new PortletTrackEntity();
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                // The record is loaded by obj.PortletId used as its key; PortletId 0 saves a new
                // entity carrying only TrackTime.
                if (obj.PortletId != 0)
                {
                    SelectRequest selReq = SelectRequest.FromRequest(request);
                    Exp exp = Exp.Eq(Infos.Portlet.Property.PortletId.ToString(), obj.PortletId);
                    selReq.Filter(exp);
                    // A nonzero id that matches no record leaves _entity null and the TrackTime
                    // assignment throws.
                    _entity = _repository.Get<PortletTrackEntity>(selReq, obj.PortletId);
                }

                _entity.TrackTime = obj.TrackTime;
                _repository.Save(request, _entity);
                if (transaction.StartedLocal)
                    request.CommitTransaction();

            }
            return ActionResponse<PortletTracking>.CreateSuccessResponse("Portlet track setting saved successfully");
        }

        /// <summary>
        /// Import Dashboard portlets and groups from the configuration
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        /// 
        [ActionMethod(ApiName = "Import Dashboard", UniqueName = "ellano_navigation_apps_importdashboardportlets", MethodName = "importdashboardportlets", ModuleName = "apps", PackageName = "ellano", AppName = "platform", Description = "To Import Data", EnableLog = true)]
        public ActionResponse<List<string>> ImportDashboard(ActionRequest request, FileInfo FilePath)
        {
            // Reads a List of Providers.PortletGroup from the XML file, creates each group through
            // the dashboard manager and imports its portlets into that group.
            SelectRequest selectRequest = SelectRequest.FromRequest(request);
            List<string> failedresult = new List<string>();
            List<Providers.PortletGroup> objList = new List<Providers.PortletGroup>();
            // The serializer targets List<Providers.PortletGroup>, so the file's root must be the
            // list form produced by ExportDashboardPortlets.
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (StreamReader reader = new StreamReader(FilePath.FullName))
            {
                // An empty file returns code "1" "Please try again" without touching any data.
                if (reader.BaseStream.Length > 0)
                {
                    // DTD processing is prohibited and no XmlResolver is set, so the reader
                    // rejects DTDs and does not fetch external resources while parsing.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                        objList = (List<Providers.PortletGroup>)serializer.Deserialize(xmlReader);
                }
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "Please try again");
            }
            // Groups are created by the dashboard manager, not by SaveGroup in this class, and
            // then looked up by name here to get their id.
            IDashboardManager _dashboardManager = DependencyConfig.Resolve<IDashboardManager>();
            if (objList != null)
            {
                foreach (Providers.PortletGroup obj in objList)
                {
                    Requests.DashboardGroup request1 = new Requests.DashboardGroup()
                    {
                        DashboardGroupName = obj.PortletGroupName
                    };

                    // The dashboard request carries only the group name; display index, ViewAll
                    // and roles of the imported group are not set here.
                    var response = _dashboardManager.SaveGroup(request, request1);
                    // This lookup request is built with a null transaction and the caller's
                    // identity, so it does not run on the action's transaction.
                    SelectRequest selectRequest2 = new SelectRequest((IDbTransaction)null);
                    selectRequest2.Identity = request.Identity;
                    // A group name the lookup cannot find leaves Result null, and reading
                    // PortletGroupId below throws as soon as the group has a portlet.
                    SelectResponse<PortletGroup> groupResponse = GetPortletGroupsByName(selectRequest2, obj.PortletGroupName);

                    foreach (Providers.Portlet portlets in obj.DashboardPortlets)
                    {
                        // Each portlet is imported into the looked-up group with IsDuplicate
                        // false, so widget ids only change when the portlet carries an
                        // OldAppTitle.
                        failedresult = ImportAppPortlet(request, portlets, groupResponse.Result.PortletGroupId, false);
                    }
                }
            }
            // failedresult holds the list returned by the most recent ImportAppPortlet call.
            if (failedresult.Count > 0)
            {
                return ActionResponse<List<string>>.CreateErrorResponse("1", "Error");
            }
            else
            {
                return ActionResponse<List<string>>.CreateSuccessResponse("Dashboards Imported Successfully");
            }
        }

        /// <summary>
        /// Imports app portlets with no group (group id 0) and without duplication; the returned
        /// list is the one from the last portlet imported.
        /// </summary>
        public List<string> ImportAppPortlets(ActionRequest request, List<Providers.Portlet> objList)
        {
            List<string> failedresult = new List<string>();
            if (objList != null)
            {
                foreach (Providers.Portlet portlet in objList)
                {
                    failedresult = ImportAppPortlet(request, portlet, 0, false);
                }
            }
            return failedresult;

        }

        /// <summary>
        /// Converts one exported portlet into a PortletLayout, resolving role and stage names to
        /// ids, and applies it with CreatePortletLayout inside one transaction. Returns the
        /// layout's messages followed by failure entries of the form "name - message".
        /// </summary>
        public List<string> ImportAppPortlet(ActionRequest request, Providers.Portlet appportlet, long portletgroupid, bool IsDuplicate)
        {
            IEnumerable<string> result = new List<string>();
            List<string> failedList = new List<string>();
            // The transaction opened here is the outer one for all the SavePortlet, role, stage
            // and widget writes done by CreatePortletLayout.
            using (RequestTransaction transaction = request.BeginTransaction())
            {
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                if (appportlet != null)
                {
                    try
                    {
                        IIdentityManager _identityManager = DependencyConfig.Resolve<IIdentityManager>();
                        IAppManager _AppManager = DependencyConfig.Resolve<IAppManager>();
                        IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
                        List<Requests.PortletWidget> portletWidgetRequestList = new List<Requests.PortletWidget>();
                        List<Requests.PortletRole> portletRoleRequestList = new List<Requests.PortletRole>();
                        List<Requests.PortletStage> portletStageRequestList = new List<Requests.PortletStage>();
                        long InstalledAppId = 0;
                        long installedappid = 0;
                        // installedappid is only used for stage lookups by name; it is not passed
                        // into the layout.
                        if (!string.IsNullOrEmpty(appportlet.AppUniqueId))
                        {
                            // When duplicating, the old title inside AppUniqueId is replaced by
                            // the new one, for example OldAppTitle "crm", NewAppTitle "crm2" and
                            // AppUniqueId "crm_app" give "crm2_app".
                            if (IsDuplicate)
                            {
                                appportlet.AppUniqueId = appportlet.AppUniqueId.Replace(appportlet.OldAppTitle, appportlet.NewAppTitle);
                            }
                            // An AppUniqueId that matches no installed app gives installedappid 0,
                            // and stage lookups then run against app id 0.
                            var AppResponse = _AppManager.GetInstalledApp(selectRequest, appportlet.AppUniqueId);
                            installedappid = AppResponse.Result == null ? 0 : AppResponse.Result.InstalledAppId;
                        }
                        if (appportlet.PortletWidgets != null)
                        {
                            // Widget ids are rewritten whenever OldAppTitle is non-empty,
                            // independent of IsDuplicate.
                            foreach (Providers.PortletWidget widget in appportlet.PortletWidgets)
                            {
                                List<Requests.WidgetRole> widgetlist = new List<Requests.WidgetRole>();
                                List<Requests.WidgetStage> widgetstagelist = new List<Requests.WidgetStage>();
                                Requests.PortletWidget pw = new Requests.PortletWidget()
                                {
                                    ViewAll = widget.ViewAll,
                                    WidgetUniqueId = string.IsNullOrEmpty(appportlet.OldAppTitle) ? widget.WidgetUniqueKey.StaticKey : widget.WidgetUniqueKey.StaticKey.Replace(appportlet.OldAppTitle, appportlet.NewAppTitle),
                                    index = widget.Index
                                };
                                portletWidgetRequestList.Add(pw);
                                // Role names are resolved to ids here; a role name with no match
                                // is kept with RoleId 0.
                                if (widget.WidgetRoles != null && widget.WidgetRoles.Any() && widget.WidgetRoles.Count > 0)
                                {
                                    foreach (Providers.WidgetRole rolename in widget.WidgetRoles)
                                    {
                                        // Uses the IIdentityManager resolved locally in this
                                        // method, which hides the field of the same name.
                                        SelectResponse<global::Ellano.Platform.Membership.Infos.Role> roleresponse = _identityManager.GetRole(selectRequest, rolename.RoleName);

                                        Requests.WidgetRole role = new Requests.WidgetRole()
                                        {
                                            RoleName = rolename.RoleName,
                                            IsExclude = rolename.IsExclude,
                                            RoleId = roleresponse.Result == null ? 0 : roleresponse.Result.RoleId
                                        };
                                        widgetlist.Add(role);
                                    }
                                    pw.WidgetRoles = widgetlist;
                                }
                                if (widget.WidgetStages != null && widget.WidgetStages.Any() && widget.WidgetStages.Count > 0)
                                {
                                    foreach (Providers.WidgetStage stage in widget.WidgetStages)
                                    {
                                        // Widget stages are resolved by stage name within
                                        // installedappid; an unknown name gives Widget_StageId 0.
                                        var widgetstageresponse = _stageManager.GetStage(selectRequest, installedappid, stage.StageName);
                                        Requests.WidgetStage widgetstage = new Requests.WidgetStage()
                                        {
                                            Widget_StageId = widgetstageresponse.Result == null ? 0 : widgetstageresponse.Result.StageId
                                        };

                                        widgetstagelist.Add(widgetstage);
                                    }
                                    pw.WidgetStages = widgetstagelist;
                                }
                            }
                        }
                        // InstalledAppId here is the local that stays 0, so CreatePortletLayout
                        // resolves the app from AppUniqueId when one is present, or stores a
                        // dashboard portlet with app id 0 when it is empty.
                        Requests.PortletLayout port = new Requests.PortletLayout()
                        {
                            PortletName = appportlet.PortletName,
                            PortletGroupId = portletgroupid,
                            PortletIndex = appportlet.PortetIndex,
                            IsMandatory = appportlet.IsMandatory,
                            IsTrackable = appportlet.IsTrackable,
                            PortletWidgets = portletWidgetRequestList,
                            AppUniqueId = appportlet.AppUniqueId,
                            Widgets = appportlet.Widgets,
                            InstalledAppId = InstalledAppId,
                            OldAppTitle = appportlet.OldAppTitle,
                            NewAppTitle = appportlet.NewAppTitle

                        };

                        // Portlet roles are matched by name, as exported by GetExportedPortlets;
                        // unknown names get RoleId 0.
                        if (appportlet.PortletRoles != null && appportlet.PortletRoles.Any() && appportlet.PortletRoles.Count > 0)
                        {
                            foreach (Providers.PortletRole rolename in appportlet.PortletRoles)
                            {
                                // The Result is the role with this name, or null when none exists.
                                SelectResponse<Ellano.Platform.Membership.Infos.Role> rlresp = _identityManager.GetRole(selectRequest, rolename.RoleName);

                                Requests.PortletRole role = new Requests.PortletRole()
                                {
                                    RoleName = rolename.RoleName,
                                    IsExclude = rolename.IsExclude,
                                    RoleId = rlresp.Result == null ? 0 : rlresp.Result.RoleId
                                };
                                portletRoleRequestList.Add(role);
                            }
                            port.PortletRoles = portletRoleRequestList;

                        }

                        // Portlet stages are looked up by name in the resolved app; the StageId
                        // found becomes Portlet_StageId.
                        if (appportlet.PortletStages != null && appportlet.PortletStages.Any() && appportlet.PortletStages.Count > 0)
                        {
                            foreach (Providers.PortletStage stage in appportlet.PortletStages)
                            {

                                // A stage name not found in the app gives Portlet_StageId 0, which
                                // CreatePortletLayout then tries to fill from an existing portlet
                                // stage row.
                                var response = _stageManager.GetStage(selectRequest, installedappid, stage.StageName);
                                Requests.PortletStage portletstage = new Requests.PortletStage()
                                {
                                    StageName = stage.StageName,
                                    PortletName = stage.PortletName,
                                    Portlet_StageId = response.Result == null ? 0 : response.Result.StageId
                                };
                                portletStageRequestList.Add(portletstage);
                            }
                            port.PortletStages = portletStageRequestList;
                        }

                        // CreatePortletLayout rethrows its own exceptions, which are caught below
                        // and recorded as "Saving Failed".
                        ActionResponse<List<string>> response2 = (CreatePortletLayout(request, port, IsDuplicate));
                        // A failure response adds one entry combining the portlet name and the
                        // layout's message; success appends the layout's messages to result.
                        if (response2.Status == ResponseStatus.Failure)
                            failedList.Add(appportlet.PortletName + " - " + response2.Message);
                        else
                            result = result.Concat(response2.Result.ToList());
                        // The commit is skipped when any exception occurred, leaving the local
                        // transaction uncommitted when it is disposed.
                        if (transaction.StartedLocal)
                            request.CommitTransaction(false);
                    }
                    catch (Exception e)
                    {
                        // The exception detail is not kept; the entry only names the portlet.
                        failedList.Add(appportlet.PortletName + " - Saving Failed");
                    }
                }

            }
            // Failure entries always follow the success messages in the returned list.
            result = result.Concat(failedList.ToList());
            return result.ToList();
        }

        /// <summary>
        /// Export Dashboard portlets and portlet groups from the database
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [SelectMethod(ApiName = "Export DashboardPortlets", UniqueName = "ellano_navigation_apps_exportdashboardportlets", MethodName = "exportdashboardportlets", ModuleName = "apps", PackageName = "ellano", AppName = "platform", Description = "To Export Dashboard Portlets")]
        public object ExportDashboardPortlets(SelectRequest request)
        {
            // Builds one Providers.PortletGroup per portlet group, each with the exported portlets
            // of that group, and returns the list as an XML string.
            SelectRequest selRequest = SelectRequest.FromRequest(request);
            IAppManager _AppManager = DependencyConfig.Resolve<IAppManager>();
            SelectResponse<List<InstalledApp>> installedappresponse = _AppManager.GetInstalledApps(selRequest);
            List<Providers.Portlet> portletlist = new List<Providers.Portlet>();
            List<Providers.PortletGroup> groupList = new List<Providers.PortletGroup>();
            // Groups come from an unfiltered GetPortletGroups on a fresh request; with no groups
            // an empty list is serialized.
            SelectResponse<List<PortletGroup>> response = GetPortletGroups(selRequest);
            if (response.Result.Count != 0)
            {
                foreach (PortletGroup grp in response.Result)
                {
                    // Portlets are collected by group name, so two groups with the same name both
                    // receive the same portlets.
                    portletlist = ExportDashboardPortlets(request, grp.PortletGroupName);
                    Providers.PortletGroup portletGroup = new Providers.PortletGroup()
                    {
                        PortletGroupName = grp.PortletGroupName,
                        DashboardPortlets = portletlist
                    };
                    groupList.Add(portletGroup);
                }
            };

            // StringWriter reports UTF-16 as its encoding, so the serialized declaration carries
            // encoding="utf-16".
            string xmlString = "";
            using (StringWriter writer = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<Providers.PortletGroup>));
                serializer.Serialize(writer, groupList);
                xmlString = writer.ToString();
            }
            // Removing that attribute leaves a declaration without an encoding, so the returned
            // text makes no claim about its byte encoding.
            xmlString = xmlString.Replace(" encoding=\"utf-16\"", "");
            // Loading the string into an XmlDocument parses it, so malformed output throws here
            // instead of being returned.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            return new SelectResponse() { Result = doc.InnerXml };

        }

        /// <summary>
        /// Export All App Portlets from the database
        /// </summary>
        /// <param name="request">SelectRequest Instance</param>
        /// <returns>List of exported portlets</returns>
        public List<Providers.Portlet> ExportAppPortlets(SelectRequest request)
        {
            // Concatenates the exported portlets of every installed app into one list, app by app
            // in the order GetInstalledApps returns them.
            SelectRequest selRequest = SelectRequest.FromRequest(request);
            IEnumerable<Providers.Portlet> result = new List<Providers.Portlet>();
            IAppManager _AppManager = DependencyConfig.Resolve<IAppManager>();
            SelectResponse<List<InstalledApp>> installedappresponse = _AppManager.GetInstalledApps(selRequest);
            result = new List<Providers.Portlet>();
            // Apps with no exportable portlets add nothing to the result.
            foreach (InstalledApp app in installedappresponse.Result)
            {
                List<Providers.Portlet> appportlist = new List<Providers.Portlet>();
                Apps.Requests.InstalledApp ia = new Apps.Requests.InstalledApp()
                {
                    InstalledAppId = app.InstalledAppId,
                    AppProviderUniqueId = app.AppProviderUniqueId,
                    AppTitle = app.AppTitle,
                    RefId = app.RefId
                };
                long id = app.InstalledAppId;
                // The per-app export uses the role-filtered GetPortlets, so a non-admin caller
                // exports only the portlets visible to them.
                appportlist = ExportAppPortlets(request, id);
                if (appportlist.Count != 0)
                    result = result.Concat(appportlist.ToList());
            }
            result = result.ToList().Cast<Providers.Portlet>();
            return result.ToList();
        }


        /// <summary>
        /// Export the portlets of a dashboard group from the database
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletGroupName"></param>
        /// <returns></returns>
        public List<Providers.Portlet> ExportDashboardPortlets(SelectRequest request, string PortletGroupName)
        {
            // Any exception while exporting a group's portlets is caught and the list gathered so
            // far, empty when the lookup itself failed, is returned.
            SelectRequest selRequest = SelectRequest.FromRequest(request);
            List<Providers.Portlet> portletlist = new List<Providers.Portlet>();
            try
            {
                // Portlets of the group are selected by group name, matching what ImportDashboard
                // later uses to reattach them.
                SelectResponse<List<Infos.Portlet>> response = GetPortletsByGroupName(selRequest, PortletGroupName);
                if (response.Result.Count != 0)
                {
                    portletlist = GetExportedPortlets(selRequest, response);
                }
            }
            catch (Exception ex)
            {
                
            }
            return portletlist;
        }
        public List<Providers.Portlet> GetExportedPortlets(SelectRequest request, SelectResponse<List<Ellano.Platform.Navigation.Infos.Portlet>> portletinfo)
        {
            // Turns each portlet view into a Providers.Portlet with its widgets, widget roles and
            // stages, exported widget definitions, roles and stages. Roles and stages are exported
            // by name so ImportAppPortlet can resolve them again by name.
            SelectRequest selRequest = SelectRequest.FromRequest(request);
            List<Providers.Portlet> portletlist = new List<Providers.Portlet>();
            ILayoutManager _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            // A failure on one portlet is caught inside the loop, so that portlet is left out and
            // the rest are still exported.
            foreach (Ellano.Platform.Navigation.Infos.Portlet port in portletinfo.Result)
            {
                try
                {
                    // Widgets attached to this portlet, each exported with its row index and
                    // unique id.
                    SelectResponse<List<PortletWidget>> widgetInfo = _layoutManager.GetPortletWidgets(selRequest, port.PortletId, 0);
                    List<Providers.PortletWidget> portWidget = new List<Providers.PortletWidget>();
                    if (widgetInfo.Result.Count != 0)
                    {
                        foreach (Infos.PortletWidget ppw in widgetInfo.Result)
                        {
                            List<Providers.WidgetRole> widgetroleList = new List<Providers.WidgetRole>();
                            List<Providers.WidgetStage> widgetstageList = new List<Providers.WidgetStage>();
                            // Index comes from RowIndex and the key from UniqueId; on import
                            // ImportAppPortlet reads the key's StaticKey back as the widget id.
                            Providers.PortletWidget pWidget = new Providers.PortletWidget()
                            {
                                Index = ppw.RowIndex,
                                WidgetUniqueKey = new UniqueKey(ppw.UniqueId),
                                WidgetName = ppw.WidgetName,
                                ViewAll = ppw.ViewAll
                            };
                            portWidget.Add(pWidget);
                            
                            
                            // Widget roles are exported with role names; a null Result leaves
                            // WidgetRoles unset for that widget.
                            SelectResponse<List<WidgetRole>> widgetroleresponse = _layoutManager.GetWidgetRoles(selRequest, ppw.PortletWidgetId);
                            if (widgetroleresponse.Result != null)
                            {
                                foreach (WidgetRole wr in widgetroleresponse.Result)
                                {
                                    Providers.WidgetRole _wrole = new Providers.WidgetRole()
                                    {
                                        RoleName = wr.RoleName,
                                        IsExclude = wr.IsExclude,
                                        PortletName = wr.PortletName,
                                        WidgetName = wr.WidgetName,
                                        ViewAll = wr.ViewAll,
                                        UniqueId = wr.UniqueId
                                    };
                                    widgetroleList.Add(_wrole);
                                }
                                pWidget.WidgetRoles = widgetroleList;
                            }

                            // Widget stages are exported by name only, the same form
                            // ImportAppPortlet resolves through the stage manager.
                            SelectResponse<List<WidgetStage>> widgetstageresponse = _layoutManager.GetWidgetStages(selRequest, ppw.PortletWidgetId);
                            foreach (WidgetStage stage in widgetstageresponse.Result)
                            {
                                Providers.WidgetStage wstage = new Providers.WidgetStage()
                                {
                                    WidgetName = stage.WidgetName,
                                    StageName = stage.StageName
                                };
                                widgetstageList.Add(wstage);
                            }
                            pWidget.WidgetStages = widgetstageList;
                        }
                    }
                    // Full widget definitions belonging to the portlet, later fed to ImportWidgets
                    // on import.
                    List<Providers.Widget> widget = _layoutManager.ExportWidgets(selRequest, port.PortletId);
                    List<Providers.PortletRole> portRole = new List<Providers.PortletRole>();

                    // Portlet roles are exported by role name together with IsExclude.
                    SelectResponse<List<PortletRole>> resp = GetPortletRoles(selRequest, port.PortletId);
                    foreach (PortletRole pRole in resp.Result)
                    {
                        Providers.PortletRole portRoley = new Providers.PortletRole()
                        {
                            PortletName = pRole.PortletName,
                            RoleName = pRole.RoleName,
                            IsExclude = pRole.IsExclude
                        };
                        portRole.Add(portRoley);
                    }

                    List<Providers.PortletStage> portstage = new List<Providers.PortletStage>();
                    // Every stage row of the portlet is exported, including rows whose statusid
                    // marks them as removed.
                    SelectResponse<List<PortletStage>> resp2 = GetPortletStages(selRequest, port.PortletId);
                    foreach (PortletStage pstage in resp2.Result)
                    {
                        Providers.PortletStage pStage = new Providers.PortletStage()
                        {
                            PortletName = pstage.PortletName,
                            StageName = pstage.StageName
                        };
                        portstage.Add(pStage);
                    }

                    // The exported portlet carries no AppUniqueId, so on import the portlet's app
                    // is not resolved from this object unless one is added.
                    Providers.Portlet portobj = new Providers.Portlet()
                    {
                        PortletName = port.PortletName,
                        PortetIndex = port.PortletIndex,
                        PortletWidgets = portWidget,
                        IsMandatory = port.IsMandatory,
                        IsTrackable = port.IsTrackable,
                        Widgets = widget,
                        PortletRoles = portRole,
                        PortletStages = portstage,
                    };
                    portletlist.Add(portobj);
                }
                catch(Exception ex)
                {

                }
            }
            return portletlist;
        }

        public List<Providers.Portlet> ExportAppPortlets(SelectRequest request, long installedappid)
        {
            // Exports the portlets of one installed app; any exception yields the list gathered so
            // far, which is empty if the lookup failed.
            SelectRequest selRequest = SelectRequest.FromRequest(request);
            ILayoutManager _layoutManager = DependencyConfig.Resolve<ILayoutManager>();

            List<Providers.Portlet> portletlist = new List<Providers.Portlet>();
            try
            {
                
                // Uses the two-argument GetPortlets, so results follow the caller's role
                // visibility and are sorted by PortletIndex.
                SelectResponse<List<Infos.Portlet>> response = GetPortlets(selRequest, installedappid);
                if (response.Result.Count != 0)
                {
                    portletlist = GetExportedPortlets(selRequest, response);
                }
            }
            catch (Exception ex)
            {
                
            }
            return portletlist;

            

        }
        #endregion
    }
}
