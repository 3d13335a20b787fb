/*
 * Reads and changes the widgets placed on portlets: which widgets a portlet holds, their order,
 * their visibility flags and their detail properties, plus lists of the widget enum values. Select
 * methods build an expression filter from their parameters, usually AND it with any filter already
 * on the request, store it back on the request and hand the request to GetSingle or GetList.
 * Action methods load or build an entity, change fields and save it through _repository, mostly
 * inside a RequestTransaction that is committed only when this call opened it. For non-admin
 * users, GetPortletWidgets chains GetWidgetsByPortletId (role rules) with per-widget stage checks
 * through GetWidgetStages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Enums;
using Ellano.Platform.Navigation.Requests;
using Ellano.Platform.Navigation.Infos;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;

namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        ///<Summary>
        ///Api method to fetch details widget property data based on given parameters
        ///</Summary>
        public SelectResponse<Infos.DetailsWidgetProperty> GetDetailWidgetProperties(SelectRequest request, long DetailWidgetId, string Label)
        {
            Exp filter;
            // The widget id term and the label term are ANDed, so a property is found only when
            // both match.
            filter = Exp.Eq(Infos.DetailsWidgetProperty.Property.DetailWidgetId.ToString(), DetailWidgetId);
            filter &= Exp.Eq(Infos.DetailsWidgetProperty.Property.Label.ToString(), Label);

            // An existing caller filter is kept and narrowed rather than replaced; with no caller
            // filter the two-term filter is used alone.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            // The combined filter is written back onto the caller's request object, so the request
            // carries it after this call returns.
            request.Filter(filter);

            //Fires a SELECT statement and fills infos property with data from database
            return GetSingle<Infos.DetailsWidgetProperty>(request);
        }

        public SelectResponse<Infos.WidgetSetting> GetWidgetSetting(SelectRequest request, string SettingName, long WidgetId)
        {
            Exp filter;
            filter = Exp.Eq(Infos.WidgetSetting.Property.SettingName.ToString(), SettingName);
            // Here the caller's filter is joined before the WidgetId term is appended; all terms
            // end up ANDed, so the order does not change which rows match.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            filter &= Exp.Eq(Infos.WidgetSetting.Property.WidgetId.ToString(), WidgetId);
            request.Filter(filter);

            //Fires a SELECT statement and fills infos property with data from database
            return GetSingle<Infos.WidgetSetting>(request);
        }

        [ActionMethod(
            ApiName = "set widget As viewable",
            AppName = "platform",
            Description = "set widget As viewable",
            MethodName = "setwidgetAsviewable",
            ModuleName = "widgets",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_setwidgetAsviewable",
            ParamName1 = "PortletWidgetId",
            ParamName2 = "ViewAll"
        )]
        public ActionResponse SetWidgetAsViewable(ActionRequest request, long PortletWidgetId, bool ViewAll)
        {
            // Commits later happen only when StartedLocal is true, so a caller that already opened
            // a transaction keeps control of committing it.
            using (RequestTransaction _tran = request.BeginTransaction())
            {
                SelectRequest selreq = SelectRequest.FromRequest(request);
                // The select request is derived from the action request so the read uses the same
                // caller context as the save.
                PortletWidgetEntity PortletWidget = _repository.Get<PortletWidgetEntity>(selreq, PortletWidgetId);
                PortletWidget.ViewAll = ViewAll;
                var result = _repository.Save<PortletWidgetEntity>(request, PortletWidget);
                // The entity returned by Save replaces the loaded one, so the id checked below is
                // the saved state.
                PortletWidget = result.Result;
                if (_tran.StartedLocal) request.CommitTransaction();
                // The payload is an Infos.Widget whose WidgetId holds the portlet widget's __Id.
                Infos.Widget alert = new Infos.Widget();
                alert.WidgetId = PortletWidget.__Id;
                // An __Id of 0 after saving is treated as failure and answered with error code
                // "1".
                if (PortletWidget.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("success.", alert);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "failed");
                }
            }
        }

        /// <summary>
        /// Api method to fetch all widget types
        ///</summary>
        [SelectMethod(
            ApiName = "Get Widget Types",
            AppName = "platform",
            Description = "Get Widget Types",
            MethodName = "getwidgettypes",
            ModuleName = "widgets",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_apps_widgettypes_get"
        )]
        public SelectResponse<Object> GetWidgetTypes(SelectRequest request)
        {
            try
            {
                SelectResponse<Object> response = new SelectResponse<Object>();
                // Each WidgetType member becomes a pair of its name and its numeric value as text,
                // e.g. a member with value 2 gives value "2".
                var types = Enum
                    .GetValues(typeof(WidgetType)).Cast<WidgetType>()
                    .Select(x => new { key = x.ToString(), value = ((int)x).ToString() })
                    .ToList();
                if (types != null)
                {
                    response.Result = types;
                    response.Status = ResponseStatus.Success;
                }
                else
                {
                    response.Message = "No data found";
                    response.Status = ResponseStatus.NoData;
                    return response;
                }
                return response;
            }
            catch (Exception ex) { throw ex; }
        }


        /// <summary>
        /// Api method to fetch all widget formats
        ///</summary>
        [SelectMethod(
            ApiName = "Get Widget Formats",
            AppName = "platform",
            Description = "Get Widget Formats",
            MethodName = "getwidgetformats",
            ModuleName = "widgets",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_apps_widgetformats_get"
        )]
        public SelectResponse<Object> GetWidgetFormats(SelectRequest request)
        {
            try
            {
                SelectResponse<Object> response = new SelectResponse<Object>();
                // Same pairing as the widget types, applied to every WidgetFormat member.
                var formats = Enum
                    .GetValues(typeof(WidgetFormat)).Cast<WidgetFormat>()
                    .Select(x => new { key = x.ToString(), value = ((int)x).ToString() })
                    .ToList();
                if (formats != null)
                {
                    response.Result = formats;
                    response.Status = ResponseStatus.Success;
                }
                else
                {
                    response.Message = "No data found";
                    response.Status = ResponseStatus.NoData;
                    return response;
                }
                return response;
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Api method to fetch all widget layouts
        ///</summary>
        public SelectResponse<Object> GetWidgetLayouts(SelectRequest request)
        {
            try
            {
                SelectResponse<Object> response = new SelectResponse<Object>();
                // Same pairing as the widget types, applied to every WidgetLayout member.
                var layouts = Enum
                    .GetValues(typeof(WidgetLayout)).Cast<WidgetLayout>()
                    .Select(x => new { key = x.ToString(), value = ((int)x).ToString() })
                    .ToList();
                if (layouts != null)
                {
                    response.Result = layouts;
                    response.Status = ResponseStatus.Success;
                }
                else
                {
                    response.Message = "No data found";
                    response.Status = ResponseStatus.NoData;
                    return response;
                }
                return response;
            }
            catch (Exception ex) { throw ex; }
        }


        [ActionMethod(
            ApiName = "set view to all widgetstages ",
            AppName = "platform",
            Description = "set view to all widgetstages",
            MethodName = "setviewalltowidgetstages",
            ModuleName = "widgets",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_setviewalltowidgetstages",
            ParamName1 = "WidgetId",
            ParamName2 = "ViewAll"
        )]
        public ActionResponse SetViewAllToWidgetStages(ActionRequest request, long WidgetId, bool ViewAll)
        {
            using (RequestTransaction _tran = request.BeginTransaction())
            {
                SelectRequest selreq = SelectRequest.FromRequest(request);
                // Changes the widget itself (ViewAllStages), not a portlet placement as
                // SetWidgetAsViewable does.
                WidgetEntity Widget = _repository.Get<WidgetEntity>(selreq, WidgetId);
                Widget.ViewAllStages = ViewAll;
                var result = _repository.Save<WidgetEntity>(request, Widget);
                Widget = result.Result;
                if (_tran.StartedLocal) request.CommitTransaction();
                Infos.Widget alert = new Infos.Widget();
                alert.WidgetId = Widget.__Id;
                // The payload echoes the ViewAllStages value as saved, so the caller sees the
                // stored state.
                alert.ViewAllStages = Widget.ViewAllStages;
                if (Widget.__Id != 0)
                {
                    return ActionResponse.CreateSuccessResponse("success.", alert);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "failed");
                }
            }
        }

        ///<summary>
        /// Api method to get widgets of the portlet
        ///</summary>
        [SelectMethod(
            ApiName = "Get Portlet Widgets",
            AppName = "platform",
            Description = "Get widgets of the portlet",
            MethodName = "getportletwidgets",
            ModuleName = "apps",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_apps_widgets_get",
            ParamName1 = "portletid",
            ParamName2 = "stageid"
        )]
        public SelectResponse<List<Infos.PortletWidget>> GetPortletWidgets(SelectRequest request, long PortletId, long StageId)
        {
            Exp filter;
            filter = Exp.Eq(Infos.PortletWidget.Property.PortletId.ToString(), PortletId);
            // This portlet filter is only applied in the admin branch; the non-admin branch gets
            // its rows from GetWidgetsByPortletId instead.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            // Non-admins first get the role-filtered widgets of the portlet, then lose any widget
            // not visible in the given stage.
            if (!request.Identity.IsAdmin)
            {
                var portletWidgets = GetWidgetsByPortletId(request, PortletId);
                var hiddenWidgets = new List<Infos.PortletWidget>();
                foreach (var i in portletWidgets.Result)
                {
                    // Widgets with ViewAllStages set are kept in every stage; only the others are
                    // checked against their stage rows.
                    if (!i.ViewAllStages)
                    {
                        var widgetStages = GetWidgetStages(request, i.PortletWidgetId);
                        // A widget with stage rows stays only if one row has StatusId 1 and the
                        // requested StageId. Example: rows {StageId 5, StatusId 1} and {StageId 7,
                        // StatusId 0}: StageId 5 keeps it, StageId 7 hides it.
                        if (widgetStages.Result.Count != 0)
                        {
                            var j = widgetStages.Result.Where(a => a.StatusId == 1 && a.StageId == StageId).ToList();
                            if (j.Count == 0)
                            {
                                hiddenWidgets.Add(i);
                            }

                        }
                        // A widget without ViewAllStages and with no stage rows at all is hidden
                        // in every stage.
                        if (widgetStages.Result.Count == 0)
                        {
                            hiddenWidgets.Add(i);
                        }
                    }
                }
                // Hidden entries are the same instances taken from portletWidgets.Result, so
                // Except can match and remove them; Except also drops duplicate entries.
                var res = portletWidgets.Result.Except(hiddenWidgets).ToList();
                // Only Result is set on this freshly built response.
                SelectResponse<List<Infos.PortletWidget>> response = new SelectResponse<List<Infos.PortletWidget>>();
                response.Result = res;
                return response;
            }
            else
            {
                // Admins get every widget row of the portlet, with no role or stage checks.
                request.Filter(filter);
                return GetList<Infos.PortletWidget>(request);
            }
        }
        public SelectResponse<List<Infos.PortletWidget>> GetWidgetsByPortletId(SelectRequest request, long PortletId)
        {
            Exp filter;

            filter = Exp.Eq(Infos.PortletWidget.Property.PortletId.ToString(), PortletId);
            // The caller's filter is ANDed only into this first branch; the ViewAll branch added
            // below is ORed on without it.
            filter = request.Filter() == null ? filter : request.Filter() & filter;

            // Subquery of PortletWidgetIds reachable through any role of the current user where
            // the widget-role row is not an exclusion (isexclude false or null); the user id is
            // placed into the SQL text.
            string str1 = "select PortletWidgetId from ellano_widgetroles inner join ellanopermissions_userroles on ellano_widgetroles.roleid = ellanopermissions_userroles.RoleId where (ellano_widgetroles.isexclude = 'false' or ellano_widgetroles.isexclude is null) and ellanopermissions_userroles.userid=" + request.Identity.UserId.ToString() + "";
            var Query = new Ellano.Data.Sql.Select().FromQuery(str1).AllColumns();
            // A widget in this portlet passes this branch only when one of the user's roles grants
            // it.
            filter &= Exp.In("PortletWidgetId", Query);

            Exp filter1;
            filter1 = Exp.Eq("PortletId", PortletId);
            Exp filter2;
            filter2 = Exp.Eq("ViewAll", true);
            // ORing in "same portlet and ViewAll" lets widgets marked viewable by all pass without
            // any role grant.
            filter |= Exp.And(filter1, filter2);

            // Second subquery lists widgets that any of the user's roles explicitly excludes
            // (isexclude true).
            string str2 = "select PortletWidgetId from ellano_widgetroles inner join ellanopermissions_userroles on ellano_widgetroles.roleid=ellanopermissions_userroles.RoleId  where (ellano_widgetroles.isexclude='true') and ellanopermissions_userroles.userid=" + request.Identity.UserId.ToString() + "";
            var query1 = new Ellano.Data.Sql.Select().FromQuery(str2).AllColumns();
            // Applied last over the whole OR, so an exclusion wins even for ViewAll widgets. The
            // final shape is ((caller AND portlet AND granted) OR (portlet AND ViewAll)) AND NOT
            // excluded.
            filter &= !Exp.In("PortletWidgetId", query1);

            request.Filter(filter);
            return GetList<Infos.PortletWidget>(request);
        }

        [SelectMethod(
            ApiName = "Get Portlet Widget",
            AppName = "platform",
            Description = "Get widget by portletwidgetid",
            MethodName = "portletwidget",
            ModuleName = "widgets",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_widgets_permission_get",
            ParamName1 = "PortletWidgetId"
        )]
        public SelectResponse<Infos.PortletWidget> GetPortletWidget(SelectRequest request, long PortletWidgetId)
        {
            Exp filter;

            // Looks the placement up by its own id, joined with any filter the request already
            // carries.
            filter = Exp.Eq(Infos.PortletWidget.Property.PortletWidgetId.ToString(), PortletWidgetId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            request.Filter(filter);

            //Fires a SELECT statement and fills infos property with data from database
            return GetSingle<Infos.PortletWidget>(request);

        }

        [SelectMethod(
            ApiName = "Get portletwidget",
            AppName = "platform",
            Description = "Get portletwidget by widgetid",
            MethodName = "portletwidgetbywidgetid",
            ModuleName = "widgets",
            ParamName1 = "WidgetId",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_widgets_getportletwidgetbywidgetid"
        )]
        public SelectResponse<Infos.PortletWidget> GetPortletWidgetByWidgetId(SelectRequest request, long WidgetId)
        {
            Exp filter;

            // Filters only by WidgetId, so the result is tied to the widget rather than to a
            // particular portlet.
            filter = Exp.Eq(Infos.PortletWidget.Property.WidgetId.ToString(), WidgetId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            request.Filter(filter);

            //Fires a SELECT statement and fills infos property with data from database
            return GetSingle<Infos.PortletWidget>(request);

        }

        public SelectResponse<Infos.PortletWidget> GetPortletWidget(SelectRequest request, long PortletId, long WidgetId)
        {
            Exp filter;

            filter = Exp.Eq(Infos.PortletWidget.Property.PortletId.ToString(), PortletId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            // PortletId and WidgetId are both required, which identifies the placement of one
            // widget on one portlet.
            filter &= Exp.Eq(Infos.PortletWidget.Property.WidgetId.ToString(), WidgetId);
            request.Filter(filter);

            //Fires a SELECT statement and fills infos property with data from database
            return GetSingle<Infos.PortletWidget>(request);

        }
        public ActionResponse DeleteWidgetDesignProperty(ActionRequest request, long DesignPropertyId)
        {
            using (RequestTransaction _tran = request.BeginTransaction())
            {
                // Deletes the DetailsWidgetPropertyEntity row with this id; the success message is
                // returned once the transaction scope ends, and an exception from Delete
                // propagates instead.
                _repository.Delete<DetailsWidgetPropertyEntity>(request, DesignPropertyId);
                if (_tran.StartedLocal) request.CommitTransaction();
            }
            return ActionResponse.CreateSuccessResponse("WidgetDesign Property deleted successfully");
        }

        ///<Summary>
        ///Api method to remove widgets from the portlet
        ///</Summary>
        public ActionResponse DeletePortletWidgets(ActionRequest request, List<long> portletWidgetIds)
        {
            // Ids are deleted one at a time and no transaction is opened in this method; an
            // exception stops the loop, and deletions already done stay done unless a caller's
            // transaction handles them. An empty list still returns success.
            foreach (var Id in portletWidgetIds)
            {
                try
                {
                    _repository.Delete<PortletWidgetEntity>(request, Id);
                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            return ActionResponse.CreateSuccessResponse("Widget removed from the portlet successfully");
        }

        public ActionResponse<Infos.PortletWidget> ReorderPortletWidgets(ActionRequest request, List<Requests.PortletWidget> widgetList)
        {
            // Each entry is loaded, given its new RowIndex from index and saved on its own; ids
            // that return no entity are skipped without error.
            foreach (var item in widgetList)
            {
                try
                {
                    SelectRequest select_request = SelectRequest.FromRequest(request);
                    Entities.PortletWidgetEntity _portletwidget = new Entities.PortletWidgetEntity();
                    _portletwidget = _repository.Get<Entities.PortletWidgetEntity>(select_request, item.PortletWidgetId);
                    if (_portletwidget != null)
                    {
                        _portletwidget.RowIndex = item.index;
                        var result = _repository.Save<Entities.PortletWidgetEntity>(request, _portletwidget);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            // Succeeds with a null payload; callers must reload the list to see the new order.
            return ActionResponse<Infos.PortletWidget>.CreateSuccessResponse("Widgets re-arranged successfully", null);

        }

        [ActionMethod(
            ApiName = "Delete App Portlet",
            AppName = "platform",
            Description = "Delete Portlet",
            MethodName = "DeletePortlet",
            ModuleName = "portlets",
            PackageName = "ellano",
            UniqueName = "ellano_navigation_apps_portlets_deletePortlet"
        )]
        public ActionResponse DeletePortlet(ActionRequest request, Requests.Portlet obj)
        {
            using (RequestTransaction _tran = request.BeginTransaction())
            {
                // Deletes only the PortletEntity row named by obj.PortletId; other fields of obj
                // are not read.
                _repository.Delete<PortletEntity>(request, obj.PortletId);
                if (_tran.StartedLocal) request.CommitTransaction();
            }
            return ActionResponse.CreateSuccessResponse("Portlet deleted successfully");
        }

        ///<Summary>
        ///Api method to add widget to the portlet
        ///</Summary>
        public ActionResponse<Infos.PortletWidget> AddWidget(ActionRequest request, Requests.PortletWidget widget)
        {
            Infos.PortletWidget info = null;
            using (RequestTransaction _tran = request.BeginTransaction())
            {
                SelectRequest select_request = SelectRequest.FromRequest(request);
                Exp filter;
                // Looks for an existing placement of the same widget on the same portlet, so
                // adding one twice updates that row instead of inserting a second.
                filter = Exp.And(Exp.Eq(Infos.PortletWidget.Property.WidgetId.ToString(), widget.WidgetId), Exp.Eq((Infos.PortletWidget.Property.PortletId)
.ToString(), widget.PortletId));
                select_request.Filter(filter);
                var response = GetSingle<Infos.PortletWidget>(select_request);
                Entities.PortletWidgetEntity _portletwidget = new Entities.PortletWidgetEntity();
                // No match gives a new entity marked for insert; a match gives a fresh entity
                // carrying the existing id and marked not new, so Save updates that row.
                if (response.Result == null)
                {
                    _portletwidget = new Entities.PortletWidgetEntity() { __IsNewEntity = true };
                }
                else
                {
                    _portletwidget.__Id = response.Result.PortletWidgetId;
                    _portletwidget.__IsNewEntity = false;
                }

                // All four fields are taken from the request on both paths, so an update
                // overwrites RowIndex and ViewAll too.
                _portletwidget.RowIndex = widget.index;
                _portletwidget.WidgetId = widget.WidgetId;
                _portletwidget.PortletId = widget.PortletId;
                _portletwidget.ViewAll = widget.ViewAll;
                var result = _repository.Save<Entities.PortletWidgetEntity>(request, _portletwidget);
                // __Id is read after Save; when it is nonzero the saved placement is read back to
                // return the stored values.
                if (_portletwidget.__Id != 0)
                {
                    // select_request still carries the widget and portlet filter, and
                    // GetPortletWidget ANDs the id onto it, so the reread matches on all three.
                    var savedPortletWidget = GetPortletWidget(select_request, _portletwidget.__Id);
                    info = savedPortletWidget.Result;
                }
                // The reread runs before this commit, inside the same transaction as the save.
                if (_tran.StartedLocal) request.CommitTransaction();
            }
            // Success is returned even when info stayed null because __Id was 0.
            return ActionResponse<Infos.PortletWidget>.CreateSuccessResponse("Widgets successfully added to portlet", info);
        }
    }
}
