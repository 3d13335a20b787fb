/*
 * Turns one stored portlet into a self-contained export object. It gathers the portlet's structure
 * designs, the widgets in them with their role and stage rules, the portlet's own roles and
 * stages, its layout widgets and its common filters. ExportPortletAsync drives the flow and calls
 * ExportPortletWidgetsAsync either once per structure design or once for the whole portlet,
 * depending on whether any designs exist. A portlet without an installed app is handled as a
 * dashboard, and dashboard mode skips stage data at both portlet and widget level.
 * ImportPortletApiAsync publishes the import side as an action and passes straight through to
 * ImportPortletAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Resources;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Managers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ellano.Platform.Membership.Enums;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Dependency;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Attributes;
using System.Data;
using PortletWidget = Ellano.Platform.Themes.Providers.PortletWidget;

namespace Ellano.Platform.Themes.Managers
{
    public partial class PortletManager : BaseManager, IPortletManager
    {
        /// <summary>
        /// Builds the export for a single portlet and returns it as a success response holding one
        /// Portlet with a count of 1. The first failing widget, layout or filter lookup, or a
        /// missing parent design, instead returns an error response with code "417" and that
        /// lookup's message. Nothing is written; the method only reads through the layout,
        /// structure, report and app managers.
        /// </summary>
        public async System.Threading.Tasks.Task<SelectResponse<Portlet>> ExportPortletAsync(SelectRequest request, Ellano.Platform.Themes.Infos.Portlet portlet)
        {
            List<Portlet> Portlets = new List<Portlet>();
            var _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            var _structureManager = DependencyConfig.Resolve<IStructureManager>();
            var structuredesignlist = new List<StructureDesign>();
            int index = portlet.PortletIndex;
            var commonFilters = new List<CommonFilter>();
            var _reportManager = DependencyConfig.Resolve<Ellano.Platform.Analytics.Managers.IReportManager>();
            var PortletWidgetsList = new List<PortletWidget>();
            InstalledApp portletAppInfo = null;
            var isDashBoard = false;
            // An InstalledAppId of 0 marks a dashboard portlet: no app lookup is made,
            // portletAppInfo stays null, and isDashBoard later suppresses every stage lookup.
            if (portlet.InstalledAppId != 0)
            {
                var appInfo = await _appManager.GetInstalledAppAsync(request, portlet.InstalledAppId);
                portletAppInfo = appInfo.Result;
            }
            else
                isDashBoard = true;
            // The sort attached to the request asks for designs in ascending horizontal index,
            // then ascending vertical index. For example, designs at (H1,V2), (H0,V5) and (H1,V0)
            // would be requested in the order (H0,V5), (H1,V0), (H1,V2), and the exported design
            // list keeps whatever order the lookup returns.
            var _SortHolder = new SortList()
                    {
                        new Sort(Ellano.Platform.Themes.Infos.StructureDesign.Property.StructureHIndex.ToString(), Ellano.Data.Enums.SortOrder.Ascending),
                        new Sort(Ellano.Platform.Themes.Infos.StructureDesign.Property.StructureVIndex.ToString(), Ellano.Data.Enums.SortOrder.Ascending)
                    };
            var sortBy = _SortHolder;
            request.SortBy(sortBy);
            var structureDesigns = await _structureManager.GetStructureDesignsByPortletIdAsync(request, portlet.PortletId);
            var structureDesignList = new List<StructureDesign>();            
            // With at least one design, widgets are collected per design by its StructureDesignId;
            // with none, the else branch collects the widgets attached directly to the portlet.
            if (structureDesigns.Result.Count > 0)
            {
                foreach (var structureDesign in structureDesigns.Result)
                {
                    // Resetting the list for each design means a design with no widgets exports an
                    // empty list instead of inheriting the previous design's widgets.
                    PortletWidgetsList = new List<PortletWidget>();
                    var portletWidgets = await ExportPortletWidgetsAsync(request, structureDesign.StructureDesignId, true, isDashBoard);
                    if (portletWidgets.Status == ResponseStatus.Failure)
                    {
                        return SelectResponse<Portlet>.CreateErrorResponse("417", portletWidgets.Message);
                    }
                    if (portletWidgets.Result != null && portletWidgets.Result.Count > 0)
                    {
                        PortletWidgetsList = portletWidgets.Result;
                    }
                    // Only layout and display fields are copied. StructureDesignId and ParentId
                    // are not carried into the export, so the parent link has to be rebuilt below
                    // in a form that does not depend on database ids.
                    StructureDesign structureobject = new StructureDesign()
                    {
                        StrctWidgetIndex = structureDesign.StrctWidgetIndex,
                        StructureHIndex = structureDesign.StructureHIndex,
                        StructureVIndex = structureDesign.StructureVIndex,
                        StructureName = structureDesign.StructureName,
                        StructureWidth = structureDesign.StructureWidth,
                        DropOrderIndex = structureDesign.DropOrderIndex,
                        StructureMobileWidth = structureDesign.StructureMobileWidth,
                        StructureTabWidth = structureDesign.StructureTabWidth,
                        PortletWidgets = PortletWidgetsList,
                        StructureDesignName = structureDesign.StructureDesignName,
                        StructureCss = structureDesign.StructureCss,
                        IsCarouselEnabled = structureDesign.IsCarouselEnabled
                    };
                    // A nested design refers to its parent through the parent's DropOrderIndex
                    // written as a string. For example, a parent with DropOrderIndex 3 gives
                    // parentuniqueid "3". The parent must be among the designs returned for this
                    // same portlet, or the whole export stops with "417". Top-level designs, with
                    // ParentId 0, skip this block.
                    if (structureDesign.ParentId != 0)
                    {
                        structureobject.parentuniqueid = null;
                        if (structureDesigns.Result.Exists(e => e.StructureDesignId == structureDesign.ParentId))
                        {
                            structureobject.parentuniqueid = structureDesigns.Result.Where(w => w.StructureDesignId == structureDesign.ParentId).First().DropOrderIndex.ToString();
                        }
                        else
                        {
                            return SelectResponse<Portlet>.CreateErrorResponse("417", "Parent structure info doesn't exists");
                        }
                    }
                    PortletWidgetsList = new List<PortletWidget>();
                    structureDesignList.Add(structureobject);
                }
            }
            else
            {
                // Here the portlet's own id is passed and IsStructure is false, so the widgets are
                // looked up by portlet instead of by structure design.
                var portletWidgets = await ExportPortletWidgetsAsync(request, portlet.PortletId, false, isDashBoard);
                if (portletWidgets.Status == ResponseStatus.Failure)
                {
                    return SelectResponse<Portlet>.CreateErrorResponse("417", portletWidgets.Message);
                }
                if (portletWidgets.Result != null && portletWidgets.Result.Count > 0)
                {
                    PortletWidgetsList = portletWidgets.Result;
                }
            }
            List<PortletRole> portletRoles = new List<PortletRole>();
            // Role results are only checked for null or empty, not for a failure status. The
            // internal role id becomes the InternalRole member name, and Enum.GetName gives null
            // for an id with no matching member. VersionGuid is exported as RemoteId.
            var portletroleinfos = await GetPortletRolesAsync(request, portlet.PortletId);            
            if (portletroleinfos.Result != null && portletroleinfos.Result.Count > 0)
                portletRoles = portletroleinfos.Result.Select(s => new PortletRole()
                {
                    PortletName = s.PortletName,
                    RoleName = s.RoleName,
                    IsExclude = s.IsExclude,
                    InternalRoleName = Enum.GetName(typeof(InternalRole), s.InternalRoleId),
                    RemoteId = s.VersionGuid
                }).ToList();
            
            List<PortletStage> portletStages = new List<PortletStage>();
            // Stages are exported only for app portlets. A dashboard portlet keeps an empty stage
            // list, not null.
            if (!isDashBoard)
            {
                var portletStageInfos = await GetPortletStagesAsync(request, portlet.PortletId);
                if (portletStageInfos.Result != null && portletStageInfos.Result.Count > 0)
                    portletStages = portletStageInfos.Result.Select(s => new PortletStage()
                    {
                        PortletName = s.PortletName,
                        StageName = s.StageName,
                        RemoteId = s.VersionGuid
                    }).ToList();
            }
           
            // Layout widgets and common filters are fetched after roles and stages. A failure from
            // either one aborts the export, while an empty filter result leaves commonFilters as
            // an empty list.
            var widgetdata = await _layoutManager.ExportWidgetsAsync(request, portlet.PortletId);
            if (widgetdata.Status == ResponseStatus.Failure)
                return SelectResponse<Portlet>.CreateErrorResponse("417", widgetdata.Message);
            var cmnFilters = await _reportManager.ExportCommonFiltersAsync(request, portlet.PortletId);
            if (cmnFilters.Status == ResponseStatus.Failure)
            {
                return SelectResponse<Portlet>.CreateErrorResponse("417", cmnFilters.Message);
            }
            if (cmnFilters.Result != null && cmnFilters.Result.Count > 0)
            {
                commonFilters = cmnFilters.Result;
            }
            
            // The top-level PortletWidgets list is filled only when there are no structure
            // designs. When designs exist, widgets travel inside each design and this list is
            // empty, so each widget is exported in exactly one place.
            var Portlet_req = new Portlet
            {
                PortletName = portlet.PortletName,
                PortletGroupName = portlet.PortletGroupName,
                PortetIndex = portlet.PortletIndex,
                RemoteId = portlet.RemoteId,
                IsMandatory = portlet.IsMandatory,
                IsTrackable = portlet.IsTrackable,
                ViewAllStages = portlet.ViewAllStages,
                AppUniqueKey = portletAppInfo == null ? new UniqueKey(string.Empty) : new UniqueKey(portletAppInfo.UniqueId),
                AppUniqueId = portletAppInfo == null ? string.Empty : portletAppInfo.UniqueId,
                Widgets = widgetdata.Result,
                PortletRoles = portletRoles,
                PortletStages = portletStages,
                StructureDesigns = structureDesignList,
                PortletWidgets = structureDesignList.Count == 0 ? PortletWidgetsList : new List<PortletWidget>(),
                CommonFilters = commonFilters,
                PinCommonFilters = portlet.PinCommonFilters,
                IsStructureEnabled = portlet.IsStructureEnabled
            };
            Portlets.Add(Portlet_req);
            return SelectResponse<Portlet>.CreateSuccessResponse("Sucess", Portlet_req, 1);
        }

        /// <summary>
        /// Id is a structure design id when IsStructure is true and a portlet id otherwise.
        /// IsDashBoard only controls whether widget stages are fetched. The method builds only
        /// success responses: a null or empty widget lookup gives an empty list with count 0, so
        /// the Failure checks in ExportPortletAsync let it through, and errors surface only as
        /// exceptions from the awaited lookups.
        /// </summary>
        protected internal async Task<SelectResponse<List<PortletWidget>>> ExportPortletWidgetsAsync(SelectRequest request, long Id,bool IsStructure,bool IsDashBoard)
        {
            List<PortletWidget> PortletWidgets = new List<PortletWidget>();
            var _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            var portletwidgetinfo = new SelectResponse<List<Ellano.Platform.Themes.Infos.PortletWidget>>();
            if (IsStructure)
            {
                portletwidgetinfo = await _layoutManager.GetPortletWidgetsByStructureDesignidAsync(request, Id);
            }
            else
            {

                 portletwidgetinfo = await _layoutManager.GetPortletWidgetsAsync(request, Id);
            }
            // Each widget gets its own role lookup and, outside dashboards, its own stage lookup
            // by PortletWidgetId. A design with n widgets therefore makes up to 2n further calls,
            // one after another.
            if (portletwidgetinfo.Result != null && portletwidgetinfo.Result.Count > 0)
            {
                foreach (var portletwidget in portletwidgetinfo.Result)
                {
                    List<WidgetRole> widgetroles = new List<WidgetRole>();
                    List<WidgetStage> widgetstages = new List<WidgetStage>();
                    // RowIndex is exported as Index, and the widget is identified by a UniqueKey
                    // built from its UniqueId instead of its database id, so it can be matched
                    // again on import.
                    var PortletWidgetReq = new PortletWidget
                    {
                        Index = portletwidget.RowIndex,
                        WidgetUniqueKey = new UniqueKey(portletwidget.UniqueId),
                        WidgetName = portletwidget.WidgetName,
                        ViewAll = portletwidget.ViewAll,
                        StrctWidgetIndex = portletwidget.StrctWidgetIndex,
                        PortletWidgetHeight = portletwidget.PortletWidgetHeight,
                        IsCollapse = portletwidget.IsCollapse,
                        PortletWidgetCss = portletwidget.PortletWidgetCss

                    };
                    var widgetroleinfo = await _layoutManager.GetWidgetRolesAsync(request, portletwidget.PortletWidgetId);
                    // Role lookup results are checked only for null or empty. Each internal role
                    // id becomes its InternalRole member name, and an unknown id gives null.
                    if (widgetroleinfo.Result != null && widgetroleinfo.Result.Count > 0)
                    {
                        foreach (var widgetrole in widgetroleinfo.Result)
                        {
                            var WidgetRoleReq = new WidgetRole
                            {
                                RoleName = widgetrole.RoleName,
                                IsExclude = widgetrole.IsExclude,
                                PortletName = widgetrole.PortletName,
                                WidgetName = widgetrole.WidgetName,
                                ViewAll = widgetrole.ViewAll,
                                UniqueId = widgetrole.UniqueId,
                                InternalRoleName = Enum.GetName(typeof(InternalRole), widgetrole.InternalRoleId)
                            };
                            widgetroles.Add(WidgetRoleReq);
                        }    
                    }
                    PortletWidgetReq.WidgetRoles = widgetroles;
                    // Dashboard widgets skip the stage lookup and still receive an empty stage
                    // list, so consumers of the export always find a list here.
                    if (!IsDashBoard)
                    {
                        var widgetstageinfo = await _layoutManager.GetWidgetStagesAsync(request, portletwidget.PortletWidgetId);
                        if (widgetstageinfo.Result != null && widgetstageinfo.Result.Count > 0)
                        {
                            foreach (var stage in widgetstageinfo.Result)
                            {
                                var WidgetStageReq = new WidgetStage
                                {
                                    WidgetName = stage.WidgetName,
                                    StageName = stage.StageName
                                };
                                widgetstages.Add(WidgetStageReq);
                            }
                        }
                    }
                    PortletWidgetReq.WidgetStages = widgetstages;
                    PortletWidgets.Add(PortletWidgetReq);
                }
            }
            return SelectResponse<List<PortletWidget>>.CreateSuccessResponse("Sucess", PortletWidgets, PortletWidgets.Count);
        }

        /// <summary>
        /// Maps the portlet's roles like the inline mapping in ExportPortletAsync, but without a
        /// RemoteId. It always returns success with the list and its count, and a null or empty
        /// lookup gives an empty list with count 0.
        /// </summary>
        protected internal async Task<SelectResponse<List<PortletRole>>> ExportPortletRolesAsync(SelectRequest request, long portletId)
        {
            var portletroles = new List<PortletRole>();
            var portletroleinfo = await GetPortletRolesAsync(request, portletId);
            if (portletroleinfo.Result != null && portletroleinfo.Result.Count > 0)
            {
                foreach (var role in portletroleinfo.Result)
                {

                    PortletRole portletrole = new PortletRole
                    {
                        PortletName = role.PortletName,
                        RoleName = role.RoleName,
                        IsExclude = role.IsExclude,
                        InternalRoleName = Enum.GetName(typeof(InternalRole), role.InternalRoleId)
                    };
                    portletroles.Add(portletrole);
                }
            }
            return SelectResponse<List<PortletRole>>.CreateSuccessResponse("Sucess", portletroles, portletroles.Count);
        }

        /// <summary>
        /// Maps the portlet's stages to name pairs without a RemoteId and without any dashboard
        /// check. It always returns success, with an empty list and count 0 when the lookup yields
        /// nothing.
        /// </summary>
        protected internal async Task<SelectResponse<List<PortletStage>>> ExportPortletStagesAsync(SelectRequest request, long portletId)
        {
            var portletstages = new List<PortletStage>();
            var portletstageinfo = await GetPortletStagesAsync(request, portletId);
            if (portletstageinfo.Result != null && portletstageinfo.Result.Count > 0)
            {
                foreach (var stage in portletstageinfo.Result)
                {
                    PortletStage PortletStageReq = new PortletStage
                    {
                        PortletName = stage.PortletName,
                        StageName = stage.StageName
                    };
                    portletstages.Add(PortletStageReq);
                }
            }
            return SelectResponse<List<PortletStage>>.CreateSuccessResponse("Sucess", portletstages, portletstages.Count);
        }
        /// <summary>
        /// The attribute registers this method as the "importportlet" action of the "portlets"
        /// module. The method only awaits ImportPortletAsync with the given request and file and
        /// returns its response unchanged.
        /// </summary>
        [ActionMethod(UniqueName = "ellano_navigation_portlet_importportlet", ApiName = "Import Portlet", MethodName = "importportlet", ModuleName = "portlets", PackageName = "ellano", AppName = "platform", Description = "To Import Portlet")]
        public async Task<ActionResponse<List<string>>> ImportPortletApiAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            return await ImportPortletAsync(request, FilePath);
        }

    }
}
