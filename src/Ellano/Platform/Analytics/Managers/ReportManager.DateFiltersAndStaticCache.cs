/*
 * Applies a report's stored date filters to a select request and evicts cached report objects.
 * CheckForDateFiltersAsync loads the date filters, drops those the viewer already supplies, and
 * for each remaining filter with a range type either returns @fromdate/@todate parameters or ANDs
 * range bounds onto the request's filter. RefreshStaticReportObjAsync removes one report's cache
 * entry for the caller's tenant, or clears the cache when the id is 0.
 */
using System.Threading.Tasks;
using Ellano.Platform.Data;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Requests;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;
using Ellano.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Analytics.Helpers;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Forms.Managers;
using System;
using Ellano.Helpers;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data.Enums;
using System.Data;
using System.IO;
using System.Text.Json;
using Ellano.Platform.Objects;
using Ellano.Platform.Apps.Managers;
using Microsoft.Extensions.Configuration;
using System.Data.Common;
using Ellano.Platform.Analytics.Infos;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.DataSources.Attributes;
using Report = Ellano.Platform.Analytics.Infos.Report;
using DynamicFilter = Ellano.Platform.Analytics.Requests.DynamicFilter;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Analytics.Managers;

internal partial class ReportManager : BaseManager, IReportManager
{
    private async Task<Tuple<bool, List<Parameter>>> CheckForDateFiltersAsync(SelectRequest request, ReportViewer rvObj)
    {
        // The copy is used only for the lookup; the date bounds are added to the caller's request,
        // which the caller sees changed.
        var req = SelectRequest.FromRequest(request);

        var getDateDynFilRes = await GetDateDynamicFiltersAsync(req, rvObj.ReportId);
        var OptionsParams = new List<Parameter>();
        var isFromDateToDateReplaced = false;
        if (getDateDynFilRes.Status == ResponseStatus.Success && getDateDynFilRes.Result != null)
        {
            var dateFilter = getDateDynFilRes.Result;

            if (rvObj.DateFilter != null && rvObj.DateFilter.Count > 0)
            {
                // The viewer's own date parameters take precedence, so matching stored filters are
                // dropped by a case-insensitive name match. FindIndex removes only the first match
                // per viewer name.
                var filterNames = rvObj.DateFilter.Select(x => x.ParameterName).ToList();
                for (var i = 0; i < filterNames.Count; i++)
                {
                    var idx = dateFilter.FindIndex(x => x.IsFilterableColumn.ToLower() == filterNames[i].ToLower());
                    if (idx > -1)
                        dateFilter.RemoveAt(idx);
                }
            }

            for (var i = 0; i < dateFilter.Count; i++)
            {
                var dateFil = dateFilter[i];
                var dates = DateTimeHelper.GetFromDateToDateByDateRangeTypeId(dateFil.DateRangeTypeId);
                // A range type of 0 means no range, so the dates computed above are ignored for
                // it.
                if (dateFil.DateRangeTypeId != 0)
                {
                    if (dateFil.ReplaceExistingDates)
                    {
                        // Each replacing filter appends another @fromdate/@todate pair, and the
                        // flag stays true once any filter sets it.
                        OptionsParams.Add(new Parameter("@fromdate", dates.FromDate));
                        OptionsParams.Add(new Parameter("@todate", dates.ToDate));
                        isFromDateToDateReplaced = dateFil.ReplaceExistingDates;
                    }
                    else
                    {
                        var exp = request.Filter();
                        // Parameter names carry the column, so a column OrderDate yields
                        // OrderDate_fromdate and OrderDate_todate and bounds on different columns
                        // don't collide.
                        exp &= Exp.Ge(dateFil.IsFilterableColumn, dates.FromDate, $"{dateFil.IsFilterableColumn}_fromdate");
                        exp &= Exp.Le(dateFil.IsFilterableColumn, dates.ToDate, $"{dateFil.IsFilterableColumn}_todate");
                        request.Filter(exp);
                    }
                }
            }
        }
        // Item1 tells the caller whether the returned parameters replace its dates; Item2 holds
        // those parameters.
        return Tuple.Create(isFromDateToDateReplaced, OptionsParams);
    }


    /// <summary>
    /// Static, so both fields are shared by every ReportManager instance.
    /// </summary>
    private static List<string> reportcalls = new();

    public static Dictionary<string, long> reportIdAndUniqIds = new();

    [SelectMethod(ApiName = "refresh staticreportobj", AppName = "platform", Description = "refresh staticreportobj", UniqueName = "ellano_analytics_reports_refreshstaticreportobj", MethodName = "refreshstaticreportobj", ParamName1 = "reportid", ModuleName = "analytics", PackageName = "ellano")]
    public async Task<SelectResponse> RefreshStaticReportObjAsync(SelectRequest srequest, long ReportId)
    {
        var cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
        // A report id of 0 means no single report, so the whole cache is cleared instead of one
        // entry.
        if (ReportId == 0)
        {
            cacheHelper.Clear();

            return new SelectResponse
            {
                Status = ResponseStatus.Success
            };
        }

        // The key includes the tenant, so only the calling tenant's entry for this report is
        // removed.
        cacheHelper.Remove(new CacheKey(Variables.CacheUniqueKey, ReportId.ToString(), srequest.Identity.TenantId));

        // Gives the async method an await and completes at once.
        await Task.Delay(0);
        return new SelectResponse
        {
            Status = ResponseStatus.Success,
            Message = "Static object refreshed",
        };
    }

}
