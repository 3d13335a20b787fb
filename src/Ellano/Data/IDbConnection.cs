using System.Threading.Tasks;

namespace Ellano.Data
{
    /// <summary>
    /// A provider connection that opens transactions and creates commands.
    /// </summary>
    public interface IDbConnection : IDisposable
    {

        IDbTransaction BeginTransaction();
        Task<IDbTransaction> BeginTransactionAsync();
        Task<IDbTransaction> BeginTransactionAsync(Ellano.Data.Enums.IsolationLevel il);

        void Close();
        IDbCommand CreateCommand();
        void Open();
        Task OpenAsync();
    }
}
