/*
 * Reads and saves the permission data that controls where a widget appears: which roles it applies
 * to, which stages it is switched on for, and the detail widget with its properties. It also
 * builds a preview by fetching report table data. The select methods add conditions to the
 * incoming SelectRequest and pass it to the inherited GetList or GetSingle. The save and delete
 * methods open a request transaction, look up any existing row, write through _repository and
 * commit only if they began the transaction themselves.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Logging;
using Ellano.Data;
using Ellano.Data.Expressions;

using Ellano.Dependency;
using Ellano.Platform.Analytics.Constants;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Managers;

using Ellano.Platform.Files;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Files.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;

using Ellano.Platform.Navigation.Constants;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Handlers.WidgetDataSource;
using Ellano.Platform.Navigation.Handlers.WidgetMenu;
using Ellano.Platform.Navigation.Infos;


namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        IReflectionHelper _reflectionHelper = null;
        private readonly IFormManager _formManager = null;
        private readonly IDataListManager _datalistManager = null;
        public LayoutManager()
        {

            // The collaborators are resolved from DependencyConfig when the manager is built, so
            // the container must have them registered before a LayoutManager is created.
            _formManager = DependencyConfig.Resolve<IFormManager>();
            _datalistManager = DependencyConfig.Resolve<IDataListManager>();
            _reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
        }

        [SelectMethod(ApiName = "get widget roles", AppName = "platform", Description = "get widget roles list", UniqueName = "ellano_navigation_get-widget_roles", MethodName = "getwidgetroles", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "PortletWidgetId")]
        public SelectResponse<List<WidgetRole>> GetWidgetRoles(SelectRequest request, long PortletWidgetId)
        {
            // Every role row for the widget is returned, including rows whose IsExclude is set;
            // callers decide what inclusion or exclusion means.
            request.Filter(Exp.Eq(WidgetRole.Property.PortletWidgetId.ToString(), PortletWidgetId));
            return GetList<WidgetRole>(request);
        }
        public SelectResponse<WidgetRole> GetWidgetRole(SelectRequest request, long PortletWidgetId, long RoleId)
        {
            // Both ids must match, so at most one role row for this widget and role is expected
            // from GetSingle.
            request.Filter(Exp.And(Exp.Eq(WidgetRole.Property.PortletWidgetId.ToString(), PortletWidgetId), Exp.Eq(WidgetRole.Property.RoleId.ToString(), RoleId)));
            return GetSingle<WidgetRole>(request);
        }

        [ActionMethod(ApiName = "SaveWidgetRole", AppName = "platform", Description = "SaveWidgetRole", UniqueName = "ellano_navigation_widgets_savewidgetrole", MethodName = "savewidgetrole", ModuleName = "widgets", PackageName = "ellano")]
        public ActionResponse<WidgetRole> SaveWidgetRole(ActionRequest request, Requests.WidgetRole obj)
        {
            using (RequestTransaction trans = request.BeginTransaction())
            {
                SelectRequest req = SelectRequest.FromRequest(request);
                SelectResponse<List<WidgetRole>> widgetroles = GetWidgetRoles(req, obj.PortletWidgetId);
                // The RoleId condition goes onto the same request that the repository lookup below
                // receives along with the row id.
                req.Filter(Exp.Eq(WidgetRole.Property.RoleId.ToString(), obj.RoleId));
               
                Entities.WidgetRoleEntity widgetentity = new Entities.WidgetRoleEntity();
                // A WidgetRoleId of 0 means insert; any other value loads that stored row, and its
                // widget, role and exclude values are then overwritten.
                if (obj.WidgetRoleId == 0)
                    widgetentity.__IsNewEntity = true;
                else {
                     widgetentity = _repository.Get<Entities.WidgetRoleEntity>(req, obj.WidgetRoleId);
                }

                widgetentity.PortletWidgetId = obj.PortletWidgetId;
                widgetentity.RoleId = obj.RoleId;
                widgetentity.IsExclude = obj.IsExclude;

                ActionResponse<Entities.WidgetRoleEntity> categoryinfo = _repository.Save(request, widgetentity);

                // When the caller already had a transaction open, StartedLocal is false and
                // committing is left to that caller.
                if (trans.StartedLocal) request.CommitTransaction();
            }
            // The response carries only a message, not the saved row, so a caller cannot read the
            // new WidgetRoleId from it.
            return ActionResponse<WidgetRole>.CreateSuccessResponse("Widget Permission saved successfully");
        }

        [ActionMethod(ApiName = "delete widget role", AppName = "platform", Description = "delete widget role", UniqueName = "ellano_navigation_delete_widget_role", MethodName = "deletewidgetrole", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "PortletWidgetId", ParamName2 = "RoleId")]
        public ActionResponse<WidgetRole> DeleteWidgetRole(ActionRequest request, long PortletWidgetId, long RoleId)
        {
            using (RequestTransaction trans = request.BeginTransaction())
            {
                SelectRequest req = SelectRequest.FromRequest(request);
                // The RoleId condition is added first, and GetWidgetRoles then adds the widget id,
                // so the list should hold this widget's row for this role.
                req.Filter(Exp.Eq(WidgetRole.Property.RoleId.ToString(), RoleId));
                SelectResponse<List<WidgetRole>> widgetroles = GetWidgetRoles(req, PortletWidgetId);
                if (widgetroles.Result.Count > 0)
                {
                    // Only the first matching WidgetRoleId is taken, so if a role has two rows for
                    // the same widget, one call deletes one of them.
                    long id = (from obj in widgetroles.Result where obj.RoleId == RoleId select obj.WidgetRoleId).FirstOrDefault();
                    _repository.Delete<Entities.WidgetRoleEntity>(request, id);
                }

                // The success response below is returned even when no row matched and nothing was
                // deleted.
                if (trans.StartedLocal) request.CommitTransaction();
            }

            return ActionResponse<WidgetRole>.CreateSuccessResponse("Widget permission removed successfully");
        }


        [SelectMethod(ApiName = "get widget stages", AppName = "platform", Description = "get widget stages", UniqueName = "ellano_platform_navigation_getwidgetstages", MethodName = "getwidgetstages", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "portletwidgetid")]
        public SelectResponse<List<WidgetStage>> GetWidgetStages(SelectRequest request, long PortletWidgetId)
        {
            Exp filter = request.Filter();
            // The caller's filter is narrowed with AND on the widget id.
            filter &= Exp.Eq(WidgetStage.Property.PortletWidgetId.ToString(), PortletWidgetId);
            request.Filter(filter);
            return GetList<WidgetStage>(request);
        }


        public SelectResponse<WidgetStage> GetWidgetStage(SelectRequest request, long PortletWidgetId, long stageid)
        {
            Exp filter = request.Filter();
            // The filter built here holds only the widget id and the stage id; the value read from
            // the request on the line above is not carried into it.
            filter = Exp.Eq(WidgetStage.Property.PortletWidgetId.ToString(), PortletWidgetId);
            filter = Exp.And(filter, Exp.Eq(WidgetStage.Property.Widget_StageId.ToString(), stageid));
            request.Filter(filter);
            return GetSingle<WidgetStage>(request);
        }

        [ActionMethod(ApiName = "savewidgetstage", AppName = "platform", Description = "savewidgetstage", UniqueName = "ellano_navigation_widgets_savewidgetstage", MethodName = "savewidgetstage", ModuleName = "widgets", PackageName = "ellano")]
        public ActionResponse<WidgetStage> SaveWidgetStage(ActionRequest request, Requests.WidgetStage obj)
        {
            using (RequestTransaction trans = request.BeginTransaction())
            {
                SelectRequest req = SelectRequest.FromRequest(request);
                WidgetStageEntity widgetstageentity = new WidgetStageEntity();
                // An existing row for this widget and stage pair is looked up first, so that
                // saving the same pair twice updates one row instead of inserting a second.
                SelectResponse<WidgetStage> widgetstage = GetWidgetStage(req, obj.PortletWidgetId, obj.Widget_StageId);
                if (widgetstage.Result!=null)
                {
                    // The stored id replaces whatever WidgetStageId the caller sent whenever the
                    // pair already exists.
                    obj.WidgetStageId = widgetstage.Result.WidgetStageId;
                }
                if (obj.WidgetStageId == 0)
                    widgetstageentity.__IsNewEntity = true;
                else
                {
                    widgetstageentity = _repository.Get<WidgetStageEntity>(req, obj.WidgetStageId);
                    widgetstageentity.__IsNewEntity = false;
                }

                // Status maps onto the stored status id: false saves StageStatus.Unsubscribed, and
                // true saves StageStatus.Active.
                if (obj.Status==false)
                {
                    widgetstageentity.statusid =  (int)Infos.StageStatus.Unsubscribed;
                }
                else
                {
                    widgetstageentity.statusid =  (int)Infos.StageStatus.Active;
                }
                widgetstageentity.PortletWidgetId = obj.PortletWidgetId;
                widgetstageentity.Widget_StageId = obj.Widget_StageId;

                // The row is kept when a stage is turned off and only its status changes, so
                // readers of GetWidgetStages see both active and unsubscribed stages.
                ActionResponse<WidgetStageEntity> categoryinfo = _repository.Save(request, widgetstageentity);

                if (trans.StartedLocal) request.CommitTransaction();
            }
            return ActionResponse<WidgetStage>.CreateSuccessResponse("Widget Stage Permission saved successfully");
        }


        [SelectMethod(ApiName = "Get Detail Widget", AppName = "platform", Description = "get Detail Widget", UniqueName = "ellano_navigation_detailwidgetbywidgetid_get", MethodName = "getdetailwidget", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "WidgetId")]
        public SelectResponse<DetailsWidget> GetDetailsWidget(SelectRequest request, long WidgetId)
        {
            request.Filter(Exp.Eq(DetailsWidget.Property.WidgetId.ToString(), WidgetId));
            SelectResponse<DetailsWidget> widgetresult = GetSingle<DetailsWidget>(request);
            if (widgetresult.Result!=null)
            {
                // The properties query receives the same request object that was already used for
                // the widget lookup.
                SelectResponse<List<DetailsWidgetProperty>> widgetprops = GetDetailWidgetProperties(request, widgetresult.Result.DetailWidgetId);
                // Properties are assigned only when at least one is found; otherwise
                // DetailsWidgetProperties keeps whatever the DetailsWidget already held.
                if (widgetprops.Result.Count>0)
                widgetresult.Result.DetailsWidgetProperties = widgetprops.Result;
            }
            return widgetresult;
        }

        public SelectResponse<List<DetailsWidgetProperty>> GetDetailWidgetProperties(SelectRequest request, long DetailWidgetId)
        {
            request.Filter(Exp.Eq(DetailsWidgetProperty.Property.DetailWidgetId.ToString(), DetailWidgetId));
            return GetList<DetailsWidgetProperty>(request);
        }

        [ActionMethod(ApiName = "Detail Preview Widget", AppName = "platform", Description = "Get Preview Details Widget Data", UniqueName = "ellano_navigation_DetailsPreviewwidget_get", MethodName = "PreviewDetailwidget", ModuleName = "widgets", PackageName = "ellano")]
        public ActionResponse<Detail> Preview(ActionRequest arequest, Requests.DetailWidget dynamicParameters)
        {
            Detail AddActResp = new Detail();
            // This SelectRequest is used only to carry the caller's identity into the
            // ActionRequest built for the report call.
            SelectRequest sr = new SelectRequest(arequest.Transaction) { Identity = arequest.Identity };
            var reportId = dynamicParameters.ReportId;

            // IsJson is false, and the table data returned is serialized to JSON here instead.
            var reportviewer = new ReportViewer
            {
                ReportId = reportId

                ,
                IsJson = false

            };
            IReportManager reportManager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();
            ActionRequest req = new ActionRequest() { Identity = sr.Identity };

            // The report manager runs with a fresh ActionRequest that carries only the identity,
            // not the caller's transaction.
            var result = reportManager.GetTableData(req, reportviewer);
            var jsonString = JsonHelper.ToJson(result);

            // Data holds the table result as one JSON string, so the client must parse it again.
            AddActResp.Data = jsonString;



            // The response is built directly with only Result set, unlike the save methods, which
            // use CreateSuccessResponse with a message.
            var returndata = new ActionResponse<Detail>()
            {
                Result = AddActResp
            };
            return returndata;

        }

    }
}
