/*
 * Reads and writes the chart column settings stored for one report. Reads take the caller's
 * SelectRequest, narrow its filter to the report id (and alias for a single column) and hand it to
 * the base list or single lookups. Saving upserts each incoming column, finding an existing row by
 * its id or else by report and alias. Deleting removes every stored column of the report whose id
 * is absent from the incoming list. Write paths open a transaction and commit or roll back only
 * when the handle reports StartedLocal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Configuration;

using Ellano;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Managers
{
    internal class ChartManager : BaseManager, IChartManager
    {
        /// <summary>
        /// Copies each stored column into a request-shaped model, moving VersionGuid into RemoteId.
        /// ChartColumnId is not copied, so the results carry 0 and a later SaveChartColumnAsync
        /// resolves them by alias. A null input gives an empty list, not null.
        /// </summary>
        public List<Requests.Chart> GetChartColumns(List<Infos.Chart> chartColumns)
        {
            var ccols_list = new List<Requests.Chart>();
            if (chartColumns != null)
            {
                for (var c = 0; c < chartColumns.Count; c++)
                {
                    var ccol = chartColumns[c];
                    ccols_list.Add(new Requests.Chart()
                    {
                        RemoteId = ccol.VersionGuid,
                        Name = ccol.Name,
                        AliasName = ccol.AliasName,
                        Color = ccol.Color,
                        SortBy = ccol.SortBy,
                        ColumnValue = ccol.ColumnValue,
                        AggregationValue = ccol.AggregationValue,
                        DataType = ccol.DataType,
                        IsFilterable = ccol.IsFilterable,
                        IsToolTip = ccol.IsToolTip,
                        IsVisible = ccol.IsVisible,
                        IsXaxis = ccol.IsXaxis,
                        IsYaxis = ccol.IsYaxis,
                        IsGroupBy = ccol.IsGroupBy,
                        IsLineChart = ccol.IsLineChart,
                        ColorAppliedOn = ccol.ColorAppliedOn,
                        IsChartBaseColumn = ccol.IsChartBaseColumn,
                        IsNumAbb = ccol.IsNumAbb,
                        ToolTipIndex = ccol.ToolTipIndex
                    });
                }
            }
            return ccols_list;

        }

        /// <summary>
        /// The attribute metadata registers this method for API lookup; the body delegates to
        /// GetChartColumnsAsync, so the same report id check applies.
        /// </summary>
        [SelectMethod(ApiName = "get chart columns",
         ParamName1 = "reportid",
         AppName = "platform",
         Description = "Get chart columns",
         UniqueName = "ellano_analytics_reports_getchartcolumns",
         MethodName = "chartcolumns",
         ModuleName = "analytics",
         PackageName = "ellano")]
        public async Task<SelectResponse<List<Infos.Chart>>> GetChartColumnsApiAsync(SelectRequest request, long ReportId)
        {
            return await GetChartColumnsAsync(request, ReportId);
        }
        public async Task<SelectResponse<Infos.Chart>> GetChartColumnAsync(SelectRequest request, long ReportId, string AliasName)
        {
            // Any value at or below zero is rejected, not just 0, despite the message text.
            if (ReportId <= 0)
            {
                return SelectResponse<Infos.Chart>.CreateErrorResponse("501", "Report Id cannot be 0");
            }
            if (string.IsNullOrEmpty(AliasName))
            {
                return SelectResponse<Infos.Chart>.CreateErrorResponse("501", "Alias name cannot be empty");
            }

            // The report and alias conditions are ANDed onto whatever filter the request already
            // carries and written back into the same request.
            request.Filter(request.Filter() & Exp.Eq(nameof(Infos.Chart.Property.ReportId), ReportId) & Exp.Eq(nameof(Infos.Chart.Property.AliasName), AliasName));
            return await GetSingleAsync<Infos.Chart>(request);
        }

        public async Task<SelectResponse<List<Infos.Chart>>> GetChartColumnsAsync(SelectRequest request, long ReportId)
        {
            if (ReportId <= 0)
            {
                return SelectResponse<List<Infos.Chart>>.CreateErrorResponse("501", "Report Id cannot be 0");
            }

            // Only the report condition is added here, so every column of the report that passes
            // the caller's existing filter is returned.
            request.Filter(request.Filter() & Exp.Eq(nameof(Infos.Chart.Property.ReportId), ReportId));
            return await GetListAsync<Infos.Chart>(request);
        }

        /// <summary>
        /// Upserts each column in obj for the report and returns one Infos.Chart per saved row, in
        /// input order, with only ChartColumnId filled in.
        /// </summary>
        public async Task<ActionResponse<List<Infos.Chart>>> SaveChartColumnAsync(ActionRequest request, long ReportId, List<Requests.Chart> obj)
        {
            if (ReportId <= 0)
            {
                return ActionResponse<List<Infos.Chart>>.CreateErrorResponse("501", "Report id cannot be 0");
            }
            if (obj == null || obj.Count == 0)
            {
                return ActionResponse<List<Infos.Chart>>.CreateErrorResponse("501", "No charts are received");
            }
            List<Infos.Chart> Info = new List<Infos.Chart>();
            // All saves in the loop share this transaction; the commit at the end and the
            // rollbacks on failure run only when it was started here.
            using (var requestChartColumn = await request.BeginTransactionAsync())
            {
                var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                for (var i = 0; i < obj.Count; i++)
                {
                    ChartEntity chartEntity = null;
                    var cmodel = obj[i];
                    long chartcolId = 0;
                    // A nonzero ChartColumnId from the caller is trusted as the row id; otherwise
                    // the row is looked up by report and alias below.
                    if (cmodel.ChartColumnId != 0)
                    {
                        chartcolId = cmodel.ChartColumnId;
                    }
                    if (chartcolId == 0)
                    {
                        var ccolinfo = await GetChartColumnAsync(srequest, ReportId, cmodel.AliasName);
                        // On a match the found id is also written back into the caller's model, so
                        // obj is changed in place. A successful lookup with no result leaves the
                        // id at 0 and a new row is created.
                        if (ccolinfo.Result != null)
                        {
                            chartcolId = ccolinfo.Result.ChartColumnId;
                            cmodel.ChartColumnId = chartcolId;
                        }
                        else if (ccolinfo.Status != ResponseStatus.Success)
                        {
                            // A failed lookup rolls back any saves already made in this batch and
                            // returns the lookup's own code and message.
                            if (requestChartColumn.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<List<Infos.Chart>>.CreateErrorResponse(ccolinfo.Code, ccolinfo.Message);
                        }
                    }
                    // An id that no longer resolves to a row leaves chartEntity null, which falls
                    // through to creating a new entity below.
                    if (chartcolId != 0)
                        chartEntity = await _repository.GetAsync<ChartEntity>(srequest, chartcolId);

                    if (chartEntity == null)
                        chartEntity = new ChartEntity() { __IsNewEntity = true };

                    chartEntity.ReportId = ReportId;
                    chartEntity.Name = cmodel.Name;
                    chartEntity.AliasName = cmodel.AliasName;
                    chartEntity.Color = cmodel.Color;
                    chartEntity.SortBy = cmodel.SortBy;
                    chartEntity.ColumnValue = cmodel.ColumnValue;
                    chartEntity.AggregationValue = cmodel.AggregationValue;
                    chartEntity.DataType = cmodel.DataType;
                    chartEntity.IsFilterable = cmodel.IsFilterable;
                    chartEntity.IsToolTip = cmodel.IsToolTip;
                    chartEntity.IsVisible = cmodel.IsVisible;
                    chartEntity.IsXaxis = cmodel.IsXaxis;
                    chartEntity.IsYaxis = cmodel.IsYaxis;
                    chartEntity.IsGroupBy = cmodel.IsGroupBy;
                    chartEntity.IsLineChart = cmodel.IsLineChart;
                    chartEntity.ColorAppliedOn = cmodel.ColorAppliedOn;
                    chartEntity.remoteid = cmodel.RemoteId;
                    chartEntity.IsChartBaseColumn = cmodel.IsChartBaseColumn;
                    chartEntity.IsNumAbb = cmodel.IsNumAbb;
                    chartEntity.ToolTipIndex = cmodel.ToolTipIndex;

                    ActionResponse<ChartEntity> _Chartresult = null;
                    _Chartresult = await _repository.SaveAsync<ChartEntity>(request, chartEntity);
                    // Example: three models where the second save fails give no result list; the
                    // error is returned and, with a local transaction, the first save is rolled
                    // back too.
                    if (_Chartresult.Status == ResponseStatus.Success)
                    {
                        Info.Add(new Infos.Chart
                        {
                            ChartColumnId = _Chartresult.Result.__Id,
                        });
                    }
                    else
                    {
                        if (requestChartColumn.StartedLocal)
                            await request.RollbackTransactionAsync();
                        // Any single failed save aborts the whole batch with a fixed code and
                        // message, without the repository's details.
                        return ActionResponse<List<Infos.Chart>>.CreateErrorResponse("417", "Failed");

                    }
                    chartEntity = null;

                }
                // Reaching here means every column saved, so the accumulated ids are committed
                // together.
                if (requestChartColumn.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<List<Infos.Chart>>.CreateSuccessResponse("Saved", Info);

            }
        }
        /// <summary>
        /// Deletes one chart column row by its own id inside a transaction scope; when called from
        /// DeleteChartColumnsAsync it runs under the outer transaction, so it commits only if it
        /// started its own.
        /// </summary>
        async Task<ActionResponse<Infos.Chart>> DeleteChartColumnAsync(ActionRequest request, long Id)
        {
            if (Id <= 0)
            {
                return ActionResponse<Infos.Chart>.CreateErrorResponse("501", "Report id cannot be 0");
            }
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                await _repository.DeleteAsync<Ellano.Platform.Analytics.Entities.ChartEntity>(request, Id);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<Infos.Chart>.CreateSuccessResponse("Deleted", null);
            }
        }
        /// <summary>
        /// Treats obj as the columns to keep: every stored column of the report whose id is not
        /// matched in obj is deleted. Example: stored ids 5, 6, 7 and obj ids 5 and 0 delete 6 and
        /// 7; an entry with id 0 protects nothing.
        /// </summary>
        public async Task<ActionResponse<string>> DeleteChartColumnsAsync(ActionRequest request, List<Requests.Chart> obj, long ReportId)
        {
            if (ReportId <= 0)
            {
                return ActionResponse<string>.CreateErrorResponse("501", "Report id cannot be 0");
            }
            if (obj == null || obj.Count == 0)
            {
                return ActionResponse<string>.CreateErrorResponse("501", "No charts are received");
            }

            var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
            var Getchartcolumns = await GetChartColumnsAsync(srequest, ReportId);
            // A failed fetch is returned with its code and errors before any transaction is
            // opened.
            if (Getchartcolumns.Status == ResponseStatus.Error)
            {
                return ActionResponse<string>.CreateErrorResponse(Getchartcolumns.Code, Getchartcolumns.Errors);
            }
            else if (Getchartcolumns.Status == ResponseStatus.Success && Getchartcolumns.Result == null)
            {
                // A successful fetch with a null result is reported as success with nothing
                // deleted.
                return ActionResponse<string>.CreateSuccessResponse("No chart columns are found to delete", "");
            }
            else if (Getchartcolumns.Result != null && Getchartcolumns.Result.Count > 0)
            {
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    // chartdellist is the same list instance as the fetched result, so removing
                    // kept columns below leaves only those to delete.
                    var chartdellist = Getchartcolumns.Result;
                    for (var i = 0; i < obj.Count; i++)
                    {
                        var ChartCol = obj[i];
                        if (ChartCol.ChartColumnId != 0)
                        {
                            // Matching is by ChartColumnId only; alias or other fields in obj are
                            // ignored here.
                            var del = Getchartcolumns.Result.FirstOrDefault(x => x.ChartColumnId == ChartCol.ChartColumnId);
                            if (del != null)
                            {
                                chartdellist.Remove(del);
                            }
                        }
                    }
                    // The count check only skips the loop; an empty remainder still reaches the
                    // commit and the success reply.
                    if (chartdellist.Count > 0)
                    {
                        for (var i = 0; i < chartdellist.Count; i++)
                        {
                            var chartcol = chartdellist[i];
                            // Each delete goes through DeleteChartColumnAsync, sharing the
                            // transaction opened above.
                            await DeleteChartColumnAsync(request, chartcol.ChartColumnId);
                        }
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<string>.CreateSuccessResponse("Chart columns deleted sucessfully", "");
                }
            }
            else
                return ActionResponse<string>.CreateSuccessResponse("Chart columns deleted sucessfully", "");
        }




    }
}
