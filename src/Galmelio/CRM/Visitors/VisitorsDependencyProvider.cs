/*
 * Maps IVisitorManager to VisitorManager so code resolving the interface from the container
 * receives this manager.
 */
using Galmelio.CRM.Visitors.Managers;
using Ellano.Dependency;

namespace Galmelio.CRM.Visitors
{
    internal class VisitorsDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IVisitorManager, VisitorManager>();
        }
    }
}
