using Ellano.Data.Sql;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager: BaseManager_Ext, IAppManager
    {
    }
}
