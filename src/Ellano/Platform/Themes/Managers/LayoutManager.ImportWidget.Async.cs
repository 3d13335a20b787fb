/*
 * Imports one widget definition inside a transaction and saves it as a platform widget. For
 * layouts other than UserDesigned, it first resolves the widget's design and layout and imports
 * its report. It then builds the widget's data and resolves app provider ids. Each widget
 * configuration becomes an app configuration, with its installed app, form roles, linked widget
 * and app permission resolved along the way. Preloaded infos on the import object replace database
 * lookups where they match. Blocking problems roll back and return an error, while
 * per-configuration problems are gathered so the widget still saves and commits with a Success
 * status that lists them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Themes.Providers;
using Form = Ellano.Platform.Forms.Infos.Form;
using FormRole = Ellano.Platform.Forms.Requests.FormRole;
using WidgetDesign = Ellano.Platform.Themes.Infos.WidgetDesign;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager
    {
        /// <summary>
        /// Linked widgets are imported by calling this method recursively with the same request. A
        /// single top-level call can therefore save several widgets. The response is an error for
        /// blocking failures; otherwise it is Success, with Result holding the joined partial
        /// errors when there are any.
        /// </summary>
        public async Task<ActionResponse> ImportWidgetAsync(ActionRequest request, WidgetImport obj)
        {
            // Collects non-blocking problems; anything added here does not stop the save, it only
            // turns the final response into a partial-error success.
            var errors = new List<string>();
            // Managers are resolved from DependencyConfig on every call; the form manager instead
            // comes from the _formManager member.
            var reportInfoManager = DependencyConfig.Resolve<IReportManager>();
            var appManager = DependencyConfig.Resolve<IAppManager>();
            var identityManager = DependencyConfig.Resolve<IIdentityManager>();
            // These lookup results are shared across loop iterations below; installedApp, roleInfo
            // and formInfo are overwritten on each pass before they are read.
            WidgetDesign widgetDesign = null;
            Infos.WidgetLayout widgetLayout = null;
            InstalledApp installedApp = null;
            Role roleInfo = null;
            Form formInfo = null;
            // Stays 0 for UserDesigned widgets, since the report import only runs for other
            // layouts.
            long reportId = 0;
            var formRoles = new List<FormRole>();
            // Becomes the widget's Data: it is replaced wholesale for Detail layouts and gets one
            // JSON string appended for Kpi layouts.
            List<object> widgetData = new List<object>();
            // Comma-separated InstalledAppId values, for example "3,7" for two matching providers;
            // empty when no providers resolve.
            string appProviderIds = string.Empty;
            List<Themes.Requests.DetailsWidgetProperty> detailWidgetProperty = new List<Themes.Requests.DetailsWidgetProperty>();
            List<Apps.Requests.AppConfiguration> appConfigurationData = new List<Apps.Requests.AppConfiguration>();
            
            // Commit and rollback below run only when scope.StartedLocal is set; otherwise the
            // transaction is left to whoever began it.
            using (var scope = await request.BeginTransactionAsync())
            {
                // The same req is used for every lookup below, including after a unique-id filter
                // is added to it for the installed-app search.
                var req = SelectRequest.FromRequest(request);
                // When duplicating, a non-empty widget key is prefixed with the app's unique id,
                // e.g. AppUniqueId "crm" and key "sales" give "crm_sales".
                if (!string.IsNullOrEmpty(obj.WidgetObj.UniqueKey.StaticKey) && obj.IsDuplicate)
                    obj.WidgetObj.UniqueKey.StaticKey = $"{obj.WidgetObj.AppUniqueId}_{obj.WidgetObj.UniqueKey.StaticKey}";
                // UserDesigned widgets skip design, layout and report resolution, so their
                // WidgetDesignId, WidgetLayoutId and ReportId stay 0.
                if (obj.WidgetObj.Layout != Enums.WidgetLayout.UserDesigned)
                {
                    // Every non-UserDesigned widget must carry a report key; without one the
                    // import stops before any lookup.
                    if (obj.WidgetObj.ReportUniqueKey == null || string.IsNullOrEmpty(obj.WidgetObj.ReportUniqueKey.StaticKey))
                    {
                        if (scope.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("404", $"Error for {obj.WidgetObj.WidgetName} - widget : report unique key is null");
                    }


                    // Spaces are stripped before the title swap, e.g. "Sales Report" with
                    // OldAppTitle "Sales" and NewAppTitle "Leads" becomes "SalesReport" and then
                    // "LeadsReport".
                    if (obj.WidgetObj.ReportUniqueKey != null && !string.IsNullOrEmpty(obj.WidgetObj.ReportUniqueKey.StaticKey) && obj.IsDuplicate)
                        obj.WidgetObj.ReportUniqueKey.StaticKey = obj.WidgetObj.ReportUniqueKey.StaticKey.Replace(" ", "")
                                                                  .Replace(obj.WidgetObj.OldAppTitle, obj.WidgetObj.NewAppTitle);

                    // A preloaded design on the import object is used as is; only when absent is
                    // it fetched by the design's static key.
                    if (obj.WidgetDesignInfo == null)
                    {
                        var selectresponse = await this.GetWidgetDesignByUniqueIdAsync(req, obj.WidgetObj.DesignKey.StaticKey);
                        widgetDesign = selectresponse.Result;
                    }
                    else
                    {
                        widgetDesign = obj.WidgetDesignInfo;
                    }
                    if (widgetDesign == null)
                    {
                        if (scope.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("404", $"Error for {obj.WidgetObj.WidgetName} - widget {obj.WidgetObj.DesignKey.StaticKey} WidgetDesign does not exist");
                    }
                    // Without a preloaded layout, the layout is fetched by the integer value of
                    // the widget's Layout enum.
                    if (obj.WidgetLayoutInfo == null)
                    {
                        var selectresponse = await this.GetWidgetLayoutByTypeIdAsync(req, (int)obj.WidgetObj.Layout);
                        widgetLayout = selectresponse.Result;
                    }
                    else
                    {
                        widgetLayout = obj.WidgetLayoutInfo;
                    }
                    if (widgetLayout == null)
                    {
                        if (scope.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("404", $"Error for {obj.WidgetObj.WidgetName} - widget: {obj.WidgetObj.Layout.ToString()} WidgetLayout does not exist ");
                    }

                    // The report is imported with the same IsDuplicate flag, and its new ReportId
                    // is what the saved widget links to.
                    if (!string.IsNullOrEmpty(obj.WidgetObj.ReportUniqueKey.StaticKey))
                    {
                        var importReportResponse = await reportInfoManager.ImportReportAsync(request, obj.WidgetObj.Report, obj.IsDuplicate);
                        // A null Result is treated as a failure even when the status is not Error,
                        // because a ReportId is read from it next.
                        if (importReportResponse.Status == ResponseStatus.Error || importReportResponse.Result == null)
                        {
                            if (scope.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse.CreateErrorResponse("404", $"Error for widget - {obj.WidgetObj.WidgetName}: Report Import Failed  - {importReportResponse.Message}");
                        }
                        reportId = importReportResponse.Result.ReportId;
                    }
                }


                // For Detail layouts, the properties are round-tripped through JSON into a
                // List<object> for Data and also copied field by field into DetailsWidgetProperty
                // entries.
                if (obj.WidgetObj.Layout == Enums.WidgetLayout.Detail)
                {
                    var detailWidgetdesignjson = JsonSerializer.Serialize(obj.WidgetObj.DetailWidgetDesign.WidgetProperties);
                    widgetData = JsonHelper.DeserializeJson<List<object>>(detailWidgetdesignjson);


                    foreach (var properties in obj.WidgetObj.DetailWidgetDesign.WidgetProperties)
                    {
                        var widgetproperty = new Themes.Requests.DetailsWidgetProperty
                        {
                            Label = properties.Label,
                            Value = properties.Value,
                            HyperLink = properties.HyperLink,
                            ConverterType = properties.ConverterType,
                            PropertyIndex = properties.PropertyIndex
                        };
                        detailWidgetProperty.Add(widgetproperty);
                    }

                }
                // For Kpi layouts, the design is serialized once and that JSON string is added as
                // a single element of Data.
                if (obj.WidgetObj.Layout == Enums.WidgetLayout.Kpi)
                {
                    var kpiwidgetdesignjson = JsonSerializer.Serialize(obj.WidgetObj.KpiWidgetDesign);
                    var kpiwidget = JsonHelper.DeserializeJson<KpiWidgetDesign>(kpiwidgetdesignjson);
                    widgetData.Add(kpiwidgetdesignjson);
                }

                if (obj.WidgetObj.AppProviders != null && obj.WidgetObj.AppProviders.Count > 0)
                {
                    // Preloaded app infos of the widget's app providers take priority; only when
                    // none match are providers resolved by unique key from the database.
                    if (obj.AppInfos != null && obj.AppInfos.Count > 0 && obj.AppInfos.Any(c => obj.WidgetObj.AppProviders.Contains(c.UniqueId)))
                    {
                        // Only preloaded apps whose UniqueId is listed as a provider contribute,
                        // so providers missing from AppInfos are not looked up in this branch.
                        appProviderIds = string.Join(",", obj.AppInfos.Where(c => obj.WidgetObj.AppProviders.Contains(c.UniqueId)).Select(s => s.InstalledAppId).ToList());
                        // Records a soft error when the joined id list comes out empty; the widget
                        // is still saved with an empty provider list.
                        if (string.IsNullOrEmpty(appProviderIds))
                            errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget : App infos does not exist for appwidget providers");
                    }
                    else
                    {
                        // Builds a single IN filter on UniqueId, so all listed providers are
                        // fetched in one query.
                        Exp appProviders = Exp.In(InstalledApp.Property.UniqueId.ToString(), obj.WidgetObj.AppProviders);
                        req.Filter(appProviders);
                        var selectAllInstalledAppResponse = await appManager.GetInstalledAppsAsync(req);
                        if (selectAllInstalledAppResponse.Result.Count > 0)
                            appProviderIds = string.Join(",", selectAllInstalledAppResponse.Result.Select(s => s.InstalledAppId).ToList());
                        else
                            errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget : App infos does not exist for appwidget providers");
                    }

                }
                // Each configuration is handled on its own. A problem records an error and
                // continues to the next one, so only that configuration is left out of
                // AppConfigurationData.
                if (obj.WidgetObj.WidgetConfigurations != null && obj.WidgetObj.WidgetConfigurations.Count > 0)
                {
                    foreach (var widgetconfig in obj.WidgetObj.WidgetConfigurations)
                    {
                        formRoles = new List<FormRole>();
                        // When duplicating, every configuration is re-pointed at the widget's own
                        // AppUniqueId, whatever app it named.
                        if (!string.IsNullOrEmpty(widgetconfig.AppName.StaticKey) && obj.IsDuplicate)
                            widgetconfig.AppName.StaticKey = obj.WidgetObj.AppUniqueId;

                        // Duplicates always fetch the installed app from the database; otherwise a
                        // preloaded app with the same UniqueId is used and only a miss triggers a
                        // fetch.
                        if (obj.IsDuplicate || !obj.AppInfos.Any(c => c.UniqueId == widgetconfig.AppName.StaticKey))
                        {
                            var selectresponse = await appManager.GetInstalledAppAsync(req, widgetconfig.AppName.StaticKey);
                            installedApp = selectresponse.Result;
                        }
                        else
                            installedApp = obj.AppInfos.Where(c => c.UniqueId == widgetconfig.AppName.StaticKey).FirstOrDefault();

                        // Without an installed app, the configuration cannot carry an
                        // InstalledAppId, so it is skipped.
                        if (installedApp == null)
                        {
                            errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget : {widgetconfig.AppName.StaticKey} InstalledApp does not exist for {widgetconfig.SettingName}-  configuration  ");
                            continue;
                        }

                        if (widgetconfig.SettingUrlType == SettingUrlType.Form)
                        {
                            if (widgetconfig.FormRoles != null && widgetconfig.FormRoles.Count > 0)
                            {
                                // formRoles is rebuilt only for form configurations that have
                                // roles; a configuration without them keeps the empty list set
                                // at the start of its iteration.
                                formRoles = new List<FormRole>();
                                // Each form role resolves its role from RoleInfos by name, or from
                                // the identity manager when RoleInfos is empty or has no match.
                                for (int i = 0; i < widgetconfig.FormRoles.Count; i++)
                                {
                                    if (obj.RoleInfos == null || obj.RoleInfos.Count == 0 || !obj.RoleInfos.Any(c => c.RoleName == widgetconfig.FormRoles[i].RoleName))
                                    {
                                        var selectrole = await identityManager.GetRoleAsync(req, widgetconfig.FormRoles[i].RoleName);
                                        roleInfo = selectrole.Result;
                                    }
                                    else
                                        roleInfo = obj.RoleInfos.Where(c => c.RoleName == widgetconfig.FormRoles[i].RoleName).FirstOrDefault();
                                    // A form role is built only when the role was not found or its
                                    // StatusId is 1; any other role status drops the entry without
                                    // recording an error.
                                    if (roleInfo == null || roleInfo.StatusId == 1)
                                    {
                                        // The form is taken from preloaded FormInfos by
                                        // FormUniqueId when present there, otherwise it is fetched
                                        // by that id.
                                        if (obj.FormInfos == null || obj.FormInfos.Count == 0 || !obj.FormInfos.Any(c => c.FormUniqueId == widgetconfig.FormRoles[i].FormUniqueId))
                                        {
                                            var selectform = await _formManager.GetFormAsync(req, widgetconfig.FormRoles[i].FormUniqueId);
                                            formInfo = selectform.Result;
                                        }
                                        else
                                            formInfo = obj.FormInfos.Where(c => c.FormUniqueId == widgetconfig.FormRoles[i].FormUniqueId).FirstOrDefault();
                                        if (formInfo == null)
                                        {
                                            errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget : {widgetconfig.FormRoles[i].FormName} - form doesn't exists for {widgetconfig.SettingName}-  configuration  ");
                                        }
                                        else
                                        {
                                            // AppConfigurationId is 0 here because the owning app
                                            // configuration has no id yet; RoleId falls back to 0
                                            // when the role was not found.
                                            var formrole = new FormRole
                                            {
                                                AppConfigurationId = 0,
                                                FormId = formInfo.FormId,
                                                RoleId = roleInfo != null ? roleInfo.RoleId : 0,
                                                JsText = widgetconfig.FormRoles[i].JsText
                                            };
                                            formRoles.Add(formrole);
                                        }
                                    }

                                }
                            }
                        }
                        // Stays 0 unless the configuration links to another widget.
                        var linkwidgetid = 0L;

                        if (widgetconfig.SettingUrlType == SettingUrlType.Widget)
                        {
                            if (widgetconfig.LinkWidgetObj == null)
                            {
                                errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget : link widget obj is null for {widgetconfig.SettingName}-  configuration  ");
                                continue;
                            }

                            // The linked widget is imported as-is (not duplicated). Empty preload
                            // lists and unset FormInfos make the nested call fetch apps, roles,
                            // permissions and forms from the database.
                            var widgetimport = new WidgetImport
                            {
                                WidgetObj = widgetconfig.LinkWidgetObj,
                                IsDuplicate = false,
                                AppInfos = new List<InstalledApp>(),
                                AppPermissionInfos = new List<AppPermission>(),
                                RoleInfos = new List<Role>(),
                                IsFromWidgetImport = true
                            };
                            // Only an Error status counts as a failure here; partial errors
                            // reported by the nested import are not copied into this widget's
                            // error list.
                            var importLinkWidgetResponse = await this.ImportWidgetAsync(request, widgetimport);
                            if (importLinkWidgetResponse.Status == ResponseStatus.Error)
                            {
                                errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget while importing {widgetconfig.LinkWidgetObj.UniqueKey.StaticKey} link widget for {widgetconfig.SettingName}-  configuration  ");
                                continue;
                            }
                            // The nested import returns no widget id, so the linked widget is read
                            // back by its unique key to get LinkWidgetId.
                            var selectlinkWidget = await this.GetWidgetByUniqueIdAsync(req, widgetconfig.LinkWidgetObj.UniqueKey.StaticKey);
                            if (selectlinkWidget.Result == null)
                            {
                                errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget : {widgetconfig.LinkWidgetUniqueId} link widget info doesn't exists for {widgetconfig.SettingName}-  configuration  ");
                                continue;
                            }
                            linkwidgetid = selectlinkWidget.Result.WidgetId;
                        }
                        AppPermission roleSetting;

                        // The app permission is matched by SystemName, from preloaded
                        // AppPermissionInfos unless duplicating or absent there.
                        if (obj.IsDuplicate || !obj.AppPermissionInfos.Any(c => c.SystemName == widgetconfig.SystemName))
                        {
                            var selectrolesetting = await appManager.GetAppPermissionBySystemNameAsync(req, widgetconfig.SystemName);
                            roleSetting = selectrolesetting.Result;
                        }
                        else
                            roleSetting = obj.AppPermissionInfos.Where(c => c.SystemName == widgetconfig.SystemName).FirstOrDefault();

                        if (roleSetting == null)
                        {
                            errors.Add($"Error for {obj.WidgetObj.WidgetName} - widget : {widgetconfig.SystemName} - RoleSetting Info doesn't exists for {widgetconfig.SettingName}-  configuration  ");
                            continue;
                        }

                        // When duplicating, SettingName gets the title swap, and UniqueId gets the
                        // same space-strip and title swap used for the report key.
                        var appconfig = new Apps.Requests.AppConfiguration
                        {
                            AppConfigType = widgetconfig.AppConfigType,
                            SettingName = obj.IsDuplicate ? widgetconfig.SettingName.Replace(obj.WidgetObj.OldAppTitle, obj.WidgetObj.NewAppTitle) : widgetconfig.SettingName,
                            SettingUrl = widgetconfig.SettingUrl,
                            Permission = widgetconfig.Permission,
                            SettingUrlType = widgetconfig.SettingUrlType,
                            UniqueId = obj.IsDuplicate ? widgetconfig.UniqueKey.StaticKey.Replace(" ", "")
                                                         .Replace(obj.WidgetObj.OldAppTitle, obj.WidgetObj.NewAppTitle) : widgetconfig.UniqueKey.StaticKey,
                            Ungrouped = widgetconfig.Ungrouped,
                            Icon = widgetconfig.Icon,
                            JsFunction = widgetconfig.JsFunction,
                            IsDefault = widgetconfig.IsDefault,
                            PropertyIndex = widgetconfig.PropertyIndex,
                            InstalledAppId = installedApp == null ? 0 : installedApp.InstalledAppId,
                            InstalledAppGuid = installedApp == null ? string.Empty : installedApp.VersionGuid,
                            AppPermissionId = roleSetting.AppPermissionId,
                            SettingDesignHtml = widgetconfig.SettingDesignHtml,
                            DynamicJs = widgetconfig.DynamicJs,
                            FormRoles = formRoles,
                            FormSize = widgetconfig.FormSize,
                            LinkWidgetId = linkwidgetid
                        };
                        appConfigurationData.Add(appconfig);

                    }
                }

                // When duplicating or when no WidgetInfo is preloaded, the existing widget is
                // looked up by its possibly prefixed key. WidgetId is 0 when none exists.
                var widgetInfo = obj.IsDuplicate || obj.WidgetInfo == null ? (await this.GetWidgetByUniqueIdAsync(req, obj.WidgetObj.UniqueKey.StaticKey)).Result : obj.WidgetInfo;
                
                // All resolved pieces meet here; ids for parts that were never resolved (design,
                // layout, report) are sent as 0.
                var widgetobj = new Ellano.Platform.Themes.Requests.Widget()
                {
                    WidgetId = widgetInfo == null ? 0 : widgetInfo.WidgetId,
                    WidgetName = obj.WidgetObj.WidgetName,
                    WidgetFormatId = obj.WidgetObj.WidgetFormatId,
                    WidgetTypeId = obj.WidgetObj.WidgetTypeId,
                    WidgetUrl = obj.WidgetObj.WidgetUrl,
                    Width = obj.WidgetObj.Width,
                    Height = obj.WidgetObj.Height,
                    X = obj.WidgetObj.X,
                    Y = obj.WidgetObj.Y,
                    IsMandatory = obj.WidgetObj.IsMandatory,
                    Parameters = obj.WidgetObj.Parameters,
                    UniqueId = obj.WidgetObj.UniqueKey.StaticKey,
                    WidgetLayoutId = widgetLayout == null ? 0 : widgetLayout.WidgetLayoutId,
                    WidgetDesignId = widgetDesign == null ? 0 : widgetDesign.WidgetDesignId,
                    Data = widgetData,
                    DataListId = 0,
                    AppProviderIds = appProviderIds,
                    AppConfigurationData = appConfigurationData,
                    DetailWidgetData = detailWidgetProperty,
                    ReportId = reportId,
                    CssProperty = obj.WidgetObj.CssProperty,
                    ViewAllStages = obj.WidgetObj.ViewAllStages,
                    StaticJsPath = obj.WidgetObj.StaticJsPath,
                    LinkReportData = obj.WidgetObj.KpiWidgetDesign == null ? null : obj.WidgetObj.KpiWidgetDesign.LinkReportData,
                    CustomHtml = obj.WidgetObj.CustomHtml,
                    IsFromWidgetImport = obj.IsFromWidgetImport,
                    IsFromAppImport = obj.IsFromAppImport
                };
                // A save failure discards everything done under a locally started transaction,
                // including the imported report and any linked widgets.
                var saveWidget = await this.SaveWidgetAsync(request, widgetobj);
                if (saveWidget.Status == ResponseStatus.Error)
                {
                    if (scope.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("404", $"Error while saving {obj.WidgetObj.WidgetName} - widget :{saveWidget.Message}");
                }

                // Soft errors still commit. Their messages are joined with "; \n", so "a" and "b"
                // give "a; \nb" in Result.
                if (errors.Count > 0)
                {
                    var errorString = string.Join("; \n", errors.ToArray());
                    if (scope.StartedLocal)
                        await request.CommitTransactionAsync();
                    return new ActionResponse()
                    {
                        Status = ResponseStatus.Success,
                        Result = errorString,
                        Message = $"{obj.WidgetObj.WidgetName} imported with partial errors"
                    };
                }

                // Reached only when the save succeeded and no soft errors were recorded.
                if (scope.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Sucess");
            }
        }
    }
}
