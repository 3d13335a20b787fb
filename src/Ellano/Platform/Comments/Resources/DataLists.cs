/*
 * Named UniqueKeys for mail lists, settings, providers and their detail views. Each key is built
 * from the same company, module type, module and app parameters and UniqueType.Other, and the keys
 * differ only in their final name. Because the fields are public static and not readonly, any code
 * can replace a key at run time.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.Comments.Resources
{
    public static class DataLists
    {
        /// <summary>
        /// Keys differ only by this last name argument, so a new key needs a name not already used
        /// here.
        /// </summary>
        public static UniqueKey Mails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "Mails");
        public static UniqueKey MailSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailSettings");
        public static UniqueKey MailProviders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailProviders");
        public static UniqueKey MailDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailDetails");
        public static UniqueKey MailProviderDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailProviderDetails");
        public static UniqueKey MailSettingDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailSettingDetails");
        public static UniqueKey MailSettingsReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailSettingsReport");
        public static UniqueKey MailDefaultDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailDefaultDetails");
        public static UniqueKey MailProviderDefaultDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailProviderDefaultDetails");
        public static UniqueKey MailSettingDefaultDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Other, "MailSettingDefaultDetails");
    }
}
