using System.Threading.Tasks;

namespace Ellano.Data
{
    /// <summary>
    /// A provider connection that opens transactions and creates commands.
    /// </summary>
    public interface IDbConnection : IDisposable
    {
        string ConnectionString { get; set; }
        int ConnectionTimeout { get; }
        string Database { get; }
        System.Data.ConnectionState State { get; }

        IDbTransaction BeginTransaction();
        Task<IDbTransaction> BeginTransactionAsync();
        IDbTransaction BeginTransaction(Ellano.Data.Enums.IsolationLevel il);
        Task<IDbTransaction> BeginTransactionAsync(Ellano.Data.Enums.IsolationLevel il);

        void ChangeDatabase(string databaseName);
        void Close();
        Task CloseAsync();
        IDbCommand CreateCommand();
        void Open();
        Task OpenAsync();
    }
}
