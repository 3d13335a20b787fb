/*
 * Reads, deletes and imports the widgets shown on layouts. The read path returns the widgets of an
 * installed app's first portlet, limited by stage for users who are not admins. The delete path
 * removes every widget of a portlet inside one transaction. The import path handles each incoming
 * widget in its own transaction. For each widget it rewrites keys and names from the old app title
 * to the new one when a duplicated app is imported, imports the widget's report and forms, and
 * resolves related records by unique key through other managers. It then builds a widget request
 * and saves it. Failures become messages or error responses rather than exceptions, so one bad
 * widget does not stop the others.
 */
namespace Ellano.Platform.Navigation.Managers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Json;
    using Ellano.Data.Expressions;
    using Ellano.Platform.Analytics.Infos;
    using Ellano.Platform.Analytics.IRepositories;
    using Ellano.Platform.Analytics.Managers;
    using Ellano.Platform.Apps.Enums;
    using Ellano.Platform.Apps.Infos;
    using Ellano.Platform.Apps.Managers;
    using Ellano.Platform.Apps.Providers;
    using Ellano.Platform.Apps.Requests;
    using Ellano.Platform.Apps.Responses;
    using Ellano.Platform.DataSources.Attributes;
    using Ellano.Platform.DataSources.Enums;
    using Ellano.Platform.DataSources.Infos;
    using Ellano.Platform.DataSources.Managers;
    using Ellano.Platform.DataSources.Providers;
    using Ellano.Platform.DataSources.Responses;
    using Ellano.Platform.Data;
    using Ellano.Platform.Dataset.Enums;
    using Ellano.Platform.Dataset.Exceptions;
    using Ellano.Platform.Dataset.Infos;
    using Ellano.Platform.Dataset.IRepositories;
    using Ellano.Platform.Forms.Infos;
    using Ellano.Platform.Forms.Managers;
    using Ellano.Platform.Membership.Entities;
    using Ellano.Platform.Membership.Infos;
    using Ellano.Platform.Membership.IRepositories;
    using Ellano.Platform.Membership.Managers;
    using Ellano.Platform.Membership.Responses;
    using Ellano.Platform.Navigation.Enums;
    using Ellano.Platform.Navigation.Infos;
    using Ellano.Platform.Navigation.Providers;
    using Ellano.Platform.Navigation.Requests;
    using Ellano.Platform.Managers;
    using Ellano.Platform.Navigation.Entities;
    using Ellano.Platform.Navigation.IRepositories;
    public partial class LayoutManager : BaseManager , ILayoutManager
    {
        /// <summary>
        /// ParamName1 and ParamName2 give the outside names of the InstalledAppId and StageId
        /// arguments, in that order.
        /// </summary>
        [SelectMethod(ApiName = "Get Portlet Widgets", AppName = "platform", Description = "Get default widgets", UniqueName = "ellano_navigation_apps_defaultwidgets_get", MethodName = "getdefaultwidgets", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid", ParamName2 = "stageid")]
        public SelectResponse<List<Infos.PortletWidget>> GetdefaultPortletWidget(SelectRequest request, long InstalledAppId, long StageId)
        {
            // The portlet manager is resolved from the dependency container on each call instead
            // of being held by the class.
            var portletManager = Ellano.Dependency.DependencyConfig.Resolve<IPortletManager>();
            // Only the first portlet returned for the installed app is used below; any further
            // portlets are ignored.
            var portlets = portletManager.GetPortlets(request, InstalledAppId);
            SelectResponse<List<Infos.PortletWidget>> response;
            // With no portlet for the app, a new response is returned and no widget lookup is
            // made.
            if (portlets.Result.Count == 0)
            {
                response = new SelectResponse<List<Infos.PortletWidget>>();
            }
            else
            {
                // Filters on the first portlet's id and ANDs in the caller's filter when there is
                // one, so a caller filter F becomes F & PortletId == id.
                var exp = Exp.Eq(Infos.PortletWidget.Property.PortletId.ToString(), portlets.Result[0].PortletId);
                exp = request.Filter() is null ? exp : request.Filter() & exp;
                // Users who are not admins get the portlet's widgets narrowed by stage. Admins get
                // every widget matching the filter, and StageId plays no part for them.
                if (!request.Identity.IsAdmin)
                {
                    var portletWidgets = GetWidgetsByPortletId(request, portlets.Result[0].PortletId);
                    List<Infos.PortletWidget> hiddenWidgets = new List<Infos.PortletWidget>();
                    foreach (var portletWidget in portletWidgets.Result)
                    {
                        // Widgets marked ViewAllStages always stay visible. The others stay
                        // visible only when they are linked to the requested stage with status 1.
                        if (!portletWidget.ViewAllStages)
                        {
                            var widgetStages = GetWidgetStages(request, portletWidget.PortletWidgetId);
                            if (widgetStages.Result.Count != 0)
                            {
                                // For example, with stage rows (StageId 5, status 1) and (StageId
                                // 7, status 0), a request for StageId 7 finds no match and the
                                // widget is hidden, while StageId 5 keeps it visible.
                                var activeStages = widgetStages.Result.Where(a => a.StatusId == 1 && a.StageId == StageId).ToList();
                                if (activeStages.Count == 0)
                                {
                                    hiddenWidgets.Add(portletWidget);
                                }
                            }
                            // A widget limited to stages but with no stage rows at all is hidden
                            // as well.
                            if (widgetStages.Result.Count == 0)
                            {
                                hiddenWidgets.Add(portletWidget);
                            }
                        }
                    }
                    // The hidden items are the same objects taken from portletWidgets.Result, so
                    // Except removes exactly them and keeps the remaining widgets in their
                    // original order.
                    var visibleWidgets = portletWidgets.Result.Except(hiddenWidgets).ToList();
                    response = new SelectResponse<List<Infos.PortletWidget>>();
                    response.Result = visibleWidgets;
                }
                else
                {
                    // Filter(exp) writes the combined filter onto the caller's request, which
                    // still carries it after this method returns.
                    request.Filter(exp);
                    response = GetList<Infos.PortletWidget>(request);
                }
            }
            return response;
        }
        /// <summary>
        /// Reads the portlet's widgets and deletes them one by one by PortletWidgetId. Any
        /// exception is turned into an error response instead of propagating.
        /// </summary>
        public ActionResponse<Infos.PortletWidget> DeletePortletWidget(ActionRequest request, long PortletId)
        {
            // The widget lookup takes a SelectRequest, so one is built from the action request.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            using (var t = request.BeginTransaction())
            {
                try
                {
                    var portletWidgets = GetPortletWidgets(srequest, PortletId, 0);
                    foreach (var portletWidget in portletWidgets.Result)
                    {
                        _repository.Delete<PortletWidgetEntity>(request, portletWidget.PortletWidgetId);
                    }
                    // Commit and rollback happen only when this call opened the transaction.
                    // Inside a caller's transaction, the caller decides the outcome.
                    if (t.StartedLocal)
                        request.CommitTransaction();
                    // The success response carries no widget, only the message.
                    return ActionResponse<Infos.PortletWidget>.CreateSuccessResponse("PortletWidget Deleted Successfully", null);
                }
                catch (System.Exception ex)
                {
                    if (t.StartedLocal)
                        request.RollbackTransaction();
                    // The error response uses code "1" and the exception's message.
                    return ActionResponse<Infos.PortletWidget>.CreateErrorResponse("1", "Error : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns one message per failure; an empty list means no failure was recorded. A
        /// configuration whose app is not installed is skipped without adding a message.
        /// </summary>
        public List<string> ImportWidgets(Data.ActionRequest request, List<Ellano.Platform.Navigation.Providers.Widget> objList,bool IsDuplicate)
        {
              List<string> errorMessages = new List<string>();
            foreach (var obj in objList)
            {
                // Each widget gets its own transaction, so widgets committed before a failing one
                // stay committed when the transaction is opened here.
                using (var t = request.BeginTransaction())
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    try
                    {
                        // Stays 0 when the widget has no report key.
                        long reportId = 0;
                        // The managers are resolved again on every pass of the loop.
                        var identityManager = Ellano.Dependency.DependencyConfig.Resolve<IIdentityManager>();
                        var appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
                        var reportManager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();
                        // For example, key "Sales App_Rep" with OldAppTitle "Sales App" and
                        // NewAppTitle "SalesCopy" becomes "SalesApp_Rep" and then "SalesCopy_Rep".
                        // When IsDuplicate is false, the key is left untouched.
                        if (!string.IsNullOrEmpty(obj.ReportUniqueKey.StaticKey))
                        {
                            // For a duplicated app, spaces are stripped before the old app title
                            // is replaced with the new one. The title is therefore matched against
                            // the key without spaces, with its own spaces removed as well.
                            obj.ReportUniqueKey.StaticKey = IsDuplicate ? obj.ReportUniqueKey.StaticKey.Replace(" ", "").Replace( obj.OldAppTitle.Replace(" ", ""), obj.NewAppTitle) : obj.ReportUniqueKey.StaticKey;
                        }
                        if (!string.IsNullOrEmpty(obj.UniqueKey.StaticKey))
                        {
                            // The widget's own key is rewritten the same way. It becomes the
                            // widget's UniqueId and is also used to find an already stored widget.
                            obj.UniqueKey.StaticKey = IsDuplicate ? obj.UniqueKey.StaticKey.Replace(" ", "").Replace( obj.OldAppTitle.Replace(" ", ""), obj.NewAppTitle) : obj.UniqueKey.StaticKey;
                        }
                        if (!string.IsNullOrEmpty(obj.WidgetName))
                        {
                            // The name keeps its spaces, so OldAppTitle must appear in the name
                            // exactly as written.
                            obj.WidgetName = IsDuplicate ? obj.WidgetName.Replace( obj.OldAppTitle, obj.NewAppTitle) : obj.WidgetName;
                        }
                        if (!string.IsNullOrEmpty(obj.ReportUniqueKey.StaticKey))
                        {
                            // The id from this lookup is overwritten by the import result when the
                            // import succeeds, and the widget is skipped when it fails. The lookup
                            // therefore does not decide the final reportId.
                            var results = reportManager.GetReport(srequest, obj.ReportUniqueKey.StaticKey);
                            reportId = results.Result == null ? 0 : results.Result.ReportId;
                            var resultsImport = reportManager.ImportReport(request, obj.Report, IsDuplicate);
                            // The continue skips the rest of this widget, including the commit at
                            // the end of the loop body.
                            if (resultsImport.Status == Data.ResponseStatus.failure)
                            {
                                errorMessages.Add("Widgets - "+ obj.WidgetName + " - " + resultsImport.Message);
                                continue;
                            }
                            reportId = resultsImport.Result.ReportId;
                        }
                        var dataListManager = Ellano.Dependency.DependencyConfig.Resolve<IDataListManager>();
                        // The data list and design are found by static key. A lookup that finds
                        // nothing turns into a 0 id in the widget request.
                        var dataSources = dataListManager.GetDataList(srequest, obj.DataListKey.StaticKey);
                        var widgetDesign = GetWidgetDesignByUniqueId(srequest, obj.DesignKey.StaticKey);
                        List<object> data = new List<object>() ;
                        DetailWidgetDesign detailWidgetDesign = new DetailWidgetDesign();
                        KpiWidgetDesign kpiWidget = new KpiWidgetDesign() ;
                        ReportWidgetDesign reportWidget = new ReportWidgetDesign();
                        List<DetailsWidgetProperty> detailsProperties = new List<DetailsWidgetProperty>();
                        List<Ellano.Platform.Apps.Requests.AppConfiguration> appConfigurations = new List<Ellano.Platform.Apps.Requests.AppConfiguration>();
                        // Detail layouts fill both data and detailsProperties from the design's
                        // properties. Kpi layouts put one JSON string in data. Any other layout
                        // leaves both lists empty.
                        if (obj.Layout == Enums.WidgetLayout.Detail)
                        {
                            // The JSON round trip turns each property into a plain object. With
                            // System.Text.Json, each element comes back as a JsonElement.
                            var jsonData = JsonSerializer.Serialize(obj.DetailWidgetDesign.WidgetProperties);
                            var dataListFormatted = JsonSerializer.Deserialize<List<object>>(jsonData);
                            data = dataListFormatted;
                            foreach (var item in obj.DetailWidgetDesign.WidgetProperties)
                            {
                                DetailsWidgetProperty detailsWidgetProperty = new DetailsWidgetProperty() 
                                {
                                    Label = item.Label,
                                    Value = item.Value,
                                    HyperLink = item.HyperLink,
                                    PropertyIndex = item.PropertyIndex,
                                };
                                detailsProperties.Add(detailsWidgetProperty);
                            }
                        }
                        else if (obj.Layout == Enums.WidgetLayout.Kpi)
                        {
                            // The whole KPI design is serialized into a single string, which
                            // becomes the only data item.
                            var KpiJson = JsonSerializer.Serialize(obj.KpiWidgetDesign);
                            data.Add(KpiJson);
                        }
                        string appProviders = "";
                        // Each provider is followed by a comma, so providers "a" and "b" give
                        // "a,b,". A null list gives "".
                        if (obj.AppProviders != null)
                        {
                            foreach (var item in obj.AppProviders)
                            {
                                appProviders = appProviders +item+',';
                            }
                        }
                        if (obj.WidgetConfigurations != null)
                        {
                            // These lists are created once per configuration, so roles gathered
                            // for one configuration do not carry into the FormRoles of another.
                            foreach (var item in obj.WidgetConfigurations)
                            {
                                List<FormRole> formRoles = new List<FormRole>();
                                List<Ellano.Platform.Forms.Requests.FormRole> formRolesAppConf = new List<Ellano.Platform.Forms.Requests.FormRole>();
                                SelectResponse<InstalledApp> formInstallAppId = new SelectResponse<InstalledApp>();
                                // The app name keeps its spaces when the title is replaced, unlike
                                // the unique keys.
                                if (!string.IsNullOrEmpty(item.AppName.StaticKey))
                                {
                                    item.AppName.StaticKey = IsDuplicate ?  item.AppName.StaticKey.Replace( obj.OldAppTitle, obj.NewAppTitle) : item.AppName.StaticKey;
                                }
                                // A missing installed app skips only this configuration. The
                                // widget is still saved without it.
                                var installedApp = appManager.GetInstalledApp(srequest, item.AppName.StaticKey);
                                if (installedApp.Result == null)
                                {
                                    continue;
                                }
                                // Each role's AppConfigurationUniqueId always loses its spaces.
                                // For a duplicate, OldAppTitle as written is also replaced in it.
                                // FormUniqueId only has the title replaced.
                                if (item.FormData != null && item.FormData.FormRoles != null && item.FormData.FormRoles.Count > 0)
                                {
                                    for (int i = 0; i < item.FormData.FormRoles.Count; i++)
                                    {
                                        item.FormData.FormRoles[i].AppConfigurationUniqueId = IsDuplicate ? item.FormData.FormRoles[i].AppConfigurationUniqueId.Replace(" ", "").Replace( obj.OldAppTitle, obj.NewAppTitle) : item.FormData.FormRoles[i].AppConfigurationUniqueId.Replace(" ", "");
                                        item.FormData.FormRoles[i].FormUniqueId = IsDuplicate ? item.FormData.FormRoles[i].FormUniqueId.Replace( obj.OldAppTitle, obj.NewAppTitle) : item.FormData.FormRoles[i].FormUniqueId;
                                    }
                                }
                                string formUniqueId = "";
                                long formId = 0;
                                // Only form-type settings with form data import a form. Other
                                // settings keep formUniqueId "" and formId 0.
                                if (item.SettingUrlType == SettingUrlType.Form)
                                {
                                    if (item.FormData != null)
                                    {

                                        item.FormData.FormAppUniqueId = IsDuplicate ? item.FormData.FormAppUniqueId.Replace( obj.OldAppTitle, obj.NewAppTitle) : item.FormData.FormAppUniqueId;
                                        item.FormData.AppConfigurationUniqueId =IsDuplicate? item.FormData.AppConfigurationUniqueId.Replace( obj.OldAppTitle, obj.NewAppTitle) : item.FormData.AppConfigurationUniqueId;
                                        // The form is imported within this widget's request, so it
                                        // shares the widget's transaction.
                                        var formResults = _formManager.ImportForm(request, item.FormData, false, IsDuplicate);
                                        if (formResults.Status == Data.ResponseStatus.success)
                                        {
                                            formUniqueId = formResults.Result.FormUniqueId;
                                            formId = formResults.Result.FormId;
                                            // When the import returns roles, they are matched to
                                            // existing FormRoleIds further down. Otherwise roles
                                            // are built from the source role list by resolving
                                            // each configuration id and role name.
                                            if (formResults.Result.FormRoles != null && formResults.Result.FormRoles.Count > 0)
                                            {
                                                formRoles = formResults.Result.FormRoles;
                                            }
                                            else
                                            {
                                                for (int i = 0; item.FormData.FormRoles != null && i < item.FormData.FormRoles.Count; i++)
                                                {
                                                    // The role list was already rewritten above. For a
                                                    // duplicated app the rewritten value is kept as is,
                                                    // so the title is not replaced a second time.
                                                    item.FormData.FormRoles[i].AppConfigurationUniqueId = IsDuplicate ? item.FormData.FormRoles[i].AppConfigurationUniqueId : item.FormData.FormRoles[i].AppConfigurationUniqueId.Replace(" ", "");
                                                    // Lookups that find nothing give 0 ids, and the role
                                                    // is still added with those zeros.
                                                    var appConfiguraitionRole = appManager.GetConfiguration(srequest, item.FormData.FormRoles[i].AppConfigurationUniqueId);
                                                    var role = identityManager.GetRole(srequest, item.FormData.FormRoles[i].RoleName);
                                                    Ellano.Platform.Forms.Requests.FormRole arguments = new Ellano.Platform.Forms.Requests.FormRole()
                                                    {
                                                        AppConfigurationId = appConfiguraitionRole.Result != null ?(long)appConfiguraitionRole.Result.AppConfigurationId :0,
                                                        FormId =formResults.Result != null? (long)formResults.Result.FormId : 0,
                                                        RoleId = role.Result != null ? (long)role.Result.RoleId : 0,
                                                    };
                                                    formRolesAppConf.Add(arguments);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This continue belongs to the configuration loop. It
                                            // skips only this configuration, and the widget itself
                                            // is still saved and committed.
                                            errorMessages.Add("Widgets - " + obj.WidgetName + " -Configuration "+item.SettingName+" -Forms " + item.FormData.FormName+" - Failed ");
                                            continue;
                                        }
                                    }
                                }
                                // Without a FormAppName, FormInstalledAppId ends up 0.
                                if (item.FormAppName != null)
                                {
                                    item.FormAppName.StaticKey = IsDuplicate ? item.FormAppName.StaticKey.Replace( obj.OldAppTitle, obj.NewAppTitle) : item.FormAppName.StaticKey;
                                    formInstallAppId= appManager.GetInstalledApp(srequest, item.FormAppName.StaticKey);
                                }
                                // Each role from the form import is paired with the FormRoleId
                                // already stored for the same configuration, form and role, or 0
                                // when none is found.
                                if (formRoles != null)
                                {
                                    for (int i = 0; i < formRoles.Count; i++)
                                    {
                                        var formRole = _formManager.GetFormRole(srequest, formRoles[i].AppConfigurationId, formRoles[i].FormId, formRoles[i].RoleId);
                                        Ellano.Platform.Forms.Requests.FormRole arguments = new Ellano.Platform.Forms.Requests.FormRole()
                                        {
                                            AppConfigurationId = formRoles[i].AppConfigurationId,
                                            FormId = formRoles[i].FormId,
                                            RoleId = formRoles[i].RoleId,
                                            FormRoleId = formRole.Result == null ? 0 : formRole.Result.FormRoleId,
                                        };
                                        formRolesAppConf.Add(arguments);
                                    }
                                }
                                // For a duplicate, UniqueId has its spaces stripped before the
                                // title is replaced, like the widget key.
                                Ellano.Platform.Apps.Requests.AppConfiguration appConfiguration = new Ellano.Platform.Apps.Requests.AppConfiguration()
                                {
                                    AppConfigType = item.AppConfigType,
                                    SettingName = IsDuplicate ? item.SettingName.Replace( obj.OldAppTitle, obj.NewAppTitle) : item.SettingName,
                                    SettingUrl = item.SettingUrl,
                                    Permission = item.Permission,
                                    SettingUrlType = item.SettingUrlType,
                                    UniqueId = IsDuplicate ? item.UniqueKey.StaticKey.Replace(" ", "").Replace( obj.OldAppTitle, obj.NewAppTitle) : item.UniqueKey.StaticKey,
                                    Ungrouped = item.Ungrouped,
                                    Icon = item.Icon,
                                    JsFunction = item.JsFunction,
                                    IsDefault = item.IsDefault,
                                    PropertyIndex = item.PropertyIndex,
                                    InstalledAppId = installedApp.Result == null ? 0 :installedApp.Result.InstalledAppId,
                                    FormInstalledAppId = formInstallAppId.Result == null ? 0 : formInstallAppId.Result.InstalledAppId,
                                    InstalledAppGuid = installedApp.Result == null? "" :  installedApp.Result.VersionGuid,
                                    FormUniqueId = formUniqueId,
                                    SettingDesignHtml= item.SettingDesignHtml,
                                    FormId = formId,
                                    DynamicJs = item.DynamicJs,
                                    FormRoles = formRolesAppConf,
                                };
                                // The permission is looked up by system name within the installed
                                // app, and AppPermissionId falls back to 0 when there is none.
                                var appPermission = appManager.GetAppPermissionBySystemName(srequest, appConfiguration.InstalledAppId, item.SystemName);
                                if(appPermission.Result != null)
                                    appConfiguration.AppPermissionId = appPermission.Result.AppPermissionId;
                                else
                                    appConfiguration.AppPermissionId = 0;
                                appConfigurations.Add(appConfiguration);
                            }
                        }
                        // The layout record is found by the enum's integer value.
                        var layout = GetWidgetLayoutByTypeId(srequest, (int)obj.Layout);
                        // WidgetId starts at 0 and is set below when a widget with the same unique
                        // key already exists.
                        Ellano.Platform.Navigation.Requests.Widget widget = new Ellano.Platform.Navigation.Requests.Widget()
                        {
                            WidgetId=0,
                            WidgetName =obj.WidgetName,
                            WidgetFormatId=obj.WidgetFormatId,
                            WidgetTypeId=obj.WidgetTypeId,
                            WidgetUrl =obj.WidgetUrl,
                            Width =obj.Width,
                            Height = obj.Height,
                            X =obj.X,
                            Y=obj.Y,
                            IsMandatory =obj.IsMandatory,
                            Parameters=obj.Parameters,
                            UniqueId = obj.UniqueKey.StaticKey,
                            WidgetLayoutId = layout.Result == null ?0 : layout.Result.WidgetLayoutId,
                            WidgetDesignId = widgetDesign.Result == null ?0 : widgetDesign.Result.WidgetDesignId,
                            Data = data,
                            DataListId =dataSources.Result == null ? 0 : dataSources.Result.DataListId,
                            AppProviders = appProviders,
                            AppConfigurationData = appConfigurations,
                            DetailWidgetData=detailsProperties,
                            ReportId = reportId
                        };
                        // GetWidgetByUniqueId writes its filter onto the request it is given, so a
                        // separate request is built here instead of reusing srequest.
                        SelectRequest request1 = SelectRequest.FromRequest(request);
                        var objPortletExisting = GetWidgetByUniqueId(request1, obj.UniqueKey.StaticKey);
                        if (objPortletExisting.Result != null)
                        {
                            widget.WidgetId = objPortletExisting.Result.WidgetId;
                        }
                        // A failed save records a message but throws nothing. The commit below
                        // therefore still runs for the report and form imports made earlier.
                        var resSave = SaveWidget(request, widget);
                        if (resSave.Status == Data.ResponseStatus.failure)
                            errorMessages.Add("Widgets - " + obj.WidgetName + " - Save Failure" );
                    }
                    catch (System.Exception)
                    {
                        // Any exception for this widget records the same generic message. The
                        // continue then skips the commit.
                        errorMessages.Add("Widgets - " + obj.WidgetName + " - Save Failure");
                        continue;
                    }
                    // The commit runs only when this iteration opened the transaction.
                    if (t.StartedLocal)
                        request.CommitTransaction(false);
                }
               
            }
            return errorMessages;
        }
        /// <summary>
        /// Writes the unique-id equality filter onto srequest and returns the single match, or a
        /// null Result when none is found. The caller's request keeps that filter afterwards.
        /// </summary>
        public Ellano.Platform.Data.SelectResponse<Ellano.Platform.Navigation.Infos.Widget> GetWidgetByUniqueId(Ellano.Platform.Data.SelectRequest srequest, string uniqueid)
        {
            var exp = Exp.Eq(Ellano.Platform.Navigation.Infos.Widget.Property.UniqueId.ToString(), uniqueid);
            srequest.Filter(exp);
            return GetSingle<Ellano.Platform.Navigation.Infos.Widget>(srequest);
        }

    }
}
