/*
 * Contract for the conflict manager, with every method asynchronous. The read methods return
 * SelectResponse wrappers of Conflict or ConflictLog. The refresh, update, save and delete methods
 * take an ActionRequest and return an ActionResponse. That response is typed to Conflict except
 * for the save methods, which return a plain ActionResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Utilities.Conflicts.Infos;

namespace Ellano.Utilities.Conflicts.Managers
{
    public interface IConflictManager : IManager
    {
        Task<SelectResponse<Conflict>> GetConflictAsync(SelectRequest request, long ConflictId);
        Task<SelectResponse<ConflictLog>> GetConflictLogAsync(SelectRequest request, long ConflictLogId);
        Task<SelectResponse<List<Conflict>>> GetAllConflictsAsync(SelectRequest request);
        /// <summary>
        /// The refresh methods take Requests.Conflict, written out in full because the imported
        /// Infos namespace also has a type named Conflict.
        /// </summary>
        Task<ActionResponse<Conflict>> RefreshAllConflictsAsync(ActionRequest arequest, Ellano.Utilities.Conflicts.Requests.Conflict obj);
        Task<ActionResponse<Conflict>> RefreshConflictsAsync(ActionRequest arequest, Ellano.Utilities.Conflicts.Requests.Conflict obj);
        Task<ActionResponse<Conflict>> RefreshConflictAsync(ActionRequest arequest, Ellano.Utilities.Conflicts.Requests.Conflict obj);
        Task<ActionResponse<Conflict>> UpdateConflictsDataAsync(ActionRequest arequest, long ConflictId, int Count);
        Task<ActionResponse<Conflict>> RefreshConflictInAllDistributorsAsync(ActionRequest arequest, Ellano.Utilities.Conflicts.Requests.Conflict obj);
        Task<ActionResponse> SaveConflictDataListsAsync(ActionRequest arequest, long ConflictId, bool IsSingleDistributor);
        /// <summary>
        /// Each singular save method differs from its plural partner by an extra IsCount flag.
        /// </summary>
        Task<ActionResponse> SaveConflictDataListAsync(ActionRequest arequest, long ConflictId, bool IsCount, bool IsSingleDistributor);
        Task<ActionResponse> SaveConflictReportsAsync(ActionRequest arequest, long ConflictId);
        Task<ActionResponse> SaveConflictReportAsync(ActionRequest arequest, long ConflictId, bool IsCount);
        Task<ActionResponse<Conflict>> DeleteConflictAsync(ActionRequest arequest, long ConflictId);
    }
}
