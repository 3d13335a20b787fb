/*
 * Reads widget configuration for structure designs and detail widgets, and previews detail widget
 * data from a report. For admins, portlet widgets for a design come straight from a filtered list
 * query. For other identities, they come from the design's portlet, with stage visibility checked
 * widget by widget. A detail widget is loaded by widget id, and its property list is then attached
 * through a second query on the same request object. Preview runs a report's table query and
 * reshapes the rows into dictionaries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Infos;
using Ellano.Core.Helpers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Themes.Requests;
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Infos;
using System.Reflection.Emit;
using System.IO.Compression;
using PortletWidget = Ellano.Platform.Themes.Infos.PortletWidget;
using DetailsWidgetProperty = Ellano.Platform.Themes.Infos.DetailsWidgetProperty;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        public async Task<SelectResponse<List<PortletWidget>>> GetPortletWidgetsByStructureDesignidAsync(Ellano.Platform.Data.SelectRequest request, long structuredesignid, long stageid)
        {
            var _structureManager = DependencyConfig.Resolve<IStructureManager>();

            // The design id condition is ANDed with any filter the caller already set, so caller
            // filters narrow the result rather than replace it.
            var exp = Exp.Eq(PortletWidget.Property.StructureDesignId.ToString(), structuredesignid);
            exp = request.Filter() == null ? exp : request.Filter() & exp;

            if (!request.Identity.IsAdmin)
            {
                // Non-admins get widgets by the design's portlet id, which assumes the design
                // lookup returns a record.
                var structuredesigninfo = await _structureManager.GetStructureDesignAsync(request, structuredesignid);
                var widgetlist = await this.GetWidgetsByPortletIdAsync(request, structuredesigninfo.Result.PortletId);

                var widgetsexclude = new List<PortletWidget>();
                foreach (var item in widgetlist.Result)
                {
                    // Widgets visible in all stages are kept. Others stay only if an active stage
                    // row (StatusId 1) matches the requested stage. For example, rows {stage 3,
                    // status 1} and {stage 5, status 0} keep the widget for stageid 3 but drop it
                    // for stageid 5.
                    if (item.ViewAllStages == false)
                    {
                        var widgetstages = await this.GetWidgetStagesAsync(request, item.PortletWidgetId);
                        // A widget limited to certain stages that has no stage rows at all is
                        // excluded.
                        if (widgetstages != null && widgetstages.Result != null && widgetstages.Result.Count > 0)
                        {
                            var _widgetstages = widgetstages.Result;
                            var _widgetstagesfilter = _widgetstages.Where(a => a.StatusId == 1
                                                                                && a.StageId == stageid).ToList();
                            if (_widgetstagesfilter.Count == 0)
                                widgetsexclude.Add(item);
                        }
                        else
                            widgetsexclude.Add(item);
                    }
                }

                // The excluded items are the same instances taken from widgetlist, so Except
                // removes each one; Except also drops duplicates from the result.
                var result = widgetlist.Result.Except(widgetsexclude).ToList();
                // The reported count is the count after stage exclusion.
                return SelectResponse<List<PortletWidget>>.CreateSuccessResponse("200", result, result.Count);
            }
            else
            {
                request.Filter(exp);
                return await GetListAsync<PortletWidget>(request);
            }

        }

        public async Task<SelectResponse<List<PortletWidget>>> GetPortletWidgetsByStructureDesignidAsync(Ellano.Platform.Data.SelectRequest request, long structuredesignid)
        {
            var exp = Exp.Eq(PortletWidget.Property.StructureDesignId.ToString(), structuredesignid);
            // Unlike the stage-aware overload, this one applies the design filter for every
            // identity.
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);

            return await GetListAsync<PortletWidget>(request);
        }

        [SelectMethod(ApiName = "Get Detail Widget",
           AppName = "platform",
           Description = "get Detail Widget",
           UniqueName = "ellano_navigation_detailwidgetbywidgetid_get",
           MethodName = "getdetailwidget",
           ModuleName = "widgets",
           PackageName = "ellano",
           ParamName1 = "WidgetId")]
        public async Task<SelectResponse<DetailsWidget>> GetDetailsWidgetAsync(Ellano.Platform.Data.SelectRequest request, long WidgetId)

        {
            // The widget id filter serves the single-record lookup. The same request is then
            // reused for the property query, which filters by the detail widget id instead.
            request.Filter(Exp.Eq(DetailsWidget.Property.WidgetId.ToString(), WidgetId));
            var detailwidgetinfo = await GetSingleAsync<DetailsWidget>(request);

            if (detailwidgetinfo.Result != null)
            {
                var detailwidgetproperties = await this.GetDetailWidgetPropertiesAsync(request, detailwidgetinfo.Result.DetailWidgetId);

                // Properties are attached only when at least one exists, so an empty result leaves
                // DetailsWidgetProperties as loaded.
                if (detailwidgetproperties.Result != null && detailwidgetproperties.Result.Count > 0)
                    detailwidgetinfo.Result.DetailsWidgetProperties = detailwidgetproperties.Result;
            }
            return detailwidgetinfo;
        }

        public async Task<SelectResponse<List<DetailsWidgetProperty>>> GetDetailWidgetPropertiesAsync(Ellano.Platform.Data.SelectRequest request, long DetailWidgetId)
        {
            request.Filter(Exp.Eq(DetailsWidgetProperty.Property.DetailWidgetId.ToString(), DetailWidgetId));
            return await GetListAsync<DetailsWidgetProperty>(request);
        }

        [SelectMethod(ApiName = "Detail Preview Widget",
           AppName = "platform",
           Description = "Get Preview Details Widget Data",
           UniqueName = "ellano_navigation_DetailsPreviewwidget_get",
           MethodName = "PreviewDetailwidget",
           ModuleName = "widgets",
           PackageName = "ellano")]
        public async Task<SelectResponse<Detail>> PreviewAsync(Ellano.Platform.Data.SelectRequest srequest, DetailWidget dynamicParameters)
        {
            Detail Detaillist = new Detail();

            // The report manager takes an action request, so the incoming select request is
            // converted first.
            var request = Ellano.Platform.Data.ActionRequest.FromRequest(srequest);

            long reportid = dynamicParameters.ReportId;
            // Only ReportId from dynamicParameters is passed to the viewer.
            ReportViewer obj = new ReportViewer();
            obj.ReportId = reportid;

            var reportmanager = DependencyConfig.Resolve<IReportManager>();

            var dt = await reportmanager.GetTableDataAsync(request, obj);
            // The casts require the report data to be a DataTable and the helper's output to be a
            // list of row dictionaries; otherwise the cast throws.
            dynamic tabledata = Ellano.Core.Helpers.JsonHelper.ToJson((System.Data.DataTable)dt);

            Detaillist.Data = (List<Dictionary<string, object>>)tabledata;
            // Only Result is set on the response; no status code or count is filled in here.
            var res = new SelectResponse<Detail>();
            res.Result = Detaillist;

            return res;
        }

    }
}
