using Ellano.Core.Helpers;

namespace Ellano.Dependency
{
    public static class StartupConfig
    {
        /// <summary>
        /// Runs Initialize and then InitializeAsync of every IStartupProvider of the loaded
        /// assemblies.
        /// </summary>
        public static void Register()
        {
            foreach (Type type in new ReflectionHelper().FindClassesOfType<IStartupProvider>())
            {
                var provider = (IStartupProvider)Activator.CreateInstance(type, true);
                provider.Initialize();
                provider.InitializeAsync().GetAwaiter().GetResult();
            }
        }
    }
}
