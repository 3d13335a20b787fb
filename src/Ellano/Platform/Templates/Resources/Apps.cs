/*
 * Holds the app identifiers, built from the shared KeyParameters with UniqueType.App: one for
 * templates, one for template providers and one per channel. It is a plain non-static class whose
 * members are all static.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    public class Apps
    {
        /// <summary>
        /// Shares the name string "Template" with AppKeys.Template and Widgets.Template; only the
        /// UniqueType argument differs between the three.
        /// </summary>
        public static UniqueKey Template = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "Template");
        public static UniqueKey TemplateProviders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "TemplateProviders");

        public static UniqueKey MailTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "MailTemplates");
        public static UniqueKey SMSTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "SMSTemplates");
        public static UniqueKey MeetingTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "MeetingTemplates");
        public static UniqueKey ReportTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "ReportTemplates");



    }
}
