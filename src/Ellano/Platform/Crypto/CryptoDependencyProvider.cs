/*
 * Registers CryptoManager as the ICryptoManager implementation when the Ellano container is built,
 * so callers resolve the manager through its interface.
 */
using Microsoft.Extensions.DependencyInjection;

using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Crypto.Managers;

namespace Ellano.Platform.Crypto
{
    public class CryptoDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<ICryptoManager, CryptoManager>();
        }
    }
}
