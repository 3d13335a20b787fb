/*
 * Registers DevOrgManager as the type the container supplies wherever IDevOrgManager is requested.
 */
using Ellano.Platform.DevOrgs.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.DevOrgs {
    internal class DevOrgDependencyProvider : IDependencyProvider {
        public void BuildContainer(IEllanoContainer container) {
            container.RegisterType<IDevOrgManager, DevOrgManager>();
        }
    }
}
