/*
 * Reads widget designs and layouts by layout id, design id, name or unique name, rebuilds the
 * design rows from the design provider types the reflection helper finds, and applies an edit
 * screen's batch of layout changes. Each lookup narrows a SelectRequest's filter and hands it to
 * GetListAsync or GetSingleAsync. RefreshDesignsAsync uses two of these lookups to find the layout
 * and any existing design before each save. Both writers open a transaction on the request and
 * commit or roll back only when StartedLocal is set. A call made while the request already has a
 * transaction therefore leaves finishing it to the code that holds it.
 */
using System;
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
using Ellano.Platform.Themes.Providers;
using WidgetDesign = Ellano.Platform.Themes.Infos.WidgetDesign;
using WidgetLayout = Ellano.Platform.Themes.Infos.WidgetLayout;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Widget designs (the looks a widget layout can take, one per IWidgetDesignProvider), the
    /// edit-screen save of a page's layout and list widget data.
    /// </summary>
    public partial class LayoutManager
    {
        [SelectMethod(UniqueName = "ellano_navigation_apps_widgetdesigns_get", AppName = "platform", ApiName = "Get Widget Designs", Description = "Get Widget Designs by LayoutId", MethodName = "getwidgetdesigns", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "WidgetLayoutId")]
        public async Task<SelectResponse<List<WidgetDesign>>> GetWidgetDesignsAsync(SelectRequest request, long WidgetLayoutId)
        {
            // The layout id is ANDed onto any filter the caller already set, so the caller's
            // filter narrows the result further. For example, a filter StatusId = 1 becomes
            // StatusId = 1 AND WidgetLayoutId = 5.
            Exp filter = Exp.Eq(WidgetDesign.Property.WidgetLayoutId.ToString(), WidgetLayoutId);
            request.Filter(request.Filter() != null ? request.Filter() & filter : filter);
            return await GetListAsync<WidgetDesign>(request);
        }

        /// <summary>
        /// Adds no filter of its own and passes the request to GetListAsync unchanged.
        /// </summary>
        public async Task<SelectResponse<List<WidgetDesign>>> GetWidgetDesignsAsync(SelectRequest request)
        {
            return await GetListAsync<WidgetDesign>(request);
        }

        public async Task<SelectResponse<WidgetDesign>> GetWidgetDesignAsync(SelectRequest request, long DesignId)
        {
            // Unlike the layout-id overload, this sets the id filter without reading the request's
            // current filter, so it is not combined with one the caller set. The name and
            // unique-name lookups below work the same way.
            request.Filter(Exp.Eq(WidgetDesign.Property.WidgetDesignId.ToString(), DesignId));
            return await GetSingleAsync<WidgetDesign>(request);
        }

        public async Task<SelectResponse<WidgetDesign>> GetWidgetDesignAsync(SelectRequest request, string DesignName)
        {
            request.Filter(Exp.Eq(WidgetDesign.Property.WidgetDesignName.ToString(), DesignName));
            return await GetSingleAsync<WidgetDesign>(request);
        }

        public async Task<SelectResponse<WidgetDesign>> GetWidgetDesignByUniqueIdAsync(SelectRequest request, string UniqueName)
        {
            request.Filter(Exp.Eq(WidgetDesign.Property.UniqueName.ToString(), UniqueName));
            return await GetSingleAsync<WidgetDesign>(request);
        }

        /// <summary>
        /// RefreshDesignsAsync uses this to turn a provider's WidgetLayoutUniqueName into a layout
        /// id.
        /// </summary>
        public async Task<SelectResponse<WidgetLayout>> GetWidgetLayoutAsync(SelectRequest request, string UniqueName)
        {
            request.Filter(Exp.Eq(WidgetLayout.Property.UniqueName.ToString(), UniqueName));
            return await GetSingleAsync<WidgetLayout>(request);
        }

        /// <summary>
        /// Inserts or updates one design per design provider, matched by UniqueName, inside one
        /// transaction.
        /// </summary>
        public async Task<ActionResponse> RefreshDesignsAsync(ActionRequest request)
        {
            using (var reqTxn = await request.BeginTransactionAsync())
            {
                // Each type returned is instantiated with Activator.CreateInstance(type, true),
                // which also accepts a non-public parameterless constructor.
                var providers = _reflectionHelper.FindClassesOfType<IWidgetDesignProvider>(false);
                foreach (var provider in providers)
                {
                    var designProvider = (IWidgetDesignProvider)Activator.CreateInstance(provider, true);
                    // Each lookup gets a fresh SelectRequest, because the lookup methods set the
                    // filter of the request they are given.
                    var widgetLayout = await GetWidgetLayoutAsync(SelectRequest.FromRequest(request), designProvider.WidgetLayoutUniqueName);
                    var existing = await GetWidgetDesignByUniqueIdAsync(SelectRequest.FromRequest(request), designProvider.UniqueName);
                    WidgetDesignEntity entity;
                    // With no design under the provider's UniqueName yet, a new row is stamped
                    // with the acting user, the UTC time and status 1. Otherwise the stored row is
                    // loaded, so columns not copied below keep their values.
                    if (existing.Result == null)
                        entity = new WidgetDesignEntity
                        {
                            __IsNewEntity = true,
                            createdby = request.Identity.UserId,
                            createddate = DateTime.UtcNow,
                            statusid = 1
                        };
                    else
                        entity = await _repository.GetAsync<WidgetDesignEntity>(SelectRequest.FromRequest(request), existing.Result.WidgetDesignId);
                    entity.WidgetDesignName = designProvider.WidgetDesignName;
                    // A provider whose layout unique name matches no layout is still saved, with
                    // WidgetLayoutId 0.
                    entity.WidgetLayoutId = widgetLayout.Result == null ? 0 : widgetLayout.Result.WidgetLayoutId;
                    entity.UniqueName = designProvider.UniqueName;
                    entity.HtmlUrl = designProvider.HtmlUrl;
                    entity.JsPath = designProvider.JsFilePath;
                    entity.Js = designProvider.Js;
                    entity.ImageUrl = designProvider.ImageUrl;
                    entity.DefaultSettings = designProvider.DefaultSettings;
                    var saved = await _repository.SaveAsync(request, entity);
                    // The first save with Error status stops the loop. The whole refresh rolls
                    // back when this call started the transaction, and code 417 returns with the
                    // repository's message. Designs whose provider no longer exists are left as
                    // they are, since the loop only inserts or updates.
                    if (saved.Status == ResponseStatus.Error)
                    {
                        if (reqTxn.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "WidgetDesigns Refresh failed: " + saved.Message);
                    }
                }
                if (reqTxn.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse.CreateSuccessResponse("WidgetDesigns Refreshed successfully", null);
        }

        /// <summary>
        /// Applies the edit screen's changes in a fixed order: reorder widgets, add widgets,
        /// delete widgets, reorder portlets, then save and delete structure designs.
        /// </summary>
        [ActionMethod(UniqueName = "ellano_navigation_widgets_savelayout", AppName = "platform", ApiName = "SaveLayout", Description = "Save Editscreen Changes", MethodName = "savelayout", ModuleName = "widgets", PackageName = "ellano")]
        public async Task<ActionResponse> SaveLayoutAsync(ActionRequest request, Requests.Layout reqObj)
        {
            using (var reqTxn = await request.BeginTransactionAsync())
            {
                // Failure responses from the called managers are not inspected. Only a thrown
                // exception rolls back and becomes a 417 carrying the exception's message.
                try
                {
                    // Every part of the request is optional, and a null list is treated as empty,
                    // so a request may carry any subset of the changes.
                    if (reqObj.PortletWidgetIndex != null)
                        await ReorderPortletWidgetsAsync(request, reqObj.PortletWidgetIndex);
                    foreach (var widget in reqObj.AddWidgetsToPortlet ?? new List<Requests.PortletWidget>())
                        await AddWidgetAsync(request, widget);
                    foreach (var widget in reqObj.DeletePortletWidgets ?? new List<Requests.PortletWidget>())
                        await DeletePortletWidgetAsync(request, widget.PortletWidgetId);
                    // Portlet order and structure designs are handled by other managers. They are
                    // resolved from DependencyConfig on each call and given the same request.
                    if (reqObj.PortletIndex != null)
                        await DependencyConfig.Resolve<IPortletManager>().ReOrderPortletsAsync(request, reqObj.PortletIndex);
                    var structureManager = DependencyConfig.Resolve<IStructureManager>();
                    foreach (var design in reqObj.StructureDesign ?? new List<Requests.StructureDesign>())
                        await structureManager.SaveStructureDesignAsync(request, design);
                    foreach (var design in reqObj.StructureDesignDelete ?? new List<Requests.StructureDesign>())
                        await structureManager.DeleteStructureDesignAsync(request, design.StructureDesignId);
                    if (reqTxn.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                catch (Exception ex)
                {
                    if (reqTxn.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", ex.Message);
                }
            }
            return ActionResponse.CreateSuccessResponse("LayoutChanged Successfully");
        }
    }
}
