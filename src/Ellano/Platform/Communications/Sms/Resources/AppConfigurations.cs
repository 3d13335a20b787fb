/*
 * Defines configuration keys for the SMS app: permission, notifications, templates, and creating
 * and updating SMS. Each key has the Configuration type and is built from the SMS key parameters.
 * Keys with the same text in Forms or RoleSettings stay distinct because their type differs.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public class AppConfigurations
    {
        /// <summary>
        /// The constructor does nothing; every member is a static field, so callers use them
        /// through the class name.
        /// </summary>
        public AppConfigurations()
        {

        }
        #region Configurations
        /// <summary>
        /// Each key is built once, when the class is first used, and every caller then shares that
        /// same instance.
        /// </summary>
        public static UniqueKey SmsPermission = new UniqueKey(
           key: "SmsPermission",
           company: KeyParameters.Company,
           type: UniqueType.Configuration,
           module: KeyParameters.Module,
           app: KeyParameters.App,
           moduleType: KeyParameters.ModuleType);

        public static UniqueKey SmsNotifications = new UniqueKey(
          key: "SmsNotifications",
          company: KeyParameters.Company,
          type: UniqueType.Configuration,
          module: KeyParameters.Module,
          app: KeyParameters.App,
          moduleType: KeyParameters.ModuleType);
        public static UniqueKey SmsTemplates = new UniqueKey(
          key: "SmsTemplates",
          company: KeyParameters.Company,
          type: UniqueType.Configuration,
          module: KeyParameters.Module,
          app: KeyParameters.App,
          moduleType: KeyParameters.ModuleType);
        public static UniqueKey CreateSms = new UniqueKey(
          key: "CreateSms",
          company: KeyParameters.Company,
          type: UniqueType.Configuration,
          module: KeyParameters.Module,
          app: KeyParameters.App,
          moduleType: KeyParameters.ModuleType);
        public static UniqueKey UpdateSms = new UniqueKey(
         key: "UpdateSms",
         company: KeyParameters.Company,
         type: UniqueType.Configuration,
         module: KeyParameters.Module,
         app: KeyParameters.App,
         moduleType: KeyParameters.ModuleType);
        #endregion
    }
}
