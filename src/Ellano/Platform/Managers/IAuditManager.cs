/*
 * Audit manager contract resolved from the dependency container. Every operation takes an
 * ActionRequest, and all but GetAuditCountByRefGuidAsync come in both a synchronous form and a
 * Task-returning form. GetAuditCountByRefGuidAsync also takes a version guid string and exists
 * only as an async method returning an int.
 */
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using System.Threading.Tasks;

namespace Ellano.Platform.Managers
{
    public interface IAuditManager : IManager, IResolvable
    {        
        Task SaveAuditObjectAsync(ActionRequest request, AuditProcess obj);

        Task UpdateTransactionAuditsAsync(ActionRequest request);

        Task<int> GetAuditCountByRefGuidAsync(ActionRequest request, string VersionGuid);

        Task ProcessAuditObjectsAsync(ActionRequest request);

        Task SaveAuditsAsync(ActionRequest request);

        Task SyncSecondaryDataAsync(ActionRequest aRequest);

        void SaveAuditObject(ActionRequest request, AuditProcess obj);

        void ProcessAuditObjects(ActionRequest request);

        void UpdateTransactionAudits(ActionRequest request);

        void SyncSecondaryData(ActionRequest aRequest);

        void SaveAudits(ActionRequest request);

    }
}
