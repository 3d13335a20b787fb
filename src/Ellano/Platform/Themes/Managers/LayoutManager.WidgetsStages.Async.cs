/*
 * Reads and writes the records that link a portlet widget to stages, and sets a widget's
 * ViewAllStages flag. The read methods narrow the caller's SelectRequest filter and hand it to the
 * list or single query helpers. SaveWidgetStageAsync first calls GetWidgetStageAsync to find an
 * existing link for the same widget and stage pair, so that saving the same pair again updates the
 * existing row instead of adding a new one. Both write methods work inside a request transaction.
 * They commit or roll back only when that transaction was started locally, and otherwise leave the
 * outer transaction to its owner.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Data.Expressions;
using Infos = Ellano.Platform.Themes.Infos;
using Requests = Ellano.Platform.Themes.Requests;
using Entities = Ellano.Platform.Themes.Entities;
using Providers = Ellano.Platform.Themes.Providers;
using Managers = Ellano.Platform.Themes.Managers;
using Enums = Ellano.Platform.Themes.Enums;
using static Ellano.Platform.Managers.BaseManager;
using System.Dynamic;
using System.Linq.Expressions;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Enums;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Tenants.Entities;
using Ellano.Platform.Tenants.Requests;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Requests;
using Requests_Form = Ellano.Platform.Forms.Requests;
using Portlet_Requests = Ellano.Platform.Themes.Requests;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Membership.Requests;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Themes.Infos;
using Requests_Core = Ellano.Platform.Requests;
using WidgetDesign = Ellano.Platform.Themes.Infos.WidgetDesign;
using System.Xml.Serialization;
using Exp = Ellano.Data.Expressions.Exp;
using Ellano.Platform.Entities;
using Ellano.Platform.DataSources.Attributes;
using ActionResponse = Ellano.Platform.Data.ActionResponse;
using Requests_Form1 = Ellano.Platform.Forms.Requests;
using Ellano.Platform.Apps.Entities;
using Apps_AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
using Apps_Request_AppConfiguration = Ellano.Platform.Apps.Requests.AppConfiguration;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        #region Widgetstage
        [SelectMethod(MethodName = "getwidgetstages", UniqueName = "ellano_platform_navigation_getwidgetstages", ModuleName = "widgets", PackageName = "ellano", Description = "get widget stages", AppName = "platform", ApiName = "get widget stages", ParamName1 = "portletwidgetid")]
        public async Task<SelectResponse<List<Infos.WidgetStage>>> GetWidgetStagesAsync(SelectRequest request, long PortletWidgetId)
        {

            var condition = request.Filter();

            // The caller's filter is kept and narrowed with AND on the portlet widget, so the
            // result is the stages linked to the given PortletWidgetId that the filter lets through.
            condition &= Exp.Eq(Infos.WidgetStage.Property.PortletWidgetId.ToString(), PortletWidgetId);
            request.Filter(condition);

            // The narrowed filter is written back onto the request object itself, so a caller that
            // reuses the same request afterwards still carries the widget condition.
            return await GetListAsync<Infos.WidgetStage>(request);
        }
        /// <summary>
        /// SaveWidgetStageAsync uses this lookup to find the existing link for a widget and stage
        /// pair before it saves.
        /// </summary>
        public async Task<SelectResponse<Infos.WidgetStage>> GetWidgetStageAsync(SelectRequest request, long PortletWidgetId, long stageid)
        {

            var condition = request.Filter();


            // As in the list overload, the caller's filter is kept and narrowed with AND on the
            // portlet widget and the stage.
            condition &= Exp.Eq(Infos.WidgetStage.Property.PortletWidgetId.ToString(), PortletWidgetId);

            condition &= Exp.Eq(Infos.WidgetStage.Property.Widget_StageId.ToString(), stageid);


            request.Filter(condition);

            return await GetSingleAsync<Infos.WidgetStage>(request);

        }

        /// <summary>
        /// Unlike the overload above, this one adds no portlet widget condition and runs the
        /// caller's filter unchanged.
        /// </summary>
        public async Task<SelectResponse<List<Infos.WidgetStage>>> GetWidgetStagesAsync(SelectRequest request)
        {
            return await GetListAsync<Infos.WidgetStage>(request);
        }

        [ActionMethod(MethodName = "setviewalltowidgetstages", UniqueName = "ellano_navigation_setviewalltowidgetstages", ModuleName = "widgets", PackageName = "ellano", Description = "set view to all widgetstages", AppName = "platform", ApiName = "set view to all widgetstages ", ParamName1 = "widgetid", ParamName2 = "viewall")]
        public async Task<ActionResponse> SetViewAllToWidgetStagesAsync(ActionRequest request, long WidgetId, bool ViewAll)
        {
            // StartedLocal is true only when this call opened the transaction. When the call is
            // nested inside a caller's transaction, the commit and rollback below are skipped.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // Loads the widget by id, flips only its ViewAllStages flag and saves the whole
                // entity back.
                var entity = await _repository.GetAsync<Entities.WidgetEntity>(sRequest, WidgetId);
                entity.ViewAllStages = ViewAll;
                var result = await _repository.SaveAsync<Entities.WidgetEntity>(request, entity);
                // On a save error the transaction is rolled back if it is local, and a generic
                // error is returned without any widget data.
                if (result.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("Error", "failed");
                }
                // The saved entity replaces the loaded one, so the returned Info carries the id
                // and flag as the repository stored them.
                entity = result.Result;
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                var Info = new Infos.Widget();
                Info.WidgetId = entity.__Id;
                Info.ViewAllStages = entity.ViewAllStages;
                // A zero id is treated as failure, even though the commit above has already run.
                if (entity.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("stages permission saved successfully.", Info);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("Error", "failed");
                }
            }



        }
        [ActionMethod(MethodName = "savewidgetstage", UniqueName = "ellano_navigation_widgets_savewidgetstage", ModuleName = "widgets", PackageName = "ellano", Description = "savewidgetstage", AppName = "platform", ApiName = "savewidgetstage")]
        public async Task<ActionResponse<Infos.WidgetStage>> SaveWidgetStageAsync(ActionRequest request, Requests.WidgetStage obj)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                var entity = new Entities.WidgetStageEntity();
                // If a link already exists for this PortletWidgetId and Widget_StageId, its
                // WidgetStageId overwrites the one the caller sent. For example, a request with
                // WidgetStageId 0 whose pair matches row 42 loads and updates row 42.
                var info = await GetWidgetStageAsync(srequest, obj.PortletWidgetId, obj.Widget_StageId);
                if (info != null && info.Result != null)
                {
                    obj.WidgetStageId = info.Result.WidgetStageId;
                }
                // Zero here means the lookup found nothing and the caller supplied no id, so a new
                // entity is created.
                if (obj.WidgetStageId == 0)
                {
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<Entities.WidgetStageEntity>(srequest, obj.WidgetStageId);
                    entity.__IsNewEntity = false;
                }
                // The boolean Status is stored as statusid: false gives 3 and true gives 1. No
                // other value is written here.
                if (obj.Status == false)
                {
                    entity.statusid = 3;
                }
                else
                {
                    entity.statusid = 1;
                }
                // Both ids are written on insert and on update. A caller-supplied WidgetStageId
                // with no matching pair therefore has its row pointed at the new pair.
                entity.PortletWidgetId = obj.PortletWidgetId;
                entity.Widget_StageId = obj.Widget_StageId;
                var result = await _repository.SaveAsync<Entities.WidgetStageEntity>(request, entity);
                if (result.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    // Failure is reported with the code "417" and a fixed message, after a
                    // rollback of a local transaction.
                    return ActionResponse<Infos.WidgetStage>.CreateErrorResponse("417", "Widget Stage Permission Saving failed");
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();


            }
            // Success returns a null result, so callers get no saved record back. This line runs
            // after the using block has disposed the transaction.
            return ActionResponse<Infos.WidgetStage>.CreateSuccessResponse("Widget Stage Permission saved successfully", null);


        }
        #endregion
    }
}
