/*
 * Imports permission sets from an XML file, queries installed apps in several ways, runs a
 * database procedure in the background and renumbers the display order of apps. Most query methods
 * read the SelectRequest's current filter, AND one more condition onto it and store it back on the
 * request before the shared list or single fetch. The request object therefore carries filter
 * state between calls, and a method that reuses one request for several fetches has to restore the
 * filter each time. The import and the procedure runner also report their outcome to the
 * requesting user by notification or reminder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Helpers;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Reminders.Enums;
using Task = System.Threading.Tasks.Task;
using File = Ellano.Core.Helpers.Files.Infos.File;
using App = Ellano.Platform.Apps.Infos.InstalledApp;
using System.Threading.Tasks;
using Ellano.Platform.Permissions.Providers;

namespace Ellano.Platform.Apps.Managers
{

    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        /// <summary>
        /// Deserializes the file into a list of permissions, saves them through
        /// SaveAppPermissionsAsync, then sends the user one notification. The subject names the
        /// elapsed time on success or partial success. An Info status, meaning partial errors, is
        /// still returned to the caller as a success response carrying the save result; only Error
        /// is returned as an error.
        /// </summary>
        public async Task<ActionResponse<string>> ImportAppPermissionsAsync(ActionRequest request, File FilePath)
        {
            List<Ellano.Platform.Permissions.Providers.Permissions> Permissions = new List<Ellano.Platform.Permissions.Providers.Permissions>();
            ActionResponse<string> res = new ActionResponse<string>();
            long startTime = DateTime.Now.Ticks;
            string msg = string.Empty;
            string subject = string.Empty;
            // The serializer is built from the runtime type of the empty list, so the XML root
            // must describe a List of Permissions.
            var serializer = new XmlSerializer(Permissions.GetType());
            try
            {
                using (var reader = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
                {
                    // An empty file is rejected before deserializing; this path notifies the user
                    // itself and returns "404" early, so the shared notification at the end is not
                    // reached.
                    if (reader.BaseStream.Length == 0)
                    {
                        subject = "Permissions Import Failed !";
                        msg = "Error : Please select valid file";
                        await notifyUserAsync(request, subject, msg);
                        return ActionResponse<string>.CreateErrorResponse("404", "Please select valid file");
                    }
                    // Any malformed XML throws here and is handled by the catch below, which turns
                    // it into a "417" error response.
                    Permissions = (List<Ellano.Platform.Permissions.Providers.Permissions>)serializer.Deserialize(reader);
                }
                // The elapsed time includes both reading the file and saving, because startTime
                // was taken before the stream was opened.
                res = await SaveAppPermissionsAsync(request, Permissions);
                var span = TimeSpan.FromTicks(DateTime.Now.Ticks - startTime);
                if (res.Status == ResponseStatus.Error)
                {
                    subject = "Permissions Import Failed !";
                    msg = "Error : " + res.Message;
                }
                else if (res.Status == ResponseStatus.Info)
                {
                    // For example, a save that took 2.5 seconds gives a subject ending in
                    // "00:00:02.5000000", from TimeSpan.ToString.
                    subject = "Permissions Imported with partial errors ! in - " + span.ToString();
                    var errString = string.Join(";", new[] { res.Result });
                    msg = "Errors : " + errString;
                }
                else
                {
                    subject = "Permissions Import Successfully in - " + span.ToString();
                    msg = res.Status.ToString();
                }
            }
            catch (Exception ex)
            {
                // The message includes the stack trace, so the user's notification holds full
                // exception detail while the response carries only the exception message.
                subject = "Permissions Import Failed ! ";
                msg = "Exception : " + ex.Message + "\n" + ex.StackTrace;
                res = ActionResponse<string>.CreateErrorResponse("417", ex.Message);
            }
            // Each path except the empty-file return reaches this single notification call.
            await notifyUserAsync(request, subject, msg);
            if (res.Status == ResponseStatus.Error) return res;
            return ActionResponse<string>.CreateSuccessResponse("Permissions imported successfully", res.Result);
        }

        [SelectMethod(ApiName = "Get Installed Apps", AppName = "platform", Description = "Get Apps from InstalledApps", UniqueName = "ellano_navigation_apps_installedapps_get", MethodName = "getinstalledapps", ModuleName = "apps", PackageName = "ellano")]
        public async Task<SelectResponse<List<App>>> GetInstalledAppsAsync(SelectRequest request)
        {
            return await GetListAsync<App>(request);
        }

        [SelectMethod(ApiName = "Get Installed App", AppName = "platform", Description = "Get InstalledApp", UniqueName = "ellano_navigation_apps_installedapp_get", MethodName = "getinstalledapp", ModuleName = "apps", PackageName = "ellano", ParamName1 = "id")]
        public async Task<SelectResponse<App>> GetInstalledAppAsync(SelectRequest request, long InstalledAppId)
        {
            // The id condition is ANDed onto whatever filter the caller already set, so an app
            // outside that filter gives no result.
            var exp = request.Filter();
            exp &= Exp.Eq(App.Property.InstalledAppId.ToString(), InstalledAppId);
            request.Filter(exp);
            return await GetSingleAsync<App>(request);
        }

        [SelectMethod(ApiName = "Get AllApps", AppName = "platform", Description = "Get AllApps", UniqueName = "ellano_navigation_apps_getallappsbyindex", MethodName = "getallapps", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
        public async Task<SelectResponse<List<App>>> GetAllAppsbyindexAsync(SelectRequest request, long installedappid)
        {
            // The caller's filter is read but then replaced by the OR condition, so only the app
            // itself and its direct children are selected.
            var exp = request.Filter();
            var e1 = Exp.Eq(App.Property.ParentAppId.ToString(), installedappid);
            var e2 = Exp.Eq(App.Property.InstalledAppId.ToString(), installedappid);
            var condition = Exp.Or(e1, e2);
            request.Filter(condition);
            var appsinfo = await GetListAsync<App>(request);
            // Sorting by AppIndex is done in memory after the fetch, so it applies to the returned
            // page only.
            appsinfo.Result = appsinfo.Result.OrderBy(x => x.AppIndex).ToList();
            return appsinfo;
        }

        /// <summary>
        /// Returns the direct children of parentappid, narrowed by any filter already on the
        /// request.
        /// </summary>
        [SelectMethod(ApiName = "Get Childs", AppName = "platform", Description = "Get Childs", UniqueName = "ellano_navigation_apps_getchilds", MethodName = "getchilds", ModuleName = "apps", PackageName = "ellano", ParamName1 = "parentid")]
        public async Task<SelectResponse<List<App>>> GetchildsAsync(SelectRequest request, long parentappid)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(App.Property.ParentAppId.ToString(), parentappid);
            request.Filter(exp);
            return await GetListAsync<App>(request);
        }

        /// <summary>
        /// Collects the app's neighbourhood: its parent, its siblings and its children, minus the
        /// app itself, all active. For an app 7 with parent 3, children 8 and 9, and sibling 4
        /// under parent 3, the result is 3, 4, 8 and 9.
        /// </summary>
        [SelectMethod(ApiName = "Get ChildApps", AppName = "platform", Description = "Get Childapps", UniqueName = "ellano_navigation_apps_getchildapps", MethodName = "getchildapps", ModuleName = "apps", PackageName = "ellano", ParamName1 = "parentid")]
        public async Task<SelectResponse<List<App>>> GetChildAppsAsync(SelectRequest request, long ParentId)
        {
            var exp = request.Filter();
            List<App> installedApps = new List<App>();
            // q2 yields the ParentAppId of the given app, which is its parent's id.
            Exp e2 = Exp.Eq(App.Property.InstalledAppId.ToString(), ParentId);
            var q2 = new Select("ellano_installedapps")
                .Columns(App.Property.ParentAppId.ToString())
                .Where(e2);

            // q3 yields the parent's own InstalledAppId if that parent exists as a row; for a
            // top-level app with parent 0 it matches only a row whose id is 0.
            Exp e3 = Exp.In(App.Property.InstalledAppId.ToString(), q2);
            var q3 = new Select("ellano_installedapps")
            .Columns(App.Property.InstalledAppId.ToString())
               .Where(e3);
            // e5 matches the siblings, the apps whose parent is that same parent.
            Exp e5 = Exp.In(App.Property.ParentAppId.ToString(), q3);
            // e1 matches the app itself and its direct children.
            Exp e1 = Exp.Eq(App.Property.InstalledAppId.ToString(), ParentId) | Exp.Eq(App.Property.ParentAppId.ToString(), ParentId);


            Exp e4 = e1 | e5;
            var q1 = new Select("ellano_installedapps")
                .Columns(App.Property.InstalledAppId.ToString())
                .Where(e4);

            // The union adds the parent id from q2 to the ids from q1, so the parent is included
            // even though e4 does not match it.
            var finalquery = q1.Union(q2);
            exp &= Exp.In(App.Property.InstalledAppId.ToString(), finalquery);


            // The given app is removed here, even though e1 selected it.
            exp &= !Exp.Eq(App.Property.InstalledAppId.ToString(), ParentId);
            exp &= Exp.Eq(App.Property.AppStatusId.ToString(), (int)Enums.AppStatus.Active);

            request.Filter(exp);
            SelectResponse<List<App>> result = await GetListAsync<App>(request);
            // Admins see every app found; other users lose any app that has an ExcludeRoles
            // setting unless they hold full access to that setting's permission.
            if (!request.Identity.IsAdmin)
            {
                if (installedApps == null)
                {
                    installedApps = new List<App>();
                }
                foreach (App installapp in result.Result)
                {
                    var excludeRoleSetting = await GetAppPermissionBySettingNameAsync(request, installapp.InstalledAppId, Enums.SettingType.ExcludeRoles.ToString());
                    if (excludeRoleSetting.Result != null)
                    {
                        // The request's AppPermissionId is overwritten for each checked app and
                        // keeps the last value after this method returns.
                        request.AppPermissionId = excludeRoleSetting.Result.AppPermissionId;
                        PermissionLevel permission = await CheckPermissionAsync(request);
                        if (permission == PermissionLevel.FullAccess)
                        {
                            installedApps.Add(installapp);
                        }
                    }
                    else
                    {
                        installedApps.Add(installapp);
                    }
                }
                result.Result = installedApps;
            }
            return result;
        }

        [SelectMethod(ApiName = "Get InstalledAppId", AppName = "platform", Description = "Get InstalledAppId", UniqueName = "ellano_navigation_apps_getinstalledappid", MethodName = "getinstalledappid", ModuleName = "apps", PackageName = "ellano", ParamName1 = "uniqueid")]
        public async Task<SelectResponse<App>> GetInstalledAppAsync(SelectRequest request, string UniqueId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(App.Property.UniqueId.ToString(), UniqueId);
            request.Filter(exp);
            return await GetSingleAsync<App>(request);
        }

        [SelectMethod(ApiName = "get apps by appgroupid", AppName = "platform", Description = "get apps by appgroupid", UniqueName = "ellano_platform_apps_getbygroup", MethodName = "getappsbygroup", ModuleName = "apps", PackageName = "ellano", ParamName1 = "appgroupid")]
        public async Task<SelectResponse<List<App>>> GetInstalledAppsAsync(SelectRequest request, long AppGroupId)
        {
            // An id of 0 means no group filter; a nonzero id replaces the caller's filter instead
            // of ANDing with it.
            if (AppGroupId != 0)
                request.Filter(Exp.Eq(App.Property.AppGroupId.ToString(), AppGroupId));
            return await GetListAsync<App>(request);
        }

        [SelectMethod(ApiName = "Get UserApps by groupid", AppName = "platform", Description = "app group id is required", UniqueName = "ellano_navigation_userapps_get", MethodName = "GetUserApps", ModuleName = "apps", PackageName = "ellano", ParamName1 = "appgroupid")]
        public async Task<SelectResponse<List<App>>> GetInstalledAppsByAppGroupIdAsync(SelectRequest request, long AppGroupId)
        {
            // Reads the installed-app ids linked to the group in ellano_userapps, then fetches
            // each app one by one and copies a subset of its fields into a new App.
            long GroupId = AppGroupId;
            SelectResponse<List<App>> response = new SelectResponse<List<App>>();
            List<App> userappList = new List<App>();
            App model = new App();
            Select query = new Select("ellano_userapps")
                          .Columns("installedappid");
            query.Where("appgroupid", AppGroupId);
            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("@appgroupid", AppGroupId));
            var dt = await GetDataTableAsync(request, query, parameters);
            // The filter is captured once so each per-app lookup starts from the same base.
            var baseFilter = request.Filter();
            if (dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow item in dt.Rows)
                {
                    long AppId = Convert.ToInt64(item["InstalledAppId"].ToString());
                    if (AppId != 0)
                    {
                        // GetInstalledAppAsync ANDs its id onto the request filter; without this
                        // reset the second lookup would require both ids at once and match
                        // nothing.
                        request.Filter(baseFilter);
                        var userappdata = await GetInstalledAppAsync(request, AppId);
                        // Only display fields, ids and the group id are copied; other properties
                        // of the app stay at their defaults.
                        model = new App()
                        {
                            InstalledAppId = userappdata.Result.InstalledAppId,
                            AppTitle = userappdata.Result.AppTitle,
                            IconName = userappdata.Result.IconName,
                            Description = userappdata.Result.Description,
                            AppColor = userappdata.Result.AppColor,
                            RefId = userappdata.Result.RefId,
                            BgColor = userappdata.Result.BgColor,
                            AppImage = userappdata.Result.AppImage,
                            AppGroupId = userappdata.Result.AppGroupId
                        };
                        userappList.Add(model);
                    }
                }
            }
            response.Result = userappList;
            return response;
        }
        [SelectMethod(ApiName = "Get Installed Apps", AppName = "platform", Description = "Get Apps from InstalledApps", UniqueName = "ellano_navigation_apps_installedapps_getinstalledappsbyids", MethodName = "getinstalledappsbyids", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappsids")]
        public async Task<SelectResponse<List<App>>> GetInstalledAppsByIdsAsync(SelectRequest request, string ids)
        {
            // ids is a comma-separated list such as "5,12", which becomes the list 5 and 12 for an
            // IN condition; an empty or non-numeric entry makes Convert.ToInt64 throw.
            var exp = request.Filter();
            List<long> arIds = new List<long>();
            for (var i = 0; i < ids.Split(',').Length; i++)
            {
                arIds.Add(Convert.ToInt64(ids.Split(',')[i]));
            }
            exp &= Exp.In(App.Property.InstalledAppId.ToString(), arIds);
            request.Filter(exp);
            return await GetListAsync<App>(request);
        }
        public async Task<SelectResponse<List<App>>> GetInstalledAppsByStatusIdAsync(SelectRequest request, int StatusId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(App.Property.AppStatusId.ToString(), StatusId);
            request.Filter(exp);
            return await GetListAsync<App>(request);
        }

        public async Task<SelectResponse<App>> GetDuplicateAppParentAsync(SelectRequest request, long id)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(App.Property.RefId.ToString(), id);
            request.Filter(exp);
            return await GetSingleAsync<App>(request);
        }

        public async Task<SelectResponse<List<App>>> GetParentAppsAsync(SelectRequest request)
        {
            var exp = request.Filter();
            // A ParentAppId of 0 marks a top-level app.
            exp &= Exp.Eq(App.Property.ParentAppId.ToString(), 0);
            request.Filter(exp);
            return await GetListAsync<App>(request);
        }       
        public async Task<SelectResponse<List<App>>> GetInstalledAppsAsync(SelectRequest request, string UniqueId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(App.Property.UniqueId.ToString(), UniqueId);
            request.Filter(exp);
            return await GetListAsync<App>(request);
        }
        public async Task<SelectResponse<App>> GetInstalledAppByAppTitleAsync(SelectRequest request, string AppTitle)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(App.Property.AppTitle.ToString(), AppTitle);
            request.Filter(exp);
            return await GetSingleAsync<App>(request);
        }

        [ActionMethod(ApiName = "Execute Stored Procedure", AppName = "platform", Description = "Execute Stored Procedure", UniqueName = "ellano_navigation_apps_executestoredprocedure", MethodName = "executestoredprocedure", ModuleName = "apps", PackageName = "ellano", ParamName1 = "procname")]
        public ActionResponse _ExecuteStoredProcedureAsync(ActionRequest request, string procName)
        {
            Task.Run(() => ExecuteStoredProcedureAsync(request, procName));
            return ActionResponse.CreateSuccessResponse("You will receive a notification after execution");
        }

        protected async Task<ActionResponse> ExecuteStoredProcedureAsync(ActionRequest request, string procName)
        {
            // The reminder is sent from and to the same user, the one who made the request, and
            // starts as an unread notification.
            var reminderReq = new Reminder()
            {
                FromUserId = request.Identity.UserId,
                ToUserId = request.Identity.UserId,
                ReminderStatusId = (int)ReminderStatus.UnRead,
                ReminderTypeId = (int)ReminderType.Notification,
                ReminderDate = DateTime.Now
            };
            try
            {
                var info = new ActionResponse();

                // A name with parentheses is treated as a full call with literal arguments; a bare
                // name goes through the repository with no parameters.
                if (procName.Contains("("))
                {
                    // The call must be a name of letters, digits, underscores and dots, followed
                    // by a bracketed list of single-quoted strings, with '' for a quote, or bare
                    // tokens with an optional minus. For example, refresh_totals(5, 'a''b')
                    // passes, and any text containing a semicolon is rejected before the pattern
                    // is tried.
                    if (procName.Contains(";") || !Regex.IsMatch(procName, @"^\s*[A-Za-z_][A-Za-z0-9_.]*\s*\(\s*(('([^']|'')*'|-?[A-Za-z0-9_.]+)(\s*,\s*('([^']|'')*'|-?[A-Za-z0-9_.]+))*)?\s*\)\s*$"))
                        throw new ArgumentException("Invalid procedure call");
                    // The checked text is placed after "call " and run as a procedure instruction.
                    var Sql = "call " + procName;
                    info = await _dbContext.ExecuteScalarAsync<ActionResponse>(GetConnectionAsync(request), Sql, Ellano.Data.Enums.InstructionType.Procedure);
                    // The status reported for a call with arguments is always Success once the
                    // call returns without throwing.
                    info = ActionResponse.CreateSuccessResponse("Success");
                }
                else {
                     // A null parameter list means the procedure is run by name alone.
                     info = await _repository.ExecuteProcedureAsync(request, procName, null);
                }

                reminderReq.Subject = "Procedure Execution : " + info.Status;
                reminderReq.Message = procName + "  :  " + info.Status;

                await _reminderManager.SendReminderAsync(request, reminderReq);
            }
            catch (Exception ex)
            {
                // A failure also produces a reminder, so the user learns the outcome either way
                // before the exception is rethrown.
                reminderReq.Subject = "! Procedure Execution : Failed";
                reminderReq.Message = procName + "  :  " + ex.Message;

                await _reminderManager.SendReminderAsync(request, reminderReq);
                throw ex;
            }
            return ActionResponse.CreateSuccessResponse("Sucess");
        }


        [ActionMethod(ApiName = "Update Indexes", AppName = "platform", Description = "Update Indexes", UniqueName = "ellano_navigation_apps_updateindexes", MethodName = "updateindexes", ModuleName = "apps", PackageName = "ellano")]
        public async Task<ActionResponse> UpdateIndexesAsync(ActionRequest request, System.Dynamic.ExpandoObject obj)
        {
            // The updates share one transaction; it is committed here only if this method opened
            // it, otherwise the outer transaction owner commits.
            using (var requestTrans = await ((Request)request).BeginTransactionAsync())
            {
                var rrequest = SelectRequest.FromRequest(request);
                var dict = (IDictionary<string, object>)obj;
                // obj must have an "id" key holding a comma-separated id list in the new display
                // order; a missing key throws.
                var appids = dict["id"].ToString();
                var index = 0;
                // A trailing comma is trimmed so a list such as "12,7,30," does not end in an
                // empty entry that Convert.ToInt64 would reject.
                appids = appids.TrimEnd(',');
                var newids = appids.Split(',');
                foreach(var item in newids)
                {
                    var id = Convert.ToInt64(item);
                    var dependent = await _repository.GetAsync<InstalledAppEntity>(rrequest, id);
                    // Ids with no matching app are skipped without using up an index: "12,99,30",
                    // where 99 does not exist, sets 12 to 1 and 30 to 2.
                    if (dependent != null)
                    {
                        // Indexes start at 1 and follow the order of the list.
                        index += 1;
                        var updatequery = new Update("ellano_installedapps")
                            .Value(App.Property.AppIndex.ToString(), index)
                             .Where(Exp.Eq(App.Property.InstalledAppId.ToString(), id));
                        await _repository.ExecuteAsync(request,updatequery);
                    }
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                return ActionResponse.CreateSuccessResponse("App indexes changed successfully");
            }
        }
    }
}
