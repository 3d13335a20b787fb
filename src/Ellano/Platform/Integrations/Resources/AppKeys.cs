/*
 * Publishes static UniqueKey values of type Classes, each built from the shared KeyParameters
 * parts plus its own final name.
 */
namespace Ellano.Platform.Integrations.Resources
{
    using Ellano.Platform.Keys;

    public class AppKeys
    {
        public AppKeys()
        {
        }

        /// <summary>
        /// The two keys differ only in their last part.
        /// </summary>
        public static UniqueKey Integrations = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Classes, "Integrations");
        public static UniqueKey Sources = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Classes, "Sources");
    }
}
