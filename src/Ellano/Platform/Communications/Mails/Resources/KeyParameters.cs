/*
 * Supplies the parts mail keys are built from; the module is Communication and the type
 * BusinessComponent, unlike the Calls parameters.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.BusinessComponent;
        public static string Module = "Communication";
        public static string App = "Mails";
    }
}
