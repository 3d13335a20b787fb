/*
 * Serves the widgets placed on an app's portlets and edits their placement. The apps-structure
 * query picks the active portlet, falling back to the first portlet of the installed app and stage
 * when the id is 0. It then joins that portlet's structure designs with the list from the
 * default-widget query. That query gives an admin every widget on the portlet through the caller's
 * filter, while other users get the role-based list from the by-portlet query, narrowed further by
 * stage visibility. The reorder and add methods write widget entities through the repository, and
 * only adding runs inside a request transaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Requests;
using PortletWidget = Ellano.Platform.Themes.Infos.PortletWidget;
using Portlet = Ellano.Platform.Themes.Infos.Portlet;
using StructureDesign = Ellano.Platform.Themes.Infos.StructureDesign;
using WidgetStage = Ellano.Platform.Themes.Infos.WidgetStage;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        [SelectMethod(ApiName = "Get Apps Portlet Widgets structure", PackageName = "ellano",
            UniqueName = "ellano_navigation_apps_defaultwidgets_structure_get", ModuleName = "themes",
            AppName = "platform", Description = "Get default widgets and structure in Apps", MethodName = "getdefaultappsstructwidgets",
            ParamName1 = "installedappid", ParamName2 = "stageid", ParamName3 = "activeportletid")]
        public async Task<SelectResponse<AppsPortletStructWidget>> GetdefaultAppsPortletWidgetStructAsync(SelectRequest request,
            long InstalledAppId, long StageId, long ActivePortletId)
        {
            // The portlet list is fetched here and again inside GetdefaultPortletWidgetAsync, so
            // both queries resolve the active portlet from the same source.
            IPortletManager _portletmanager = DependencyConfig.Resolve<IPortletManager>();
            SelectResponse<List<Portlet>> portletinfo = await _portletmanager.GetPortletsAsync(request, InstalledAppId, StageId);
            AppsPortletStructWidget portletStructWidgetInfo = new AppsPortletStructWidget();
            // With no portlet named, the first returned portlet becomes active; for portlets [7,
            // 9] and an id of 0, portlet 7 is used.
            if (ActivePortletId == 0 && portletinfo != null && portletinfo.Result != null && portletinfo.Result.Count > 0)
            {
                ActivePortletId = portletinfo.Result[0].PortletId;
                portletStructWidgetInfo.isAppStructEnable = portletinfo.Result[0].IsStructureEnabled;
            }
            // This also runs after the fallback above, so the flag is read again by id; an id
            // missing from the list makes FirstOrDefault yield false.
            if (ActivePortletId != 0 && portletinfo != null && portletinfo.Result != null && portletinfo.Result.Count > 0)
            {
                portletStructWidgetInfo.isAppStructEnable = portletinfo.Result.Where(x => x.PortletId == ActivePortletId).Select(x => x.IsStructureEnabled).FirstOrDefault();
            }
            IStructureManager _structuremanager = DependencyConfig.Resolve<IStructureManager>();
            List<StructureDesign> getStructureLayout = new List<StructureDesign>();
            List<PortletWidget> getportletWidgets = new List<PortletWidget>();
            // If the app and stage have no portlets, the id is still 0 here, and the widget call
            // then returns a new empty response.
            SelectResponse<List<StructureDesign>> getStructuredesigninfo = await _structuremanager.GetStructureDesignsByPortletIdAsync(request, ActivePortletId);
            SelectResponse<List<PortletWidget>> getportletWidgetsinfo = await GetdefaultPortletWidgetAsync(request, InstalledAppId, StageId, ActivePortletId);
            // A null result leaves portletstructure unset on the output instead of setting it to
            // an empty list; the same holds for portletwidget below.
            if (getStructuredesigninfo.Result != null)
            {
                foreach(var structitem in getStructuredesigninfo.Result)
                {
                    getStructureLayout.Add(structitem);
                }
                portletStructWidgetInfo.portletstructure = getStructureLayout;
            }
            if (getportletWidgetsinfo.Result != null)
            {
                foreach (var item in getportletWidgetsinfo.Result)
                {
                    getportletWidgets.Add(item);
                }
                portletStructWidgetInfo.portletwidget = getportletWidgets;
            }
            // The response carries only the combined object; no status or message is set here.
            SelectResponse<AppsPortletStructWidget> res = new SelectResponse<AppsPortletStructWidget>
            {
                Result = portletStructWidgetInfo
            };
            return res;
        }

        #region PortletWidgets

        [SelectMethod(ApiName = "Get Portlet Widgets", PackageName = "ellano",
            UniqueName = "ellano_navigation_apps_defaultwidgets_get", ModuleName = "themes",
            AppName = "platform", Description = "Get default widgets", MethodName = "getdefaultwidgets",
            ParamName1 = "installedappid", ParamName2 = "stageid", ParamName3 = "activeportletid")]
        public async Task<SelectResponse<List<PortletWidget>>> GetdefaultPortletWidgetAsync(SelectRequest request,
            long InstalledAppId, long StageId, long ActivePortletId)
        {
            IPortletManager _portletmanager = DependencyConfig.Resolve<IPortletManager>();
            SelectResponse<List<Portlet>> portletinfo = await _portletmanager.GetPortletsAsync(request, InstalledAppId, StageId);
            if (portletinfo == null || portletinfo.Result == null || portletinfo.Result.Count == 0)
                return new SelectResponse<List<PortletWidget>>();
            // This uses the same fallback as the structure query, so both pick the same active
            // portlet when the id is 0.
            if (ActivePortletId == 0)
            {
                ActivePortletId = portletinfo.Result[0].PortletId;
            }
            // This combined filter is applied only in the admin branch; the non-admin path builds
            // its own filter inside GetWidgetsByPortletIdAsync.
            Exp exp = Exp.Eq(PortletWidget.Property.PortletId.ToString(), ActivePortletId);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            if (!request.Identity.IsAdmin)
            {
                SelectResponse<List<PortletWidget>> widgetlist = await GetWidgetsByPortletIdAsync(request, ActivePortletId);
                if (widgetlist == null || widgetlist.Result == null)
                {
                    return new SelectResponse<List<PortletWidget>>();
                }

                List<PortletWidget> widgetsexclude = new List<PortletWidget>();
                foreach (var item in widgetlist.Result)
                {
                    // Widgets flagged ViewAllStages skip the stage check. Any other widget is kept
                    // only if it has a stage row with StatusId 1 for the requested StageId. For
                    // rows (stage 3, status 1) and (stage 5, status 0), StageId 3 keeps the widget
                    // and StageId 5 drops it. A widget with no stage rows at all is dropped too.
                    if (!item.ViewAllStages)
                    {
                        SelectResponse<List<WidgetStage>> widgetstages = await GetWidgetStagesAsync(request, item.PortletWidgetId);
                        if (widgetstages.Result.Count != 0)
                        {
                            List<WidgetStage> result = widgetstages.Result.Where(a => a.StatusId == 1 && a.StageId == StageId).ToList();
                            if (result.Count == 0)
                            {
                                widgetsexclude.Add(item);
                            }
                        }

                        if (widgetstages.Result.Count == 0)
                        {
                            widgetsexclude.Add(item);
                        }
                    }
                }

                // The excluded items are the same instances taken from widgetlist.Result, so
                // Except can match and remove them.
                List<PortletWidget> res = widgetlist.Result.Except(widgetsexclude).ToList();
                return new SelectResponse<List<PortletWidget>> { Result = res };
            }
            else
            {
                request.Filter(exp);
                return await GetListAsync<PortletWidget>(request);
            }
        }

        /// <summary>
        /// The filter resolves to ((caller filter AND PortletId AND granted by a non-excluding role
        /// of the user) OR (PortletId AND ViewAll)) AND NOT held by an excluding role of the user.
        /// A role exclusion therefore outweighs both ways of granting a widget.
        /// </summary>
        public async Task<SelectResponse<List<PortletWidget>>>
            GetWidgetsByPortletIdAsync(SelectRequest request, long PortletId)
        {
            Exp exp = Exp.Eq(PortletWidget.Property.PortletId.ToString(), PortletId);

            exp = request.Filter() == null ? exp : request.Filter() & exp;
            // A role row counts as a grant when isexclude is 'false' or null.
            string sql1 = "select PortletWidgetId from ellano_widgetroles inner join ellanopermissions_userroles on ellano_widgetroles.roleid = ellanopermissions_userroles.RoleId where (ellano_widgetroles.isexclude = 'false' or ellano_widgetroles.isexclude is null) and ellanopermissions_userroles.userid=" + request.Identity.UserId.ToString();
            Select select1 = new Select().FromQuery(sql1).AllColumns();
            exp &= Exp.In("PortletWidgetId", select1);

            Exp exp1 = Exp.Eq("PortletId", PortletId);
            Exp exp2 = Exp.Eq("ViewAll", true);
            // Because of the OR, a ViewAll widget on this portlet is returned even without a role
            // grant and without matching the caller's filter.
            exp |= Exp.And(exp1, exp2);
            string sql2 = "select PortletWidgetId from ellano_widgetroles inner join ellanopermissions_userroles on ellano_widgetroles.roleid=ellanopermissions_userroles.RoleId  where (ellano_widgetroles.isexclude='true') and ellanopermissions_userroles.userid=" + request.Identity.UserId.ToString();
            Select select = new Select().FromQuery(sql2).AllColumns();
            // The AND wraps the whole OR, so an excluding role hides even ViewAll widgets.
            exp &= !Exp.In("PortletWidgetId", select);

            // This replaces the request's filter, so the caller's request object holds the
            // combined filter after the call.
            request.Filter(exp);

            return await GetListAsync<PortletWidget>(request);
        }

        protected internal async Task<SelectResponse<PortletWidget>>
            GetPortletWidgetByPortletIdAndWidgetId(SelectRequest sRequest, long PortletId, long WidgetId)
        {
            // The caller's existing filter is kept and narrowed to one widget id on one portlet;
            // sRequest is changed in place.
            Exp exp = sRequest.Filter();
            exp &= Exp.And(Exp.Eq(PortletWidget.Property.PortletId.ToString(), PortletId), 
                        Exp.Eq(PortletWidget.Property.PortletWidgetId.ToString(), WidgetId));
            sRequest.Filter(exp);

            return await GetSingleAsync<PortletWidget>(sRequest);
        }

        public async Task<SelectResponse<List<PortletWidget>>> GetPortletWidgetsAsync(SelectRequest request)
        {
            return await GetListAsync<PortletWidget>(request);
        }

        /// <summary>
        /// Each widget is loaded and saved on its own, and this method opens no transaction of its
        /// own. Saves made before a failure are therefore not undone here, and the first failed
        /// save ends the loop with an error. Ids that are not found are skipped without error.
        /// </summary>
        public async Task<ActionResponse<PortletWidget>> ReorderPortletWidgetsAsync(ActionRequest request,
            List<Requests.PortletWidget> widgetList)
        {
            foreach (var widget in widgetList)
            {
                // A fresh SelectRequest is built from the action request for each widget lookup.
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                PortletWidgetEntity pwEntity = new PortletWidgetEntity();
                pwEntity = await _repository.GetAsync<PortletWidgetEntity>(sRequest, widget.PortletWidgetId);

                if (pwEntity != null)
                {
                    // Only RowIndex changes; all other stored fields of the widget keep their
                    // values.
                    pwEntity.RowIndex = widget.index;
                    ActionResponse<PortletWidgetEntity> result =
                        await _repository.SaveAsync(request, pwEntity);
                    if (result.Status == ResponseStatus.Error)
                    {
                        return ActionResponse<PortletWidget>.CreateErrorResponse("417", "Portlet re-arrangement failed");
                    }
                }
            }

            return ActionResponse<PortletWidget>.CreateSuccessResponse("Widgets re-arranged successfully", null);
        }

        public async Task<ActionResponse<PortletWidget>> AddWidgetAsync(ActionRequest request, Requests.PortletWidget widget)
        {
            PortletWidget portletWidgetInfo = new PortletWidget();
            SelectRequest sRequest = SelectRequest.FromRequest(request);

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                PortletWidgetEntity pwEntity = new PortletWidgetEntity();
                // An id of 0 means insert. Otherwise the stored entity is loaded, and every field
                // below is overwritten from the request.
                if (widget.PortletWidgetId == 0)
                {
                    pwEntity.__IsNewEntity = true;
                }
                else
                {
                    pwEntity = await _repository.GetAsync<PortletWidgetEntity>(sRequest, widget.PortletWidgetId);
                    pwEntity.__IsNewEntity = false;
                }

                // All listed fields are copied from the request, so a field the client leaves at
                // its default overwrites the stored value on update.
                pwEntity.RowIndex = widget.index;
                pwEntity.WidgetId = widget.WidgetId;
                pwEntity.PortletId = widget.PortletId;
                pwEntity.ViewAll = widget.ViewAll;
                pwEntity.StrctWidgetIndex = widget.StrctWidgetIndex;
                pwEntity.StructureDesignId = widget.StructureDesignId;
                pwEntity.PortletWidgetHeight = widget.PortletWidgetHeight;
                pwEntity.IsCollapse = widget.IsCollapse;
                pwEntity.PortletWidgetCss = widget.PortletWidgetCss;

                ActionResponse<PortletWidgetEntity> result =
                    await _repository.SaveAsync(request, pwEntity);
                if (result.Status == ResponseStatus.Error)
                {
                    // The transaction is rolled back or committed only when this call started it;
                    // an enclosing transaction is left to whoever opened it.
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<PortletWidget>.CreateErrorResponse("417", "Portlet Widget saving failed");
                }

                // The returned widget carries only the saved id; its other fields keep their
                // defaults.
                if (pwEntity.__Id != 0)
                {
                    portletWidgetInfo.PortletWidgetId = pwEntity.__Id;
                }

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }

            // The success response is built after the using block has disposed the transaction.
            return ActionResponse<PortletWidget>.CreateSuccessResponse(
                "Widgets successfully added to portlet", portletWidgetInfo);
        }

        #endregion
    }
}
