/*
 * Supplies the four values that every template resource key starts with; it is internal, so only
 * this assembly can read them.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    internal static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Application;
        public static string Module = "Communications";
        public static string App = "Template";
    }
}
