using Ellano.Platform.Managers;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
    }
}
