/*
 * Maps the three integration manager interfaces to their concrete classes in the container, so
 * code that asks for an interface gets the matching manager.
 */
using Ellano.Dependency;
using Ellano.Platform.Integrations.Managers;

namespace Ellano.Platform.Integrations
{
    internal class IntegrationDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IProviderManager, ProviderManager>();
            container.RegisterType<IIntegratorManager, IntegratorManager>();
            container.RegisterType<ISourceManager, SourceManager>();
        }
    }
}
