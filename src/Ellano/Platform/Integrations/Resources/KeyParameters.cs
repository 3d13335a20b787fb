/*
 * Holds the four leading parts, company, module type, module and app, that every key in the three
 * key classes above starts with.
 */
namespace Ellano.Platform.Integrations.Resources
{
    using Ellano.Platform.Keys;

    internal static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Apps;
        public static string Module = "Integrations";
        public static string App = "Integrator";
    }
}
