/*
 * Manages dashboard widgets, the portlets that hold them, and widget layouts through the shared
 * repository and the generic GetList/GetSingle query helpers. Read methods build Exp filters,
 * often with subqueries over portlet, role and app-provider tables, attach them to a SelectRequest
 * and return the matching Widget, WidgetLayout or provider rows. Write methods either save one
 * entity per input item or, inside a request transaction, upsert rows by looking them up first and
 * then saving a new or loaded entity. RefreshLayouts syncs layout rows from provider classes found
 * by reflection and then calls RefreshDesigns inside the same transaction. Several public methods
 * are exposed through ActionMethod or SelectMethod attributes keyed by unique names.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Data;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Mail;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Helpers.Notifications.Info;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Requests;
using Ellano.Security.Cryptography;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Security.Principal;
using Ellano.Value;
using Ellano.Logging;
using System.Collections;
using Ellano.Newtonsoft.Json.Linq;
using Ellano.Platform.Helpers.DesignSystem;
using Res = Ellano.Core.Resources.Strings;
using Ellano.Core.Helpers.DataXquieries;
using Ellano.Platform.Navigation.Providers;

namespace Ellano.Platform.Navigation.Managers
{
    /// <summary>
    /// Provides organization related layout operations.
    /// </summary>
    ///
    public partial class LayoutManager: BaseManager , ILayoutManager
    {
        /// <summary>
        /// Saves a new position for each listed portlet. Each item builds a fresh PortletEntity
        /// that carries only PortletIndex and the item's PortletId as __Id, then saves it through
        /// the repository. Saves happen one at a time with no transaction opened here, so an
        /// exception on one item stops the loop after the earlier items were already saved. The
        /// success response carries a null result.
        /// </summary>
        public ActionResponse<Infos.Portlet> ReorderPortlets(ActionRequest request, List<Ellano.Platform.Navigation.Requests.Portlet> portletList)
        {
            foreach (var portlet in portletList)
            {
                try
                {
                    // Each iteration builds its own request from the action request and filters it
                    // on this item's PortletId.
                    var selectRequest = SelectRequest.FromRequest(request);
                    var filter = Exp.Eq("PortletId", portlet.PortletId);
                    selectRequest.Filter(filter);
                    var portlets = new Infos.Portlet();

                    var portletEntity = new PortletEntity();
                    portlets = GetSingle<Infos.Portlet>(selectRequest).Result;

                    if (portletEntity != null){

                        portletEntity.PortletIndex = portlet.PortletIndex;
                        // Assigning __Id ties the saved entity to the item's PortletId.
                        portletEntity.__Id = portlet.PortletId;
                        portletEntity = _repository.Save(request, portletEntity).Result;
                    }
                }
                catch (Exception ex) { throw ex; }
            }

            return ActionResponse<Infos.Portlet>.CreateSuccessResponse("Portlets re-arranged successfully",null);

        }


        /// <summary>
        /// Rebuilds widget layout rows from every class implementing IWidgetLayoutProvider, then
        /// refreshes designs, all inside one request transaction. Each provider is matched to a
        /// stored row by UniqueName. A missing row is inserted with the current user as creator, a
        /// UTC creation date and status 1. An existing row is loaded by its WidgetLayoutId. In both
        /// cases the name, type, unique name, config page URL and image URL are overwritten from
        /// the provider, so provider code decides these fields on every refresh.
        /// </summary>
        [ActionMethod(UniqueName = "ellano_platform_widgets_refreshwidgetlayouts", AppName = "platform", PackageName = "ellano", ModuleName = "Widgets", Description = "refresh widget layouts", ApiName = "refresh widget layouts", MethodName = "RefreshWidgetLayouts")]
        public ActionResponse RefreshLayouts(ActionRequest request)
        {
            var reflectionHelper=_reflectionHelper;
            using (RequestTransaction tran = request.BeginTransaction())
            {
                IEnumerable<Type> widgetLayoutProviders = reflectionHelper.FindClassesOfType<IWidgetLayoutProvider>(true);

                SelectRequest srequest = SelectRequest.FromRequest(request);

                // 1. Refresh WidgetLayouts
                foreach (var widgetLayoutProvider in widgetLayoutProviders)
                {
                    // Passing true lets provider classes with a non-public parameterless
                    // constructor be instantiated. A provider type with no parameterless
                    // constructor makes this throw, which leaves the using block before the commit
                    // below.
                    IWidgetLayoutProvider widgetLayout = (IWidgetLayoutProvider)Activator.CreateInstance(widgetLayoutProvider, true);

                    var widgetLayouts = GetWidgetLayout(srequest, widgetLayout.UniqueName);

                    WidgetLayoutEntity widgetLayoutEntity = null;


                    //insert new widget layout
                    if (widgetLayouts.Result == null)
                    {
                        var identity = request.Identity;

                        // __IsNewEntity marks this entity for insert. createdby, createddate and
                        // statusid are set only here, so a refresh never changes them on existing
                        // rows.
                        widgetLayoutEntity = new WidgetLayoutEntity
                        {
                            UniqueName = widgetLayout.UniqueName,
                            createdby = identity.UserId,
                            createddate = DateTime.UtcNow,
                            statusid = 1,
                            __IsNewEntity = true
                        };
                    }
                    else
                    {
                       //update info of existing widget layout
                       widgetLayoutEntity =
                       _repository.Get<WidgetLayoutEntity>(srequest, widgetLayouts.Result.WidgetLayoutId);
                    }

                    widgetLayoutEntity.WidgetLayoutName = widgetLayout.WidgetLayoutName;
                    // The provider's layout type is cast to int for storage.
                    widgetLayoutEntity.WidgetLayoutTypeId = (int)widgetLayout.WidgetLayoutTypeId;
                    widgetLayoutEntity.UniqueName = widgetLayout.UniqueName;
                    widgetLayoutEntity.ConfigPageUrl = widgetLayout.ConfigPageUrl;
                    widgetLayoutEntity.ImageUrl = widgetLayout.ImageUrl;

                    _repository.Save(request, widgetLayoutEntity);
                }

                // Designs are refreshed in the same transaction, so an exception thrown there also
                // skips the commit of the layout changes made above.
                ActionResponse result = RefreshDesigns(request);
                // Commits only when this call's transaction reports StartedLocal; otherwise this
                // method makes no commit.
                if (tran.StartedLocal)
                request.CommitTransaction();
            }
            return ActionResponse.CreateSuccessResponse("WidgetLayouts and WidgetDesigns Refreshed successfully", null);
        }

        /// <summary>
        /// Returns widget options for an autocomplete box. A term that is null, empty or the
        /// literal text "undefined" adds no filter, so every widget the request already allows is
        /// returned. Otherwise a LIKE condition on WidgetName is ANDed onto the request's current
        /// filter. Each match becomes an Option with the widget name as its label and the widget id
        /// as its value. When nothing matches, a single placeholder option with value "0" is
        /// returned, so TotalRecords is 1 rather than 0.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_navigation_widgets_widgetautocomplete", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Get Widgets", ApiName = "Get Widgets", MethodName = "widgetautocomplete", ParamName1 = "term", ParamName2 = "authtoken")]
        public SelectResponse<List<Option>> WidgetAutoComplete(SelectRequest srequest, string term, string authtoken)
        {
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                var filter = srequest.Filter();
                filter &= Exp.Like(Widget.Property.WidgetName.ToString(), term);
                 srequest.Filter(filter);
            }

            var results = GetWidgets(srequest);

            List<Option> options = new List<Option>();
            if (results.Result.Count > 0)
                options = results.Result.Select(obj => new Option(obj.WidgetName, obj.WidgetId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", "0"));

            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };

        }

        /// <summary>
        /// Finds one widget by id on a request built with SelectRequest.FromRequest, ANDing the id
        /// condition with any filter already on the incoming request. The first row of the list is
        /// returned. When no widget matches, the method returns null instead of an empty response,
        /// so callers must null-check the response itself.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_navigation_widgets_getwidget", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Get Widget", ApiName = "Get Widget", MethodName = "getwiget", ParamName1 = "WidgetId")]
        public SelectResponse<Widget> GetWidget(SelectRequest request, long WidgetId)
        {
            Exp expr = Exp.Eq(Widget.Property.WidgetId.ToString(), WidgetId);
            SelectRequest srequest = SelectRequest.FromRequest(request);
            expr = srequest.Filter() == null ? (expr) : (srequest.Filter() & expr);
            srequest.Filter(expr);
           var widgets = GetList<Widget>(srequest);
           
           if (widgets.Result.Count > 0)
           {
            return new SelectResponse<Widget> { Result = widgets.Result[0] };
           }
             else return null;      
        }

        /// <summary>
        /// Looks up a widget by UniqueId by setting the filter on the caller's request object
        /// itself, then returns GetSingle's response.
        /// </summary>
        public SelectResponse<Widget> GetWidget(SelectRequest request, string UniqueId)
        {
            Exp expr = Exp.Eq(Widget.Property.UniqueId.ToString(), UniqueId);
             request.Filter(expr);
            return GetSingle<Widget>(request);     
        }
      
        /// <summary>
        /// Returns widgets using the request exactly as given, with no added conditions.
        /// </summary>
        public SelectResponse<List<Widget>> GetWidgets(SelectRequest request)
        {
            return GetList<Widget>(request);
        }



        /// <summary>
        /// Adds several widgets by calling the single-item overload once for each entry. Each entry
        /// is copied into a new request object with only PortletId, WidgetId, index and
        /// WidgetUniqueId, so ViewAll reaches the single-item call with its default value. An
        /// exception for one entry is caught and the loop moves on to the next. The returned
        /// response reports success with a null result whatever the individual outcomes were.
        /// </summary>
        public ActionResponse<Infos.PortletWidget> AddWidgetsToPortlet(ActionRequest request, List<Requests.PortletWidget> widgetList)
        {
            var response = new ActionResponse();

            foreach (var widget in widgetList)
            {
                try
                {
                    Requests.PortletWidget widget1 = new Requests.PortletWidget();
                    widget1.PortletId = widget.PortletId;
                    widget1.WidgetId = widget.WidgetId;
                    widget1.index = widget.index;
                    widget1.WidgetUniqueId = widget.WidgetUniqueId;

                    response = AddWidgetsToPortlet(request, widget1);
                }
                catch (Exception ex)
                {

                }
            }
            return ActionResponse<Infos.PortletWidget>.CreateSuccessResponse("Widgets Added Successfully", null);


        }

        /// <summary>
        /// Adds one widget to a portlet or updates its row position, inside a request transaction.
        /// Widgets with one particular unique id always get a new portlet-widget row, so that
        /// widget can appear several times on the same portlet. Every other widget is upserted on
        /// the pair (WidgetId, PortletId). If a row exists, it is loaded and only RowIndex changes,
        /// keeping its stored ViewAll. Otherwise a new row is created with RowIndex and ViewAll
        /// taken from the request. The response carries the saved row's id in PortletWidgetId.
        /// </summary>
        [Ellano.Platform.DataSources.Attributes.ActionMethod(UniqueName = "ellano_navigation_widgets_addwidgetstoportlet", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Add Widget To Portlet", ApiName = "Add Widget To Portlet", MethodName = "addwidgettoportlet")]
        public ActionResponse AddWidgetsToPortlet(ActionRequest request, Requests.PortletWidget widget)
        {
            var responses = new Infos.PortletWidget();
            using (RequestTransaction tran = request.BeginTransaction())
            {
                if (widget.WidgetUniqueId == "Galmelio_Platform_Analytics_Reports_Widget_ReportViewer")
                {
                    var widgetsEntity = new PortletWidgetEntity
                    {
                        WidgetId = widget.WidgetId,
                        PortletId = widget.PortletId,
                        RowIndex = widget.index,
                        ViewAll = widget.ViewAll
                    };

                    var savedEntity = _repository.Save(request, widgetsEntity);

                    // When the repository returns no response, the unsaved entity is used, so its
                    // current __Id is reported.
                    widgetsEntity = savedEntity != null ? savedEntity.Result : widgetsEntity;
                    responses.PortletWidgetId = widgetsEntity.__Id;
                }
                else
                {
                    var filter = Exp.And(Exp.Eq(Widget.Property.WidgetId.ToString(), widget.WidgetId), Exp.Eq("PortletId", widget.PortletId));
                    var selectRequest = SelectRequest.FromRequest(request);
                    selectRequest.Filter(filter);
                    var widget1 = GetSingle<Infos.PortletWidget>(selectRequest);
                    var widgetEntity = new PortletWidgetEntity();
                    if (widget1.Result == null)
                    {
                        widgetEntity = new PortletWidgetEntity
                        {
                            WidgetId = widget.WidgetId,
                            PortletId = widget.PortletId,
                            RowIndex = widget.index,
                            ViewAll = widget.ViewAll,
                            __IsNewEntity = true
                        };
                    }
                    else
                    {
                        // The existing row is loaded by its PortletWidgetId so the save updates it
                        // rather than inserting a second row for the same widget and portlet.
                        widgetEntity = _repository.Get<PortletWidgetEntity>(SelectRequest.FromRequest(request), widget1.Result.PortletWidgetId);
                    }
                    widgetEntity.RowIndex = widget.index;
                    var savedEntity = _repository.Save(request, widgetEntity);

                    widgetEntity = savedEntity != null ? savedEntity.Result : widgetEntity;
                    responses.PortletWidgetId = widgetEntity.__Id;
                }
                // Same commit rule as RefreshLayouts: the commit happens only when StartedLocal is
                // true.
                if (tran.StartedLocal)
                request.CommitTransaction();

            }
            return ActionResponse.CreateSuccessResponse("Widgets successfully added to portlet", responses);
        }

        /// <summary>
        /// Returns widgets whose ids appear in the portlet-widget rows for the given portlet, ANDed
        /// with the request's existing filter. For non-admins, the mandatory flag is ORed in before
        /// the role check. The result is therefore ((existing filter AND on this portlet) OR
        /// mandatory) AND the user holds a role linked to the widget, so mandatory widgets still
        /// need a matching role.
        /// </summary>
        public SelectResponse<List<Widget>> GetDashBoardNewWidgets(SelectRequest request, long PortletId)
        {
            Select select = new Select("GalmelioNavigation_PortletWidgets").Where("portletid", PortletId);
            var filter = Exp.InQuery("widgetid", select);

            filter = request.Filter() == null ? (filter) : (request.Filter() & filter);
            if (!request.Identity.IsAdmin)
            {
                filter = filter | Exp.Eq(Widget.Property.IsMandatory.ToString(), 1);
                filter = filter & (Exp.InQuery("WidgetId", new Select("GalmelioNavigation_WidgetRoles").InnerJoin("galmelio_userroles", Exp.Eq("GalmelioNavigation_WidgetRoles.roleid=galmelio_userroles.RoleId and galmelio_userroles.userid", request.Identity.UserId))));
            }
            request.Filter(filter);
            return GetList<Widget>(request);
        }

        /// <summary>
        /// Lists navigation widgets that an installed app provides but that are not yet placed on
        /// any of that app's portlets. It returns null when the installed app cannot be found. A
        /// widget must appear in the app-widget-provider rows for the app's UniqueId and must have
        /// the NavigationWidget type. For non-admins, the role condition is ANDed first and the
        /// mandatory flag is ORed last. The final filter is (all earlier conditions AND role match)
        /// OR mandatory, so any mandatory widget is returned, even one from another app or one that
        /// is already placed.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_navigation_widgets_appnewwidgets", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Get App New Widgets", ApiName = "GetAppNewWidgets", MethodName = "getappnewwidgets", ParamName1 = "portletId", ParamName2 = "installedappid")]
        public SelectResponse<List<Widget>> GetAppNewWidgets(SelectRequest request, long PortletId, long InstalledAppId)
        {
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            var apps = appManager.GetInstalledApp(request, InstalledAppId);
            if (apps.Result == null)
                return null;

            Select select = new Select("ellano_portletwidgets").Columns("widgetid");
            select.Where(Exp.In("portletid", new Select("ellano_portlets").Columns("portletid").Where("InstalledAppId", InstalledAppId)));

            // The ! operator negates the IN subquery, which excludes widget ids already present on
            // the app's portlets.
            var filter = !Exp.In("widgetid", select);

            filter = request.Filter() == null ? (filter) : (request.Filter() & filter);

            filter = filter & (Exp.Eq(Widget.Property.WidgetTypeId.ToString(), (int)EntityNavigation.WidgetType.NavigationWidget));

            filter = filter & (Exp.In("WidgetId", new Select("ellano_appwidgetproviders").Columns("widgetid").Where("AppUniqueId", apps.Result.UniqueId)));

            if (!request.Identity.IsAdmin)
            {
                select = new Select("ellano_widgetroles").InnerJoin("ellano_userroles", Exp.Eq("ellano_widgetroles.roleid=ellano_userroles.RoleId and  ellano_userroles.userid", request.Identity.UserId));
                filter = filter & (Exp.InQuery("WidgetId", select));
                filter = filter | Exp.Eq(Widget.Property.IsMandatory.ToString(), 1);
            }

            request.Filter(filter);
            return GetList<Widget>(request);


        }

        /// <summary>
        /// Lists app-widget-provider rows. A WidgetId of 0 adds no widget condition and uses the
        /// request's filter unchanged; any other value is ANDed onto that filter.
        /// </summary>
        public SelectResponse<List<PortletWidgetProvider>> GetAppWidgetProvider(SelectRequest request, long WidgetId)
        {
            var filter = request.Filter();

            if (WidgetId != 0)
            {
                filter = filter & (Exp.Eq(PortletWidgetProvider.Property.WidgetId.ToString(), WidgetId));
            }

            request.Filter(filter);
            return GetList<PortletWidgetProvider>(request);
        }

        /// <summary>
        /// Maps a widget's provider rows to the installed apps that offer it. For each provider
        /// row, the app manager resolves the installed app by the row's AppUniqueId. Rows whose app
        /// is not found are skipped. Each found app yields an InstalledApp holding only
        /// InstalledAppId and AppTitle. One entry is added per row, so an app named by two rows
        /// appears twice. With WidgetId 0, every provider row the request allows is considered.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_navigation_widgets_appwidgetprovidersbyId", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Get AppWidgetProviders", ApiName = "Get AppWidgetProviders", MethodName = "GetAppWidgetProvidersByWidgetId", ParamName1 = "WidgetId")]
        public SelectResponse<List<InstalledApp>> GetAppWidgetProviderById(SelectRequest request, long WidgetId)
        {

            try
            {
                List<InstalledApp> appGroups = new List<InstalledApp>();
                var responses = GetAppWidgetProvider(request, WidgetId);

                if (responses.Result != null)
                {
                    foreach (var response in responses.Result)
                    {
                        IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
                        var apps = appManager.GetInstalledApp(request, response.AppUniqueId.ToString());

                        if (apps.Result != null)
                        {
                            appGroups.Add(new InstalledApp
                            {
                                InstalledAppId = apps.Result.InstalledAppId,
                                AppTitle = apps.Result.AppTitle

                            });
                        }
                    }
                }
                return new SelectResponse<List<InstalledApp>> { Result = appGroups };
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists widgets that can still be added, without merging any filter already on the
        /// request. With InstalledAppId 0, the search is scoped to one portlet: widgets already on
        /// PortletId are excluded, and ListView or Footer types are allowed. With a non-zero
        /// InstalledAppId, widgets on any of that app's portlets are excluded and only ListView is
        /// allowed. For non-admins, the result is (those conditions AND role match) OR mandatory,
        /// so mandatory widgets are returned regardless of placement or type.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_navigation_widgets_commonwidgets", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Get CommonWidgets", ApiName = "Get CommonWidgets", MethodName = "getcommonwidgets", ParamName1 = "portletId", ParamName2 = "installedappid")]
        public SelectResponse<List<Widget>> GetCommonWidgets(SelectRequest request, long PortletId, long InstalledAppId)
        {
            // Holds the two type ids allowed in the portlet-scoped case.
            long[] type4 = new long[] { (int)EntityNavigation.WidgetType.ListView, (int)EntityNavigation.WidgetType.Footer };
            Select select = new Select("ellano_portletwidgets").Columns("WidgetId");

            if (InstalledAppId == 0)
                select.Where("portletid", PortletId);
            else
                select.Where(Exp.In("portletid", new Select("ellano_Portlets").Columns("portletid").Where("InstalledAppId", InstalledAppId)));

            var filter = !Exp.In("widgetid", select);
            if (InstalledAppId == 0)
                filter = filter & (Exp.In(Widget.Property.WidgetTypeId.ToString(), type4));
            else
                filter = filter & (Exp.Eq(Widget.Property.WidgetTypeId.ToString(), (int)EntityNavigation.WidgetType.ListView));
            if (!request.Identity.IsAdmin)
            {
                filter = filter & (Exp.InQuery("WidgetId", new Select("ellano_widgetroles").InnerJoin("ellano_userroles", Exp.Eq(" ellano_widgetroles.roleid=ellano_userroles.RoleId and  ellano_userroles.userid", request.Identity.UserId))));
                filter = filter | Exp.Eq(Widget.Property.IsMandatory.ToString(), 1);
            }
            request.Filter(filter);
            return GetList<Widget>(request);
        }

        /// <summary>
        /// Lists widgets already placed on any portlet of the installed app, ANDed with the
        /// request's current filter. For non-admins, the result is (that AND role match) OR
        /// mandatory, so mandatory widgets appear even when they are not placed on the app's
        /// portlets.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_navigation_widgets_addedwidgets", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Get Already Added Widgets", ApiName = "GetAlreadyWidgets", MethodName = "getalreadyaddedwidgets", ParamName1 = "portletid", ParamName2 = "installedappid")]
        public SelectResponse<List<Widget>> GetAlreadyAddedWidgets(SelectRequest request, long PortletId, long InstalledAppId)
        {
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            var apps = appManager.GetInstalledApp(request, InstalledAppId);
            Select select = new Select("ellano_portletwidgets").Columns("WidgetId");
            select.Where(Exp.In("portletid", new Select("ellano_Portlets").Columns("portletid").Where("InstalledAppId", InstalledAppId)));

            var filter = Exp.In("WidgetId", select);

            filter = request.Filter() == null ? (filter) : (request.Filter() & filter);
            if (!request.Identity.IsAdmin)
            {
                filter = filter & (Exp.InQuery("WidgetId", new Select("ellano_widgetroles").InnerJoin("ellano_userroles", Exp.Eq(" ellano_widgetroles.roleid=ellano_userroles.RoleId and  ellano_userroles.userid", request.Identity.UserId))));
                filter = filter | Exp.Eq(Widget.Property.IsMandatory.ToString(), 1);
            }
            request.Filter(filter);
            return GetList<Widget>(request);
        }

        /// <summary>
        /// Returns every widget layout the request's filter allows, adding no conditions of its
        /// own.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_navigation_apps_widgetlayouts_get", AppName = "platform", PackageName = "ellano", ModuleName = "widgets", Description = "Get Widget Layouts", ApiName = "Get Widget Layouts", MethodName = "getwidgetlayouts")]
        public SelectResponse<List<WidgetLayout>> GetWidgetLayout(SelectRequest request)
        {

            return GetList<WidgetLayout>(request);
        }

        /// <summary>
        /// Sets a WidgetLayoutTypeId filter on the caller's request object and returns the single
        /// matching layout through GetSingle.
        /// </summary>
        public SelectResponse<WidgetLayout> GetWidgetLayoutByTypeId(SelectRequest request, long WidgetLayoutTypeId)
        {
            var filter = Exp.Eq(WidgetLayout.Property.WidgetLayoutTypeId.ToString(), WidgetLayoutTypeId);
            request.Filter(filter);
            return GetSingle<WidgetLayout>(request);
        }
         
    }
}
