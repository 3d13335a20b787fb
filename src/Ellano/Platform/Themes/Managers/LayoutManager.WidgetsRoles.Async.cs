/*
 * Reads and writes the role entries attached to a portlet widget, together with that widget's
 * view-all flag. The attributes expose several of these methods as platform API calls. The lookups
 * narrow the caller's SelectRequest by portlet widget id, and also by role id, and return a list
 * or a single row. The action methods open a request transaction, load or create an entity through
 * the repository, save or delete it, and commit or roll back only when the transaction was started
 * locally. SaveWidgetRoleAsync and DeleteWidgetRoleAsync both use GetWidgetRolesAsync to find an
 * existing entry for a role before they write.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        #region Get

        /// <summary>
        /// The request's existing filter is kept and ANDed with the portlet widget condition, so
        /// callers can narrow further; SaveWidgetRoleAsync, for example, adds RoleId first.
        /// </summary>
        [SelectMethod(ApiName = "get widget roles", AppName = "platform", Description = "get widget roles list",
        UniqueName = "ellano_navigation_get-widget_roles", MethodName = "getwidgetroles",
        ModuleName = "widgets", PackageName = "ellano", ParamName1 = "portletwidgetid")]
        public async Task<SelectResponse<List<WidgetRole>>> GetWidgetRolesAsync(SelectRequest request, long PortletWidgetId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(WidgetRole.Property.PortletWidgetId.ToString(), PortletWidgetId);
            request.Filter(exp);
            return await base.GetListAsync<WidgetRole>(request);
        }

         /// <summary>
         /// Like the list lookup, but it adds both the portlet widget and the role condition to any
         /// existing filter and returns a single row.
         /// </summary>
         public async Task<SelectResponse<WidgetRole>> GetWidgetRoleAsync(SelectRequest request, long PortletWidgetId, long RoleId)
        {
            Exp exp = request.Filter();
            exp &= Exp.And(Exp.Eq(WidgetRole.Property.PortletWidgetId.ToString(), PortletWidgetId),Exp.Eq(WidgetRole.Property.RoleId.ToString(), RoleId)) ;
            request.Filter(exp);
            return await base.GetSingleAsync<WidgetRole>(request);
        }
        /// <summary>
        /// Runs with only the caller's own filter and adds no portlet widget condition.
        /// </summary>
        public async Task<SelectResponse<List<WidgetRole>>> GetWidgetRolesAsync(SelectRequest request)
        {
            return await base.GetListAsync<WidgetRole>(request);
        }
        #endregion

        #region Action

        /// <summary>
        /// Sets the ViewAll flag on a portlet widget entity and returns a Widget info that carries
        /// only the stored id.
        /// </summary>
        [ActionMethod(ApiName = "set widget As viewable", AppName = "platform", Description = "set widget As viewable",
        UniqueName = "ellano_navigation_setwidgetAsviewable", MethodName = "setwidgetasviewable",
        ModuleName = "widgets", PackageName = "ellano", ParamName1 = "portletwidgetid", ParamName2="viewall")]
        public async Task<ActionResponse> SetWidgetAsViewableAsync(ActionRequest request,long PortletWidgetId, bool ViewAll)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // An unknown PortletWidgetId makes the entity lookup come back empty, which is
                // reported as an error.
                PortletWidgetEntity entity = await _repository.GetAsync<PortletWidgetEntity>(sRequest, PortletWidgetId);
                if (entity == null)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("Error", "failed");
                }
                entity.ViewAll = ViewAll;
                // A failed save rolls back and returns the same generic error as a missing entity.
                Data.ActionResponse<PortletWidgetEntity> result = await _repository.SaveAsync<PortletWidgetEntity>(request, entity);
                if (result.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("Error", "failed");
                }
                // The entity returned by the save replaces the local one, so the id check below
                // reads the stored values.
                entity = result.Result;
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                // The id check runs after the commit, so an error returned for a zero id does not
                // undo the save.
                Infos.Widget Info = new Infos.Widget();
                Info.WidgetId = entity.__Id;
                if (entity.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("widget permission saved successfully.", Info);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("Error", "failed");
                }
            }
        }

        /// <summary>
        /// Works as an upsert keyed on portlet widget and role. With WidgetRoleId 0 and an existing
        /// row for the pair, that row's id is used, so a second save updates instead of inserting.
        /// For example, RoleId 5 and PortletWidgetId 9 with an existing row 42 loads row 42 and
        /// overwrites its IsExclude.
        /// </summary>
        [ActionMethod(ApiName = "SaveWidgetRole", AppName = "platform", Description = "SaveWidgetRole",
        UniqueName = "ellano_navigation_widgets_savewidgetrole", MethodName = "savewidgetrole",
        ModuleName = "widgets", PackageName = "ellano")]
        public async Task<ActionResponse<WidgetRole>> SaveWidgetRoleAsync(ActionRequest request, Requests.WidgetRole obj)
        {

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // Only RoleId is set here; GetWidgetRolesAsync adds the PortletWidgetId condition
                // on top of it.
                srequest.Filter(Exp.Eq(WidgetRole.Property.RoleId.ToString(), obj.RoleId));
                SelectResponse<List<WidgetRole>> info = await GetWidgetRolesAsync(srequest,obj.PortletWidgetId);
                WidgetRoleEntity entity = new WidgetRoleEntity();
                if (obj.WidgetRoleId == 0 && info.Result.Count > 0)
                {
                    // The found id is written back into the caller's request object as well as
                    // being used for the load below.
                    obj.WidgetRoleId = info.Result[0].WidgetRoleId;
                }
                if (obj.WidgetRoleId == 0)
                {
                    // Marks the entity for insert; otherwise the stored row is loaded so that the
                    // save updates it.
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<WidgetRoleEntity>(srequest, obj.WidgetRoleId);
                }

                // All three fields are overwritten whether the entity is new or loaded.
                entity.PortletWidgetId = obj.PortletWidgetId;
                entity.RoleId = obj.RoleId;
                entity.IsExclude = obj.IsExclude;
                Data.ActionResponse<WidgetRoleEntity> result = await _repository.SaveAsync<WidgetRoleEntity>(request, entity);
                if (result.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<WidgetRole>.CreateErrorResponse("417","Widget Permission Saving Failed");
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            // Success carries no result object, only the message.
            return ActionResponse<WidgetRole>.CreateSuccessResponse("Widget Permission saved successfully",null);
        }
        #endregion

         /// <summary>
         /// Deletes the role entry whose role id and IsExclude flag both match for the given
         /// portlet widget, removing the first match found.
         /// </summary>
         [ActionMethod(ApiName = "delete widget role", AppName = "platform", Description = "delete widget role",
        UniqueName = "ellano_navigation_delete_widget_role", MethodName = "deletewidgetrole",
        ModuleName = "widgets", PackageName = "ellano", ParamName1 = "portletwidgetid", ParamName2 = "roleid", ParamName3 = "isexclude")]
        public async Task<ActionResponse<WidgetRole>> DeleteWidgetRoleAsync(ActionRequest request, long PortletWidgetId, long RoleId, bool isexclude)
        {

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                Exp exp = Exp.Eq(WidgetRole.Property.RoleId.ToString(), RoleId);
                exp &= Exp.Eq(WidgetRole.Property.IsExclude.ToString(), isexclude);
                srequest.Filter(exp);
                SelectResponse<List<WidgetRole>> wInfos = await GetWidgetRolesAsync(srequest, PortletWidgetId);
                // When no entry matches, nothing is deleted, yet the method still commits and
                // reports success.
                if (wInfos != null && wInfos.Result != null && wInfos.Result.Count > 0)
                {

                  long id = wInfos.Result.Where(obj => obj.RoleId == RoleId).Select(x => x.WidgetRoleId).FirstOrDefault();
               
                  await _repository.DeleteAsync<WidgetRoleEntity>(request, id);
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<WidgetRole>.CreateSuccessResponse("Widget permission removed successfully",null);
        }
    }
    
}
