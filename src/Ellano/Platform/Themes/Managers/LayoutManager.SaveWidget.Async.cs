/*
 * Saves a widget (new or edited) and its layout-specific records inside one transaction, and
 * returns the widget's new ids. It first validates the request and loads the existing row when
 * editing. It then writes any static JavaScript snippets to files under wwwroot/widgets and copies
 * the request fields onto the widget entity. If an edit moves the widget to a different layout, it
 * deletes the records that belonged to the old layout type. It then saves the detail, KPI or
 * report record for the current layout, the portlet settings, the configurations and the provider
 * links. Each error exit rolls back, but only when this call opened the transaction.
 */
using Ellano.Core.Helpers;
using Ellano.Dependency;
using System.IO;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Requests;
using AppConfiguration = Ellano.Platform.Apps.Requests.AppConfiguration;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager
    {
        #region SaveWidgetAsync
        /// <summary>
        /// Validation runs before any transaction is opened, so invalid input returns with Code "1"
        /// and nothing written. Every later failure returns an error response built from a code
        /// string and a message. Success carries only the widget id, layout id, design id and
        /// version guid.
        /// </summary>
        public async Task<ActionResponse<Infos.Widget>> SaveWidgetAsync(ActionRequest request, Requests.Widget obj)
        {
            // The file helper is resolved up front but is only used when a KPI widget uploads an
            // icon file.
            var _fileManager = DependencyConfig.Resolve<IFileHelper>();
            var validateResult = await obj.ValidateAsync(request);
            ActionResponse response = new ActionResponse();
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();

            //Check for resource validation errors
            if (validateResult.Status == ResponseStatus.Error)
            {
                return new Ellano.Platform.Data.ActionResponse<Infos.Widget>
                {
                    Code = "1",
                    Message = validateResult.Message,
                    Status = ResponseStatus.Error
                };
            }

            // Stays 0 for a new widget; for an edit it holds the widget's layout as stored before
            // this save, so the old and requested layouts can be compared later.
            long layoutId = 0;
            WidgetEntity entity = new WidgetEntity();
            var detailWidgetInfo = new SelectResponse<Infos.DetailsWidget>();
            var widgetLayoutInfo = new Ellano.Platform.Data.SelectResponse<Infos.WidgetLayout>();
            Infos.Widget widgetInfo = new Infos.Widget();
            // This one select request is reused for most lookups in the method. Its filters are
            // cleared with Filter(null) before the layout and detail lookups.
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            string path = string.Empty;

            // StartedLocal tells whether this call opened the transaction. Each rollback and the
            // final commit are guarded by it, so a transaction begun by a caller is left for that
            // caller to finish.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                //save widget
                //check is new/edit
                if (obj.WidgetId == 0)
                    entity.__IsNewEntity = true;
                else
                {
                    // For an edit, the stored row is loaded so that the fields not copied from the
                    // request below keep their saved values.
                    entity = await _repository
                                .GetAsync<WidgetEntity>(sRequest, obj.WidgetId);
                    entity.__IsNewEntity = false;
                    // Must be read before the entity's WidgetLayoutId is overwritten by the
                    // request value further down, otherwise a layout change could not be detected.
                    layoutId = entity.WidgetLayoutId;
                }

                if (obj.AppConfigurationData != null)
                {
                    // The target folder is resolved from the process working directory, not from
                    // the content root.
                    string uploadedDirectory = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot/widgets");
                    var list = new Dictionary<string, string>();
                    // Acts as a flag (0 or 1) for whether path already has its first entry, so
                    // later names are joined with a leading comma.
                    var exist = 0;
                    for (int i = 0; i < obj.AppConfigurationData.Count; i = i + 1)
                    {
                        AppConfiguration confugaration = obj.AppConfigurationData[i];
                        // Only the text before the first comma of SettingUrl names the file; for
                        // example "chart.js,extra" gives "chart.js".
                        string filename = confugaration.SettingUrl.Split(',')[0];
                        string filepath = Path.Combine(uploadedDirectory, filename);
                        // A name such as "../app.js" resolves outside the widgets folder, so the
                        // whole save is rolled back and a "400" error is returned before any file
                        // is touched.
                        if (!IsWithinDirectory(uploadedDirectory, filepath))
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return Ellano.Platform.Data.ActionResponse<Infos.Widget>
                                    .CreateErrorResponse("400", obj.WidgetName + "- widget saving failed : invalid setting url");
                        }
                        // The old file is deleted for every configuration entry, StaticJS or not,
                        // because the write below appends; without this, content from earlier
                        // saves would pile up in the file.
                        if (File.Exists(filepath))
                            File.Delete(filepath);
                        if (confugaration.SettingUrlType == SettingUrlType.StaticJS)
                        {
                            // Checks whether an earlier entry in this request already collected
                            // script for the same file name.
                            var file = list.Where(x => x.Key == filename);
                            List<KeyValuePair<string, string>> data = file.ToList();
                            // DynamicJs arrives percent-escaped; for example "%7Ba%7D" becomes
                            // "{a}".
                            string decodedjs =
                                Uri.UnescapeDataString(confugaration.DynamicJs);
                            if (data.Count == 0)
                            {
                                // The first entry for a file name creates its dictionary slot.
                                list.Add(filename, decodedjs);
                                if (exist == 0)
                                {
                                    path = "widgets/" + filename;
                                    exist = 1;
                                }
                                else
                                    path = path + ",widgets/" + filename;
                            }
                            else
                            {
                                // Later entries for the same name are joined to the collected text
                                // with ",\n". The key is removed and added again with the merged
                                // value, so each file name keeps exactly one entry.
                                string value = file.ToList()[0].Value
                                    + ",\n" + decodedjs;
                                string key = file.ToList()[0].Key;
                                list.Remove(key);
                                list.Add(key, value);
                            }
                        }
                    }
                    if (list.Count > 0)
                    {
                        // The folder is created only when there is script to write, so saves
                        // without StaticJS entries leave the disk alone.
                        if (!Directory.Exists(uploadedDirectory))
                        {
                            Directory.CreateDirectory(uploadedDirectory);
                        }
                        foreach (KeyValuePair<string, string> item in list)
                        {
                            // The variable name is the file name up to its first dot. For
                            // "chart.js" with snippets "a:1" and "b:2" the file holds
                            // "Widget_chart={a:1,\nb:2};".
                            string name = item.Key.Split('.')[0].Trim() + "={";
                            File.AppendAllText(Path.Combine(uploadedDirectory, item.Key), "Widget_" + name + item.Value + "};");
                        }
                    }
                }

                //save data to entity
                entity.WidgetName = obj.WidgetName;
                entity.WidgetTypeId = obj.WidgetTypeId;
                entity.WidgetDesignId = obj.WidgetDesignId;
                entity.WidgetLayoutId = obj.WidgetLayoutId;
                entity.WidgetFormatId = obj.WidgetFormatId;
                entity.Width = obj.Width;
                entity.IsMandatory = obj.IsMandatory;
                entity.ImageUrl = obj.ImageUrl;
                entity.WidgetUrl = obj.WidgetUrl;
                // Spaces become underscores, so "Sales Chart" is stored as "Sales_Chart". The
                // detail and KPI records below still receive the raw UniqueId.
                entity.UniqueId = obj.UniqueId.Replace(" ", "_");
                entity.ReportId = obj.ReportId;
                entity.Highlighter = obj.Highlighter;
                entity.IconName = obj.IconName;
                entity.Parameter = obj.Parameters;
                entity.Height = obj.Height;
                entity.X = obj.X;
                entity.Y = obj.Y;
                entity.StaticJsPath = obj.StaticJsPath;
                entity.CustomHtml = obj.CustomHtml;
                // Inside a portlet the CSS is stored on the portlet widget row further down
                // instead of on the widget itself.
                if (obj.PortletWidgetId == 0)
                {
                    entity.CssProperty = obj.CssProperty;
                }
                entity.ViewAllStages = obj.ViewAllStages;

                //save widget entity
                var result = await _repository
                                .SaveAsync<WidgetEntity>(request, entity);
                // The saved entity replaces the local one, so __Id and versionguid reflect the
                // stored row. An __Id of 0 is treated as a failed save.
                entity = result.Result;

                if (entity.__Id == 0)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return Ellano.Platform.Data.ActionResponse<Infos.Widget>
                            .CreateErrorResponse("404", obj.WidgetName + "- widget saving failed");
                }

                // Clears any filters carried over from the incoming request so the id-based
                // lookups below are not narrowed by them.
                sRequest.Filter(null);

                widgetInfo.WidgetId = entity.__Id;
                widgetInfo.WidgetLayoutId = entity.WidgetLayoutId;
                widgetInfo.WidgetDesignId = entity.WidgetDesignId;
                widgetInfo.VersionGuid = entity.versionguid;

                // Looks up the layout the widget had before this save; for a new widget layoutId
                // is 0.
                widgetLayoutInfo = await GetWidgetLayoutByIdAsync(sRequest, layoutId);

                // Cleanup runs only when an existing widget is moved to a different layout. It
                // removes the record matching the old layout type (detail, KPI or list) so no
                // stale child record stays attached.
                if (layoutId != 0
                    && layoutId != obj.WidgetLayoutId)
                {
                    if (widgetLayoutInfo.Result != null)
                    {
                        if (widgetLayoutInfo.Result.WidgetLayoutTypeId == (int)Enums.WidgetLayout.Detail)
                        {
                            detailWidgetInfo = await GetDetailsWidgetAsync(sRequest, widgetInfo.WidgetId);

                            //delete detail widget poperties
                            if (detailWidgetInfo.Result != null)
                            {
                                var widgetPropsInfo = await GetDetailWidgetPropertiesAsync(sRequest, detailWidgetInfo.Result.DetailWidgetId);
                                // Detail properties are deleted before their parent detail widget
                                // row, child rows first.
                                foreach (var item in widgetPropsInfo.Result)
                                {
                                    await _repository.DeleteAsync<DetailsWidgetPropertyEntity>(request, item.DetailsWidgetPropertyId);
                                }
                                await _repository.DeleteAsync<DetailsWidgetEntity>(request, detailWidgetInfo.Result.DetailWidgetId);
                            }
                        }
                        else if (widgetLayoutInfo.Result.WidgetLayoutTypeId == (int)Enums.WidgetLayout.Kpi)
                        {
                            //delete kpi poperties
                            var kpiWidgetInfo = await GetKPIWidgetAsync(sRequest, widgetInfo.WidgetId);
                            if (kpiWidgetInfo.Result != null)
                                await _repository.DeleteAsync<KPIWidgetEntity>(request, kpiWidgetInfo.Result.KPIWidgetId);
                        }
                        else if (widgetLayoutInfo.Result.WidgetLayoutTypeId == (int)Enums.WidgetLayout.List)
                        {
                            //delete list poperties
                            var listWidgetInfo = await GetListWidgetAsync(sRequest, widgetInfo.WidgetId);
                            if (listWidgetInfo.Result != null)
                                await _repository.DeleteAsync<ListWidgetEntity>(request, listWidgetInfo.Result.ListWidgetId);
                        }
                    }
                    else
                    {
                        //widget layout is mandatory
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return Ellano.Platform.Data.ActionResponse<Infos.Widget>
                                        .CreateErrorResponse("404", obj.WidgetName + "Widget saving failed : widget layout does not exist");
                    }
                }

                // Reloads the layout, now using the id just saved, with a fresh select request
                // built from the incoming request.
                widgetLayoutInfo = await GetWidgetLayoutByIdAsync(SelectRequest.FromRequest(request), entity.WidgetLayoutId);
                // With no layout id in the request, none of the layout-specific records are
                // created or updated.
                if (obj.WidgetLayoutId != 0)
                {
                    if (widgetLayoutInfo.Result != null)
                    {
                        //detail widget config
                        if (widgetLayoutInfo.Result.WidgetLayoutTypeId == (int)Enums.WidgetLayout.Detail)
                        {
                            sRequest.Filter(null);

                            // get
                            detailWidgetInfo = await GetDetailsWidgetAsync(sRequest, widgetInfo.WidgetId);
                            string linkurl = string.Empty;
                            string icon = string.Empty;
                            // When Data has items, its first item's string form is parsed as a
                            // detail widget only to take its link url and icon; otherwise both
                            // stay empty.
                            if (obj.Data != null && obj.Data.Count > 0)
                            {

                                Requests.DetailWidget jObject = ((object)obj.Data.FirstOrDefault()).ToString().DeserializeJson<Requests.DetailWidget>();
                                linkurl = jObject.LinkUrl;
                                icon = jObject.Icon;

                            }
                            // save
                            var DetailWidget = new Requests.DetailWidget
                            {
                                WidgetLayoutId = entity.WidgetLayoutId,
                                WidgetDesignId = entity.WidgetDesignId,
                                UniqueId = obj.UniqueId,
                                ReportId = obj.ReportId,
                                Parameters = obj.Parameters,

                                WidgetId = widgetInfo.WidgetId,
                                Title = obj.WidgetName,

                                DetailWidgetData = obj.DetailWidgetData,
                                DetailWidgetId = detailWidgetInfo.Result == null ? 0 : detailWidgetInfo.Result.DetailWidgetId,
                                LinkUrl = linkurl,
                                Icon = icon
                            };
                            await SaveDetailWidgetAsync(request, DetailWidget);
                        }

                        //kpi widget config
                        if (widgetLayoutInfo.Result.WidgetLayoutTypeId == (int)Enums.WidgetLayout.Kpi)
                        {
                            // get
                            var kpiWidgetInfo = await GetKPIWidgetAsync(sRequest, widgetInfo.WidgetId);
                            // Unlike the detail branch, this parse expects obj.Data to be non-null
                            // and to hold at least one element.
                            var jObject = ((object)obj.Data.FirstOrDefault()).ToString().DeserializeJson<KPI>();

                            var projectPath = string.Empty;
                            // Icon choice: a newly uploaded file wins, then the icon already
                            // stored on the KPI record; with no File object at all the icon
                            // becomes an empty string.
                            if (jObject.File != null)
                            {
                                if (!string.IsNullOrEmpty(jObject.File.FileData))
                                {
                                    // The stored name joins name and type; for example "logo" and
                                    // "png" give "logo.png". The Icon value from the data is
                                    // passed as the file path, and the file is saved under the
                                    // caller's tenant.
                                    var fileObj = new Ellano.Core.Helpers.Files.Requests.File(jObject.File.FileData, jObject.File.FileName + "." + jObject.File.FileType);
                                    fileObj.FilePath = jObject.Icon;
                                    // Save the file
                                    projectPath = await _fileManager.SaveFileAsync(fileObj, request.Identity.TenantId);
                                }
                                else if (kpiWidgetInfo.Result != null && !string.IsNullOrEmpty(kpiWidgetInfo.Result.Icon))
                                {
                                    projectPath = kpiWidgetInfo.Result.Icon;
                                }
                            }

                            // KPIWidget 
                            var KPIWidget = new KPI
                            {
                                WidgetLayoutId = entity.WidgetLayoutId,
                                WidgetDesignId = entity.WidgetDesignId,

                                ReportId = obj.ReportId,
                                Parameters = obj.Parameters,
                                UniqueId = obj.UniqueId,

                                WidgetId = widgetInfo.WidgetId,
                                Title = obj.WidgetName,
                                Icon = projectPath,
                                Color = jObject.Color,
                                LinkReportId = jObject.LinkReportId,
                                Selected_Columns = jObject.Selected_Columns,
                                KPIWidgetId = kpiWidgetInfo.Result == null ? 0 : kpiWidgetInfo.Result.KPIWidgetId,
                                Selected_Columns_Labels = jObject.Selected_Columns_Labels,
                                KpiHeight = jObject.KpiHeight,
                                KpiSetting = jObject.KpiSetting,
                                PortletWidgetId = obj.PortletWidgetId

                            };
                            // LinkReportId starts as the value from the data. It is replaced only
                            // when a linked report unique id and link report data with a unique id
                            // are both given.
                            if (jObject != null && !string.IsNullOrEmpty(jObject.LinkReportUniqueId))
                            {
                                var reportmanager = DependencyConfig.Resolve<IReportManager>();
                                ActionResponse<Analytics.Infos.Report> reportresult = new ActionResponse<Analytics.Infos.Report>();
                                if (obj.LinkReportData != null && !String.IsNullOrEmpty(obj.LinkReportData.UniqueId))
                                {
                                    // A report found with the same id as this widget's own report
                                    // is linked directly. A different one, or none found, causes
                                    // the link data to be imported; the imported report's id is
                                    // used, or 0 when the import returns no result.
                                    var reportInfo = await reportmanager.GetReportAsync(sRequest, obj.LinkReportData.UniqueId);
                                    if (reportInfo.Result != null)
                                    {
                                        if (obj.ReportId == reportInfo.Result.ReportId)
                                        {
                                            KPIWidget.LinkReportId = obj.ReportId;
                                        }
                                        else
                                        {
                                            reportresult = await reportmanager.ImportReportAsync(request, obj.LinkReportData, false);
                                            KPIWidget.LinkReportId = reportresult.Result != null ? reportresult.Result.ReportId : 0;
                                        }
                                    }
                                    else
                                    {
                                        if (obj.LinkReportData != null)
                                        {
                                            //import report
                                            reportresult = await reportmanager.ImportReportAsync(request, obj.LinkReportData, false);
                                            KPIWidget.LinkReportId = reportresult.Result != null ? reportresult.Result.ReportId : 0;
                                        }
                                    }
                                }
                            }
                            // The KPI record is saved after its link report has been resolved, so
                            // it stores the final LinkReportId.
                            await SaveKpiWidgetAsync(request, KPIWidget);
                        }

                        //report widget config
                        if (widgetLayoutInfo.Result.WidgetLayoutTypeId == (int)Enums.WidgetLayout.Report)
                        {
                            // get
                            var reportWidgetInfo = await GetReportWidgetAsync(sRequest, widgetInfo.WidgetId);

                            // save   
                            var ReportWidget = new Requests.ReportWidget
                            {
                                ReportId = obj.ReportId,
                                ReportWidgetId = reportWidgetInfo.Result == null ? 0 : reportWidgetInfo.Result.ReportWidgetId,
                                WidgetId = widgetInfo.WidgetId
                            };
                            await SaveReportWidgetAsync(request, ReportWidget);
                        }
                    }
                    else
                    {
                        //widget layout is mandatory
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return Ellano.Platform.Data.ActionResponse<Infos.Widget>
                                        .CreateErrorResponse("500", obj.WidgetName + "Widget saving failed : widget layout does not exist");
                    }
                }

                // For widgets inside a portlet, the existing portlet widget row is loaded and its
                // CSS, height and collapse state are updated from the request.
                if (obj.PortletWidgetId != 0)
                {
                    PortletWidgetEntity portletwidgetEntity = new PortletWidgetEntity();
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    portletwidgetEntity.__IsNewEntity = false;
                    portletwidgetEntity = await _repository
                                                .GetAsync<PortletWidgetEntity>(srequest, obj.PortletWidgetId);
                    portletwidgetEntity.PortletWidgetCss = obj.CssProperty;
                    portletwidgetEntity.PortletWidgetHeight = obj.PortletWidgetHeight;
                    portletwidgetEntity.IsCollapse = obj.IsCollapse;
                    var res = await _repository.SaveAsync<PortletWidgetEntity>(request, portletwidgetEntity);
                }
                //save back the configurations list
                response = await SaveWidgetConfigurationsAsync(request, widgetInfo.WidgetId, obj);
                if (response.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return Ellano.Platform.Data.ActionResponse<Infos.Widget>
                                    .CreateErrorResponse("404", response.Message);
                }

                // Provider links are written only when the request lists provider ids; an error
                // rolls back the whole save.
                if (widgetInfo.WidgetId != 0
                    && !String.IsNullOrEmpty(obj.AppProviderIds))
                {
                    //save back the acces data
                    response = await SaveAppWidgetProvidersAsync(request, widgetInfo.WidgetId, obj);
                    if (response.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return Ellano.Platform.Data.ActionResponse<Infos.Widget>
                                        .CreateErrorResponse("404", response.Message);
                    }
                }
                // Files written to wwwroot/widgets are on disk already and are not undone by a
                // rollback; only database work is covered by the transaction.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                return Ellano.Platform.Data.ActionResponse<Infos.Widget>
                                .CreateSuccessResponse("Widget saved successfully", widgetInfo);
            }
        }
        #endregion

        #region GetWidgetsAsync

        /// <summary>
        /// Passes the select request straight to the base class list query for widget infos.
        /// </summary>
        public async Task<SelectResponse<List<Infos.Widget>>> GetWidgetsAsync(SelectRequest request)
        {
            return await base.GetListAsync<Infos.Widget>(request);
        }
        #endregion

        /// <summary>
        /// Resolves both paths to absolute form and tests a prefix. The base gets exactly one
        /// trailing separator, so ".../widgets2/a.js" does not match ".../widgets". The comparison
        /// is ordinal and therefore case-sensitive.
        /// </summary>
        private static bool IsWithinDirectory(string baseDirectory, string filePath)
        {
            string basePath = Path.GetFullPath(baseDirectory)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.Ordinal);
        }

    }
}
