/*
 * Supplies the company, module type, module and app values that the Calls keys in this namespace
 * are built from, as one shared set of parts.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Calls
{
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.App;
        public static string Module = "Communications";
        public static string App = "Calls";
    }
}
