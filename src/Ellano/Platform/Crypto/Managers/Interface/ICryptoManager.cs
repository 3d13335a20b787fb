/*
 * Declares a manager contract whose single operation refreshes crypto providers for a request.
 */
using Ellano.Platform.Data;
using Ellano.Core;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Crypto.Managers.Interface
{
    public interface ICryptoManager : IManager
    {
        ActionResponse RefreshCryptoProviders(ActionRequest request);
    }
}
