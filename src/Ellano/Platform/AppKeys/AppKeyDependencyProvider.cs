/*
 * Registers AppKeyManager as the implementation of IAppKeyManager in the container that
 * BuildContainer receives.
 */
using Ellano.Dependency;
using Ellano.Platform.AppKeys.Managers;

namespace Ellano.Platform.AppKeys
{
    public class AppKeyDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IAppKeyManager, AppKeyManager>();
        }
    }
}
