/*
 * Resolves a report's default viewer id and builds a small preview of a report's data.
 * GetDefaultViewerIdAsync asks the viewer manager for the viewer type. It then looks up the
 * type-specific view by a name made from the viewer name and the report name.
 * GetPreviewFromNsDbAsync turns the report's columns into a column list and may switch the request
 * to tenant 0 for common data lists. It then applies the static filter and queries the repository
 * for the first page. GetCommonFiltersApiAsync exposes the common filter lookup as a select API.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Helpers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Managers;
using Report = Ellano.Platform.Analytics.Requests.Report;
using CommonFilter = Ellano.Platform.Analytics.Infos.CommonFilter;

namespace Ellano.Platform.Analytics.Managers
{
    //Report
    internal partial class ReportManager : BaseManager, IReportManager
    {
        private readonly IViewerManager _viewerManager;

        /// <summary>
        /// Returns 0 if the type lookup fails or has no result, or if the type id is not 2, 3, 4 or
        /// 5. It also returns 0 if the type-specific lookup finds nothing. The response is held as
        /// dynamic because each view type returns a different result type with its own id property.
        /// </summary>
        public async Task<long> GetDefaultViewerIdAsync(SelectRequest srequest, long reportId, long viewerId, string reportName)
        {
            long defaultViewerId = 0;

            var res = await _viewerManager.GetViewerTypeAsync(srequest, reportId, viewerId);

            if (res.Status == ResponseStatus.Success && res.Result != null)
            {
                dynamic viewerRes = null;

                switch (res.Result.ViewerTypeId)
                {
                    //Map View
                    case 4:

                        // Only the viewer name is trimmed: viewer name " Main " with report
                        // "Sales" looks up "Main_Sales".
                        viewerRes = await _viewerManager.GetMapViewAsync(srequest, res.Result.ViewerName.Trim() + "_" + reportName);

                        if (viewerRes != null && viewerRes.Result != null)
                        {
                            defaultViewerId = viewerRes.Result.MapViewId;
                        }
                        break;

                    //Template View
                    case 2:

                        viewerRes = await _viewerManager.GetTemplateAsync(srequest, res.Result.ViewerName.Trim() + "_" + reportName);

                        if (viewerRes != null && viewerRes.Result != null)
                        {
                            defaultViewerId = viewerRes.Result.TemplateViewId;
                        }

                        break;

                    //Calendar View
                    case 3:

                        viewerRes = await _viewerManager.GetCalendarViewAsync(srequest, res.Result.ViewerName.Trim() + "_" + reportName);

                        if (viewerRes != null && viewerRes.Result != null)
                        {
                            defaultViewerId = viewerRes.Result.CalendarViewId;
                        }

                        break;

                    //Card View
                    case 5:

                        viewerRes = await _viewerManager.GetCardViewAsync(srequest, res.Result.ViewerName.Trim() + "_" + reportName);

                        if (viewerRes != null && viewerRes.Result != null)
                        {
                            defaultViewerId = viewerRes.Result.CardViewId;
                        }

                        break;
                }
            }

            return defaultViewerId;
        }

        private async Task<SelectResponse<Json>> GetPreviewFromNsDbAsync(SelectRequest srequest, Report obj, bool Asjson, DataList DataListInfo)
        {
            // A report with null or empty ReportColumns fails before the request's tenant id is
            // touched.
            if (obj.ReportColumns == null || obj.ReportColumns.Count == 0)
            {
                return new SelectResponse<Json>()
                {
                    Message = "ReportColumns Not Found",
                    Status = ResponseStatus.Failed
                };
            }

            var collist = new List<string>();

            for (var rc = 0; rc < obj.ReportColumns.Count; rc++)
            {
                collist.Add(obj.ReportColumns[rc].ReportColumnName);
            }

            // The caller's tenant id is saved so it can be put back after the query, because the
            // identity object is changed in place.
            var tenantid = srequest.Identity.TenantId;
            if (DataListInfo.IsCommon)
            {
                // Common data lists are queried with tenant id 0 rather than the caller's tenant.
                srequest.Identity.TenantId = 0;
            }

            // The report takes the data list's data source id before any static filter is built
            // from it.
            obj.DataSourceId = DataListInfo.DataSourceId;
            // The data list's QueryString serves as the table name, and the preview is fixed to
            // the first page of 20 rows.
            var options = new GetOptions()
            {
                TableName = DataListInfo.QueryString,
                PageIndex = 0,
                PageSize = 20,
                Columns = collist,
            };

            // An empty string, null or "[]" means no static filter.
            if (obj.StaticFilter != "[]" && !String.IsNullOrEmpty(obj.StaticFilter))
            {
                // A filter without the text "condition" is passed through as a raw filter string.
                // Otherwise it is turned into an expression and applied to the request itself.
                if (!obj.StaticFilter.Contains("condition"))
                {
                    options.Filter = obj.StaticFilter;
                }
                else
                {
                    var staticexp = await GetStaticFiltersAsync(srequest, obj, 0, false);

                    srequest.Filter(staticexp);
                }
            }


            var result = await _nsRepository.GetListAsync(srequest, options);

            // Restores the saved tenant id once the query has returned.
            srequest.Identity.TenantId = tenantid;

            // TotalRecords is taken from the Count of the returned result.
            return new SelectResponse<Json>()
            {
                Code = "0",
                Status = ResponseStatus.Success,
                TotalRecords = result.Count,
                Result = result
            };


        }

        [SelectMethod(ApiName = "get commonfilters", ParamName1 = "portletid", AppName = "platform",
            Description = "Get commonfilters", UniqueName = "ellano_analytics_reports_getcommonfilters",
            MethodName = "commonfilters",
            ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<CommonFilter>>> GetCommonFiltersApiAsync(SelectRequest request, long PortletId)
        {
            // Delegates to GetCommonFiltersAsync with the portlet id taken from the API parameter.
            return await GetCommonFiltersAsync(request, PortletId);
        }
    }


}
