/*
 * Registers the eight theme manager interfaces with their implementations in the container, so
 * code that asks for an interface such as IFavoriteManager gets the matching class.
 */
using Ellano.Dependency;
using Ellano.Platform.Themes.Managers;

namespace Ellano.Platform.Themes
{
    internal class ThemeDependecyProvider : IDependencyProvider
    {
        /// <summary>
        /// Each RegisterType call maps one interface to one concrete type in Managers. A manager
        /// that is not listed here cannot be resolved through its interface.
        /// </summary>
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IColorManager, Managers.ColorManager>();
            container.RegisterType<IDashboardManager, Managers.DashboardManager>();
            container.RegisterType<ILayoutManager, Managers.LayoutManager>();
            container.RegisterType<IPortletManager, Managers.PortletManager>();
            container.RegisterType<IThemeManager, Managers.ThemeManager>();
            container.RegisterType<IStructureManager, Managers.StructureManager>();
            container.RegisterType<IFavoriteManager, Managers.FavoriteManager>();
            container.RegisterType<IWalkThroughManager, Managers.WalkThroughManager>();
        }
    }
}
