/*
 * Defines UniqueKey values for SMS in the Communication module. Here KeyParameters sits at
 * namespace level with default internal access, rather than nested privately as in the other
 * Resources classes. Its App value is "Sms".
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Core;
        public static string Module = "Communication";
        public static string App = "Sms";
    }
    public static class Actions
    {
        public static UniqueKey Sms = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ActionType, "Sms");
    }
    /// <summary>
    /// Apps and AppKeys spell out the app part of each key (SMSSender, SMSProvider, Sms) instead of
    /// using KeyParameters.App. Matching keys in the two classes differ only in UniqueType:
    /// Application here, ScreenKey there.
    /// </summary>
    public class Apps
    {
        public static UniqueKey SMSSender = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "SMSSender", UniqueType.Application, "SMSSender");
        public static UniqueKey SMSProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "SMSProvider", UniqueType.Application, "SMSProvider");
        public static UniqueKey Sms = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Sms", UniqueType.Application, "Sms");
    }
    public static class AppKeys
    {
        /// <summary>
        /// KeyParameters.App is "Sms", so this key equals Apps.Sms in every argument except its
        /// UniqueType.
        /// </summary>
        public static UniqueKey Sms = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ScreenKey, "Sms");
        public static UniqueKey SMSSender = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "SMSSender", UniqueType.ScreenKey, "SMSSender");
        public static UniqueKey SMSProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "SMSProvider", UniqueType.ScreenKey, "SMSProvider");
    }
}
