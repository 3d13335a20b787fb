/*
 * Synchronises stored widget layout records with the provider types that the reflection helper
 * finds, then refreshes widget designs and structures, all under one request transaction. Each
 * provider is instantiated, its record is looked up by unique name, and a new entity is built or
 * the stored one loaded by id. Provider values are then copied onto it and it is saved. A failed
 * save or refresh rolls back and returns error code "417".
 */
#nullable enable
#pragma warning disable


using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Providers;
using Ellano.Security.Principal;

using System;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Runtime;
using System.Threading.Tasks;
using System.Data.Common;



namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        public async Task<ActionResponse> RefreshLayoutsAsync(ActionRequest request)
        {
            var structureManager = Dependency.DependencyConfig.Resolve<IStructureManager>();

            var typeHelper = this._reflectionHelper;

            // Commit and rollback happen only when StartedLocal shows this call opened the
            // transaction; otherwise an enclosing caller owns it and decides its outcome.
            using (var dbTransaction = await request.BeginTransactionAsync())
            {
            var providerTypes = typeHelper.FindClassesOfType<IWidgetLayoutProvider>(assignableTypeOnly: true);

            var selRequest = SelectRequest.FromRequest(request);
            foreach(var type in providerTypes)
            {
                // Passing true lets non-public parameterless constructors be used; a provider type
                // without one makes this call throw.
                var provider = (IWidgetLayoutProvider)Activator.CreateInstance(type, true);

                // The lookup by UniqueName decides the branch below: a null Result means no record
                // exists yet for this provider.
                var widgetLayout = await this.GetWidgetLayoutAsync(selRequest, provider.UniqueName);

                WidgetLayoutEntity widgetLayoutEntity = null;
                if (widgetLayout.Result == null)
                {
                    var appIdentity = request.Identity;
                    widgetLayoutEntity = new WidgetLayoutEntity()
                    {
                        UniqueName = provider.UniqueName,
                        createdby = appIdentity.UserId,
                        createddate = DateTime.UtcNow,
                        statusid = 1,
                    };

                    // The flag is set only on this branch, marking the entity as one not loaded
                    // from the repository.
                    widgetLayoutEntity.__IsNewEntity = true;
                }
                else
                {
                    // The looked-up record supplies only its id; the full entity is fetched so the
                    // save works on the stored row.
                    widgetLayoutEntity = await _repository.GetAsync<WidgetLayoutEntity>(selRequest, widgetLayout.Result.WidgetLayoutId);
                }

                // These provider values overwrite stored ones on every refresh, while creator,
                // date and status are set only for new records.
                widgetLayoutEntity.WidgetLayoutName = provider.WidgetLayoutName;
                widgetLayoutEntity.WidgetLayoutTypeId = (int)(provider.WidgetLayoutTypeId);
                widgetLayoutEntity.UniqueName = provider.UniqueName;
                widgetLayoutEntity.ConfigPageUrl = provider.ConfigPageUrl;
                widgetLayoutEntity.ImageUrl = provider.ImageUrl;

                var saveEntityResponse = await _repository.SaveAsync<WidgetLayoutEntity>(request, widgetLayoutEntity);

                // The first failed save ends the loop, and layouts saved before it are undone only
                // through the rollback.
                if(saveEntityResponse.Status == ResponseStatus.Error)
                {
                    if (dbTransaction.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return (ActionResponse.CreateErrorResponse("417", $"WidgetLayouts and WidgetDesigns Refresh failed"));
                }
            }

            // A failure in either refresh rolls back the whole transaction and returns an error.
            var response = await this.RefreshDesignsAsync(request);
            // Both refreshes run even when the design refresh fails, since their results are
            // checked together.
            var refreshResponse = await structureManager.RefreshStructuresAsync(request);

            if (response.Status == ResponseStatus.Error || refreshResponse.Status == ResponseStatus.Error)
            {
                if (dbTransaction.StartedLocal)
                    await request.RollbackTransactionAsync();

                return (ActionResponse.CreateErrorResponse("417", $"WidgetLayouts and WidgetDesigns Refresh failed"));
            }

            
            if (dbTransaction.StartedLocal)
                await request.CommitTransactionAsync();
            }
            // Reached only after the transaction block has been disposed.
            return ActionResponse.CreateSuccessResponse($"WidgetLayouts and WidgetDesigns Refreshed successfully", null);
        }
	}
}
