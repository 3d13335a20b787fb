/*
 * Declares the internal app-manager contract for bulk app import, built on the shared IManager
 * base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Ellano.Data.Entity;
using Ellano.Data.Sql;
using Ellano.Data.Sql.Dynamics;
using Ellano.Data.Sql.Linq;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Caching;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Structures.Infos;
using Ellano.Platform.Utilities;


using Microsoft.Extensions.Configuration;
using Ellano.Dependency;
using Ellano.Platform.Apps;
using Ellano.Data.Expressions;


namespace Ellano.Platform.Apps.Managers
{
    /// <summary>
    /// AppManager implements this contract. Import calls go through it, and IsDuplicate makes the
    /// implementation give every app new unique ids.
    /// </summary>
    internal interface IAppManager : IManager
    {
        
        /// <summary>
        /// Returns one status for the whole list, with per-app and per-portlet messages in the
        /// result.
        /// </summary>
        Task<ActionResponse<List<string>>> ImportAppAsync(ActionRequest context, bool IsDuplicate, List<App> info);
    }

}
