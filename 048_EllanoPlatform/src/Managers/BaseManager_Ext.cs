using Sal.Flatbuffer;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.ErrorCodes;
using Ellano.Data.Exceptions;
using Ellano.Platform.Entities;
using Ellano.Platform.Enums.WorkFlow;

namespace Ellano.Platform.Managers
{
    /// <summary>
    /// Abstract extension point over BaseManager; adds no members of its own.
    /// </summary>
    public abstract class BaseManager_Ext : BaseManager
    {
        public BaseManager_Ext() { }
    }
}
