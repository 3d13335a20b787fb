/*
 * Publishes static UniqueKey values of type Settings, built from the same KeyParameters parts as
 * AppKeys. Sources here therefore differs from AppKeys.Sources only by its UniqueType.
 */
namespace Ellano.Platform.Integrations.Resources
{
    using Ellano.Platform.Keys;

    public class Apps
    {
        public Apps()
        {
        }

        /// <summary>
        /// Instances hold no state, so the keys are read through the class itself.
        /// </summary>
        public static UniqueKey Integrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Settings, "Integrator");
        public static UniqueKey Providers = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Settings, "Providers");
        public static UniqueKey Sources = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Settings, "Sources");
    }
}
