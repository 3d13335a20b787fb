/*
 * Registers TenancyManager against ITenancyManager in the container that BuildContainer is given,
 * through the IDependencyProvider interface.
 */
using Ellano.Dependency;
using Ellano.Platform.Tenants.Managers;

namespace Ellano.Platform.Tenants
{
    public class TenantDependencyProvider : IDependencyProvider
    {

        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<ITenancyManager, TenancyManager>();
        }
    }
}
