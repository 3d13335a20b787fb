/*
 * Defines nine static UniqueKey values, each built from the same four KeyParameters and
 * UniqueType.DataIndicator. The final name string is the only part that differs between them. The
 * keys are created once, when the class is first used, and the fields are not readonly, so they
 * can be reassigned at run time.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    public static class DataLists
    {
        /// <summary>
        /// When adding a key, copy this pattern and give it a new name string, because that string
        /// is all that sets it apart from the others.
        /// </summary>
        public static UniqueKey Template = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "Template");
        public static UniqueKey TemplateAutoCompleteByInstalledApp = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "TemplateAutoCompleteByInstalledApp");
        public static UniqueKey TemplateProviders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "TemplateProviders");
        public static UniqueKey TemplateCopies = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "TemplateCopies");
        public static UniqueKey MailTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "MailTemplate");
        public static UniqueKey MeetingTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "MeetingTemplate");
        public static UniqueKey ReportTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "ReportTemplate");
        public static UniqueKey SmsTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "SmsTemplate");
        public static UniqueKey TemplateReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataIndicator, "TemplateReport");
    }
}
