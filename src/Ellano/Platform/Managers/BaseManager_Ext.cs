/*
 * Empty abstract extension point of BaseManager with only a parameterless constructor.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Entities;

namespace Ellano.Platform.Managers
{
    public abstract class BaseManager_Ext : BaseManager
    {
        public BaseManager_Ext() { }
    }
}
