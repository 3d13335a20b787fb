/*
 * Holds the UniqueKey of the SendWhatsApp automation provider. It is built from a private
 * KeyParameters whose App is "WhatsApp" and whose other parts match the Tasks and Sms keys.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.WhatsApp.Resources
{
    public class Resources
    {
        private static class KeyParameters
        {
            public static string Company = "Ellano";
            public static ModuleType ModuleType = ModuleType.Core;
            public static string Module = "Communication";
            public static string App = "WhatsApp";
        }
        public static class AutomationProviders
        {
            public static UniqueKey SendWhatsApp = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AutomationProvider, "SendWhatsApp");
        }
    }
}
