/*
 * Reads, saves and deletes structure design records through the base manager's query helpers and
 * the shared _repository. Each read adds an equality filter to the caller's SelectRequest and
 * hands it to GetSingleAsync or GetListAsync. A save opens a request transaction and writes the
 * entity. It commits or rolls back only when it opened the transaction itself, then reads the row
 * back so the caller gets the stored form. Failed saves and deletes return error code "417" with
 * the repository's message, and RefreshStructuresAsync does no work.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Structures (the section shapes a structured page is built of) and their placements on
    /// portlets (structure designs).
    /// </summary>
    public class StructureManager : BaseManager, IStructureManager
    {
        /// <summary>
        /// Structures are rows of ellano_structures; no provider describes them, so there is
        /// nothing to bring up to date.
        /// </summary>
        public Task<ActionResponse> RefreshStructuresAsync(ActionRequest request)
        {
            // No structure data is read or written here; the call always reports success.
            return Task.FromResult(ActionResponse.CreateSuccessResponse("Structures Refreshed successfully"));
        }

        public async Task<SelectResponse<StructureDesign>> GetStructureDesignAsync(SelectRequest srequest, long StructureDesignId)
        {
            // The filter goes onto the caller's srequest, so that request keeps it if reused; the
            // column name comes from the enum's ToString().
            srequest.Filter(Exp.Eq(StructureDesign.Property.StructureDesignId.ToString(), StructureDesignId));
            return await GetSingleAsync<StructureDesign>(srequest);
        }

        /// <summary>
        /// The portlet's structure designs, in the request's sort order.
        /// </summary>
        public async Task<SelectResponse<List<StructureDesign>>> GetStructureDesignsByPortletIdAsync(SelectRequest srequest, long PortletId)
        {
            // The same filtering as the single read, but by portlet, with every matching row
            // returned as a list.
            srequest.Filter(Exp.Eq(StructureDesign.Property.PortletId.ToString(), PortletId));
            return await GetListAsync<StructureDesign>(srequest);
        }

        public async Task<ActionResponse<StructureDesign>> SaveStructureDesignAsync(ActionRequest request, Requests.StructureDesign StructureDesign)
        {
            // StartedLocal tells whether this call opened the transaction; if the caller already
            // had one open, committing or rolling back is left to the caller.
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                // An id of 0 means a new record flagged __IsNewEntity; any other id loads the
                // stored row, which the assignments below then overwrite.
                StructureDesignEntity entity = StructureDesign.StructureDesignId == 0
                    ? new StructureDesignEntity { __IsNewEntity = true }
                    : await _repository.GetAsync<StructureDesignEntity>(SelectRequest.FromRequest(request), StructureDesign.StructureDesignId);
                // Every field is copied from the request unconditionally, so a field the caller
                // leaves at its default replaces the stored value.
                entity.StructureId = StructureDesign.StructureId;
                entity.ParentId = StructureDesign.ParentId;
                entity.PortletId = StructureDesign.PortletId;
                entity.DropOrderIndex = StructureDesign.DropOrderIndex;
                entity.StructureHIndex = StructureDesign.StructureHIndex;
                entity.StructureVIndex = StructureDesign.StructureVIndex;
                entity.StrctWidgetIndex = StructureDesign.StrctWidgetIndex;
                entity.StructureMobileWidth = StructureDesign.StructureMobileWidth;
                entity.StructureTabWidth = StructureDesign.StructureTabWidth;
                entity.InstalledAppId = StructureDesign.InstalledAppId;
                entity.StructureDesignName = StructureDesign.StructureDesignName;
                entity.StructureCss = StructureDesign.StructureCss;
                entity.IsCarouselEnabled = StructureDesign.IsCarouselEnabled;
                var saved = await _repository.SaveAsync(request, entity);
                // On a failed save the local transaction is rolled back before the 417 error
                // response is returned.
                if (saved.Status != ResponseStatus.Success)
                {
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<StructureDesign>.CreateErrorResponse("417", saved.Message);
                }
                // The commit comes before the read-back below, so a locally started save returns
                // committed data.
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();
                // Reads the design back with a fresh SelectRequest keyed by entity.__Id, and
                // returns that read's Result as the response payload.
                var info = await GetStructureDesignAsync(SelectRequest.FromRequest(request), entity.__Id);
                return ActionResponse<StructureDesign>.CreateSuccessResponse("Structure saved successfully", info.Result);
            }
        }

        public async Task<ActionResponse<StructureDesign>> DeleteStructureDesignAsync(ActionRequest request, long StructureDesignId)
        {
            // Deletes by primary key alone, with no transaction of its own and no check on child
            // designs.
            var response = await _repository.DeleteAsync<StructureDesignEntity>(request, StructureDesignId);
            if (response.Status != ResponseStatus.Success)
                return ActionResponse<StructureDesign>.CreateErrorResponse("417", response.Message);
            return ActionResponse<StructureDesign>.CreateSuccessResponse("Structure deleted successfully");
        }

        /// <summary>
        /// When structured pages are switched off, the structure designs of installed apps' pages
        /// go.
        /// </summary>
        public async Task<ActionResponse<StructureDesign>> DeleteStructureLayoutInstallAppIdAsync(ActionRequest request)
        {
            // Removes every ellano_structuredesigns row whose installedappid is not 0; for
            // example, rows with installedappid 5 go, while rows with 0 stay.
            var response = await _repository.ExecuteAsync(request, new Delete("ellano_structuredesigns").Where(!Exp.Eq("installedappid", 0)));
            if (response.Status != ResponseStatus.Success)
                return ActionResponse<StructureDesign>.CreateErrorResponse("417", response.Message);
            return ActionResponse<StructureDesign>.CreateSuccessResponse("Structures deleted successfully");
        }
    }
}
