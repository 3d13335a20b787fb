using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Data
{
    /// <summary>
    /// A provider transaction with its connection, a settings bag and commit/rollback callbacks.
    /// </summary>
    public interface IDbTransaction : IDisposable
    {
        IDbConnection Connection { get; }
        bool IsCommon { get; }

        void Commit();
        Task CommitAsync();
        void Rollback();
        Task RollbackAsync();

        System.Data.IDbTransaction dbTransaction();
        void SetCommon(bool iscommon);

        void AddSettings(IDictionary<string, object> settings);

        List<Action> GetCommitDelegates();
        List<Action> GetRollBackDelegates();
    }
}
