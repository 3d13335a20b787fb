using Ellano.Platform.Managers;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : BaseManager, ICommonManager
    {
    }
}
