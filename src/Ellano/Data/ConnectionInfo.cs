namespace Ellano.Data
{
    /// <summary>
    /// Which registered database a command runs on, and the transaction it joins.
    /// </summary>
    public class ConnectionInfo
    {
        public string DatabaseId { get; set; }

        public IDbTransaction Transaction { get; set; }

        public bool IsSecDataEnabled { get; set; }

        public int CommandTimeOut { get; set; }

        public Guid TransactionId { get; set; }
    }
}
