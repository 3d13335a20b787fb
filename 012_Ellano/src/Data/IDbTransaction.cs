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
        System.Data.IsolationLevel IsolationLevel { get; }
        bool IsCommon { get; }

        void Commit();
        Task CommitAsync();
        void Rollback();
        Task RollbackAsync();

        IDbTransaction SetDbTransaction(System.Data.IDbTransaction transaction);
        System.Data.IDbTransaction dbTransaction();
        void SetCommon(bool iscommon);

        IDictionary<string, object> GetSettings();
        T GetSetting<T>(string settingName);
        void AddSetting(string settingName, object settingValue);
        void AddSettings(IDictionary<string, object> settings);

        void OnCommit(Action function);
        void OnRollback(Action function);
        List<Action> GetCommitDelegates();
        List<Action> GetRollBackDelegates();
    }
}
