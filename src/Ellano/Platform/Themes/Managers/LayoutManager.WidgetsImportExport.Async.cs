/*
 * Imports a batch of exported widget definitions inside one request transaction. It first runs one
 * bulk lookup for each kind of referenced record: designs, layouts, installed apps, app
 * permissions, existing widgets, roles and forms. Each lookup is keyed by values gathered from
 * every widget in the list, and each widget's import then reads from these shared lists instead of
 * querying on its own. Widgets are imported one at a time through ImportWidgetAsync. An Error
 * result rolls back and returns at once, while Failure results are collected and reported together
 * after the loop, and the commit happens only when neither occurred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Membership.Infos;
using Map = System.Collections.Generic.Dictionary<string, object>;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Data;
using Ellano.Helpers;
using Newtonsoft.Json;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using AppPermission = Ellano.Platform.Apps.Infos.AppPermission;
using Form = Ellano.Platform.Forms.Infos.Form;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {

        /// <summary>
        /// IsDuplicate is copied unchanged into every per-widget request, and IsFromAppImport is
        /// set to true for each one.
        /// </summary>
        public async Task<ActionResponse> ImportWidgetsAsync(ActionRequest request, List<Providers.Widget> objList, bool IsDuplicate)
        {
            // Holds one message per widget whose import came back as Failure; they are joined
            // either into the final Failure message or onto the message of a later Error.
            List<string> errors = new List<string>();
            string errorString = string.Empty;
            IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            IIdentityManager _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            // These lists start empty so that a lookup skipped for lack of keys still hands an
            // empty list, not null, to each per-widget request.
            List<InstalledApp> appInfos = new List<InstalledApp>();
            List<Role> roleInfos = new List<Role>();
            List<WidgetLayout> widgetLayoutInfos = new List<WidgetLayout>();
            WidgetLayout widgetLayoutInfo = null;
            List<WidgetDesign> widgetDesignInfos = new List<WidgetDesign>();
            WidgetDesign widgetDesignInfo = null;
            List<AppPermission> appPermissionInfos = new List<AppPermission>();
            List<Infos.Widget> widgetInfos = new List<Infos.Widget>();
            Infos.Widget widgetInfo = null;
            List<Form> formInfos = new List<Form>();
            Exp exp;
            // Commit and rollback are issued only when requestTrans.StartedLocal is true.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // One SelectRequest serves every lookup below, and each Filter call replaces the
                // condition used by the next query, so each filter must be set right before its
                // query.
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // A null or empty list skips all lookups and imports, and with no errors the
                // method commits and reports success.
                if (objList != null && objList.Count > 0)
                {
                    // A widget without a DesignKey contributes a null entry to this key list.
                    exp = Exp.In(WidgetDesign.Property.UniqueName.ToString(),objList.Select(x => x.DesignKey?.StaticKey).ToList());
                    sRequest.Filter(exp);
                    SelectResponse<List<WidgetDesign>> designInfos =  await GetWidgetDesignsAsync(sRequest);
                    widgetDesignInfos = designInfos.Result;

                    // Layouts are matched on their layout type, the number of each widget's Layout.
                    exp = Exp.In(WidgetLayout.Property.WidgetLayoutTypeId.ToString(),objList.Select(x => (long)x.Layout).ToList());
                    sRequest.Filter(exp);
                    SelectResponse<List<WidgetLayout>> layoutInfos =  await GetWidgetLayoutAsync(sRequest);
                    widgetLayoutInfos = layoutInfos.Result;


                    List<string> appUniqueKeys = new List<string>();
                    // App keys come from two sources: each widget's AppProviders names and each
                    // configuration's AppName static key. Duplicates are kept, so providers
                    // ["x","y"] plus a configuration naming "x" give x, y, x.
                    List<List<string>> appProviders = objList.Select(x => x.AppProviders ?? new List<string>()).ToList();
                    if (appProviders.Count > 0)
                    {
                        for (int i = 0; i < appProviders.Count; i++)
                        {
                            appUniqueKeys.AddRange(appProviders[i]);
                        }
                    }
                    List<IEnumerable<string>> configAppUniqueKeys = objList.Select(x => (x.WidgetConfigurations ?? new List<Apps.Providers.AppConfiguration>()).Select(c => c.AppName?.StaticKey)).ToList();
                    if (configAppUniqueKeys.Count > 0)
                    {
                        for (int i = 0; i < configAppUniqueKeys.Count; i++)
                        {
                            appUniqueKeys.AddRange(configAppUniqueKeys[i]);
                        }
                    }
                    // The installed-app query runs only when at least one key was gathered;
                    // otherwise appInfos stays empty.
                    if(appUniqueKeys.Count>0){
                        exp = Exp.In(InstalledApp.Property.UniqueId.ToString(),appUniqueKeys);
                        sRequest.Filter(exp);
                        SelectResponse<List<InstalledApp>> installedAppInfos =  await _appManager.GetInstalledAppsAsync(sRequest);
                        appInfos = installedAppInfos.Result;
                    }
                    // Permission keys are the SystemName of every configuration of every widget.
                    List<IEnumerable<string>> systemNames = objList.Select(x => (x.WidgetConfigurations ?? new List<Apps.Providers.AppConfiguration>()).Select(c => c.SystemName)).ToList();
                    List<string> appPermissionKeys = new List<string>();
                    if (systemNames.Count > 0)
                    {
                        for (int i = 0; i < systemNames.Count; i++)
                        {
                            appPermissionKeys.AddRange(systemNames[i]);
                        }
                    }
                    if(appPermissionKeys.Count>0){
                        exp = Exp.In(AppPermission.Property.SystemName.ToString(),appPermissionKeys);
                        sRequest.Filter(exp);
                        SelectResponse<List<AppPermission>> appPermission_Infos =  await _appManager.GetAppPermissionsAsync(sRequest);
                        appPermissionInfos = appPermission_Infos.Result;
                    }
                    // Existing widgets are found by UniqueId equal to each incoming UniqueKey's
                    // static key.
                    exp = Exp.In(Infos.Widget.Property.UniqueId.ToString(),objList.Select(x => x.UniqueKey?.StaticKey).ToList());
                    sRequest.Filter(exp);
                    SelectResponse<List<Infos.Widget>> widget_Infos =  await GetWidgetsAsync(sRequest);
                    widgetInfos = widget_Infos.Result;

                    // Form keys come from the FormUniqueId of every FormRoles entry across all
                    // configurations of all widgets.
                    List<string> formUniqueKeys = new List<string>();
                    List<List<Apps.Providers.AppConfiguration>> widgetConfigs = objList.Select(x => x.WidgetConfigurations ?? new List<Apps.Providers.AppConfiguration>()).ToList();
                    if (widgetConfigs.Count > 0)
                    {
                        for (int i = 0; i < widgetConfigs.Count; i++)
                        {
                            var formRoles = widgetConfigs[i].Where(x => x.FormRoles != null).Select(x => x.FormRoles).ToList();
                            for (int j = 0; j < formRoles.Count; j++)
                            {
                                formUniqueKeys.AddRange(formRoles[j].Select(x => x.FormUniqueId));
                            }
                        }
                    }
                    // Roles have no key list of their own, so this query runs whenever the widget
                    // list is non-empty.
                    SelectResponse<List<Role>> role_Infos =  await _identityManager.GetRolesAsync(sRequest);
                    roleInfos = role_Infos.Result;

                    if(formUniqueKeys.Count>0){
                        exp = Exp.In(Form.Property.FormUniqueId.ToString(),formUniqueKeys);
                        sRequest.Filter(exp);
                        SelectResponse<List<Form>> form_Infos =  await _formManager.GetFormsAsync(sRequest);
                        formInfos = form_Infos.Result;    
                    }
                    // Each widget receives the full shared app, permission, role and form lists.
                    // Only its own widget, design and layout are picked out, taking the first
                    // match by key.
                    foreach (Providers.Widget widget in objList)
                    {
                        if (widgetInfos != null && widgetInfos.Count > 0)
                            widgetInfo = widgetInfos.Where(x => x.UniqueId == widget.UniqueKey?.StaticKey).FirstOrDefault();
                        if (widgetDesignInfos != null && widgetDesignInfos.Count > 0)
                            widgetDesignInfo = widgetDesignInfos.Where(x => x.UniqueName == widget.DesignKey?.StaticKey).FirstOrDefault();
                        if (widgetLayoutInfos != null && widgetLayoutInfos.Count > 0)
                            widgetLayoutInfo = widgetLayoutInfos.Where(x => x.WidgetLayoutTypeId == (long)widget.Layout).FirstOrDefault();
                        Requests.WidgetImport req = new Requests.WidgetImport() 
                        { WidgetObj = widget, IsDuplicate = IsDuplicate, WidgetInfo = widgetInfo, WidgetDesignInfo = widgetDesignInfo, WidgetLayoutInfo = widgetLayoutInfo ,
                            AppInfos = appInfos, AppPermissionInfos = appPermissionInfos, RoleInfos = roleInfos, FormInfos =formInfos, IsFromAppImport = true};

                        ActionResponse response = await ImportWidgetAsync(request, req);
                        // An Error aborts the whole batch. Earlier Failure messages are appended
                        // after " and ", giving for example "msg and A : - r1; \nB : - r2".
                        if (response.Status == ResponseStatus.Error)
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();

                            string returnMsg = response.Message;
                            if (errors.Count > 0)
                            {
                                errorString = string.Join("; \n", errors.ToList());
                                returnMsg = returnMsg + " and " + errorString;
                            }
                            return ActionResponse.CreateErrorResponse("404",returnMsg);
                        }
                        else if (response.Status == ResponseStatus.Failure)
                        {
                            // A Failure is recorded as "message : - result" and the loop goes on
                            // with the next widget.
                            errors.Add(response.Message + " : - " + response.Result.ToString());
                        }
                    }
                }

                // Any recorded failure returns a Failure response before the commit below is
                // reached.
                if (errors.Count > 0)
                {
                    errorString = string.Join("; \n", errors.ToList());
                    return new ActionResponse()
                    {
                        Status = ResponseStatus.Failure,
                        Message = errorString
                    };
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                // Reached only when every widget imported without Error or Failure, or when there
                // was nothing to import.
                return ActionResponse.CreateSuccessResponse("200","Wiget imported successfully");
            }
        }
    }
}
