/*
 * Reads and saves the rows that link a report to a widget. GetReportWidgetsAsync lists the rows
 * whose ReportId matches the given id. SaveReportWidgetAsync inserts or updates one row inside a
 * transaction, and SaveReportWidgetApiAsync only exposes that save as a named action with no logic
 * of its own.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Entities;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;

using Ellano.Platform.Themes.Infos;

namespace Ellano.Platform.Themes.Managers
{
	partial class LayoutManager
	{
        public async Task<SelectResponse<List<ReportWidget>>> GetReportWidgetsAsync(SelectRequest request,long PortletWidgetId)
        {
            // The parameter named PortletWidgetId is matched against the ReportId column, so
            // callers pass a report id here; GetListAsync then runs the filtered request.
            request.Filter(Exp.Eq(ReportWidget.Property.ReportId.ToString(), PortletWidgetId));
            return await GetListAsync<ReportWidget>(request);
        }


        [ActionMethod(ApiName = "Report Widget", AppName = "platform",
            Description = "get Report Widget Data", UniqueName = "ellano_navigation_reportwidget_get",
            MethodName = "reportwidget", ModuleName = "widgets", PackageName = "ellano")]
        public async Task<ActionResponse<ReportWidget>> SaveReportWidgetApiAsync(ActionRequest request, Requests.ReportWidget obj)
        {
            return await SaveReportWidgetAsync(request, obj);
        }
        public async Task<ActionResponse<ReportWidget>> SaveReportWidgetAsync(ActionRequest request, Requests.ReportWidget obj)
        {
            ReportWidgetEntity entity = new ReportWidgetEntity();
            // The transaction may join one already open on the request; StartedLocal below tells
            // whether this call opened it.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                // An id of 0 marks a new row; any other id loads the stored row first, so only
                // ReportId and WidgetId are overwritten on it.
                if (obj.ReportWidgetId == 0)
                {
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<ReportWidgetEntity>(srequest, obj.ReportWidgetId);
                    entity.__IsNewEntity = false;
                }
                entity.ReportId = obj.ReportId;
                entity.WidgetId = obj.WidgetId;
                var result = await _repository.SaveAsync<ReportWidgetEntity>(request, entity);
                // Only the call that opened the transaction commits it; a transaction opened by a
                // caller is left for that caller to commit.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                // The response carries the saved entity's id as text, e.g. a row stored with id 42
                // yields "42".
                return ActionResponse<ReportWidget>.CreateSuccessResponse(result.Result.__Id.ToString(), null);
            }
        }

       

    }
}
