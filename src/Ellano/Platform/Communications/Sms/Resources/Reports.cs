/*
 * Defines three report keys for SMS. The first is built entirely from the SMS key parameters. The
 * other two use their own key text as the app part instead of KeyParameters.App.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public static class Reports
    {
        public static UniqueKey Sms = new UniqueKey(
            company: KeyParameters.Company,
            moduleType: KeyParameters.ModuleType,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            type: UniqueType.Report,
             key: "Sms");

        /// <summary>
        /// The app and key parts are the same literal, so this report has an app part of its own.
        /// </summary>
        public static UniqueKey SMS_Sender_Report = new UniqueKey(
          company: KeyParameters.Company,
          moduleType: KeyParameters.ModuleType,
          module: KeyParameters.Module,
          app: "SMS_Sender_Report",
          type: UniqueType.Report,
            key: "SMS_Sender_Report");

        /// <summary>
        /// As with SMS_Sender_Report, the app and key parts share the literal SMS_rovider_Report.
        /// </summary>
        public static UniqueKey SMS_rovider_Report = new UniqueKey(
        company: KeyParameters.Company,
        moduleType: KeyParameters.ModuleType,
        module: KeyParameters.Module,
        app: "SMS_rovider_Report",
        type: UniqueType.Report,
         key: "SMS_rovider_Report");
    }
}
