/*
 * Supplies the company, module type, module and app parts shared by every key in the Resources
 * classes.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.DevOrgs.Resources {
	internal static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Platform;
        public static string Module = "DevOrgs";
        public static string App = "DevOrgs";
    }
}
