using Ellano.Configurations;
using Microsoft.Extensions.Configuration;

namespace Ellano.Data
{
    /// <summary>
    /// Shared state of the data contexts: the application's configuration and a hook run after a
    /// tenant database is registered.
    /// </summary>
    public abstract class BaseDbContext
    {
        public IConfiguration Configuration => ConfigurationRegistry.Configuration;

        /// <summary>
        /// Called with the tenant's admin token once its connection strings are registered.
        /// </summary>
        protected virtual void DatabaseRegistered(string adminToken)
        {
        }
    }
}
