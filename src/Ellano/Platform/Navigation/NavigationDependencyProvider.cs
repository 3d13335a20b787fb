/*
 * Maps the portlet and layout manager interfaces to their concrete classes in the shared container
 * each time it is built.
 */
using Ellano.Dependency;
using Ellano.Platform.Navigation.Managers;

namespace Ellano.Platform.Navigation
{
    public class NavigationDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IPortletManager, PortletManager>();
            container.RegisterType<ILayoutManager, LayoutManager>();
        }
    }
}
