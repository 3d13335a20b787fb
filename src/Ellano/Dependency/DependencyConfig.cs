using Ellano.Core.Helpers;

namespace Ellano.Dependency
{
    public static class DependencyConfig
    {
        private static readonly EllanoContainer _container = new EllanoContainer();

        /// <summary>
        /// Registers the reflection helper, then lets every IDependencyProvider of the loaded
        /// assemblies, public or internal, register its types.
        /// </summary>
        public static void Register()
        {
            _container.RegisterType<IReflectionHelper, ReflectionHelper>();
            foreach (Type type in new ReflectionHelper().FindClassesOfType<IDependencyProvider>())
            {
                ((IDependencyProvider)Activator.CreateInstance(type, true)).BuildContainer(_container);
            }
        }

        public static IEllanoContainer GetContainer() => _container;

        public static T Resolve<T>() => _container.Resolve<T>();

        public static T Resolve<T>(string name) => _container.Resolve<T>(name);
    }
}
