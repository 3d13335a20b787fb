/*
 * Declares the configuration identifiers of the template app as shared UniqueKey values. Each is
 * built from the four KeyParameters values, UniqueType.Configuration and a name string. Only that
 * final name differs between fields, so it is what tells two configurations in this class apart.
 * The fields are initialized before their first access, and none reads another, so entries can be
 * reordered or added without regard to order.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    /// <summary>
    /// A plain class rather than a static one, so it can be instantiated. All its members are
    /// static, though, and an instance holds no state of its own.
    /// </summary>
    public class AppConfigurations
    {
        /// <summary>
        /// Traced arguments: KeyParameters.Company, ModuleType.Application, "Communications",
        /// "Template", UniqueType.Configuration and "CreateTemplate". RoleSettings.CreateTemplate
        /// passes the same values except UniqueType.Role.
        /// </summary>
        public static UniqueKey CreateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateTemplate");
        public static UniqueKey UpdateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateTemplate");
        public static UniqueKey PreviewTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "PreviewTemplate");
        /// <summary>
        /// Its name string is "DeActivateTemplate", while the role key in RoleSettings uses
        /// "DeactivateTemplate"; the two strings differ in letter case.
        /// </summary>
        public static UniqueKey DeActivateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DeActivateTemplate");
        public static UniqueKey DeleteTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DeleteTemplate");
        /// <summary>
        /// TemplatesPermission, TemplateSeries and TemplatesNotification mix plural and singular
        /// forms. Each field name equals its name string, so a new sibling needs both written the
        /// same way to keep that pattern.
        /// </summary>
        public static UniqueKey TemplatesPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "TemplatesPermission");
        public static UniqueKey TemplateSeries = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "TemplateSeries");
        public static UniqueKey TemplatesNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "TemplatesNotification");
        /// <summary>
        /// Copies get create, update and delete keys only; unlike templates there is no preview or
        /// deactivate entry for them.
        /// </summary>
        public static UniqueKey CreateCopy = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateCopy");
        public static UniqueKey UpdateCopy = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateCopy");
        public static UniqueKey DeleteCopy = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DeleteCopy");

        /// <summary>
        /// The provider group writes "TemplateProvidersNotifications" in the plural, unlike
        /// "TemplatesNotification" above. The name string is the only argument that separates these
        /// keys from the template ones.
        /// </summary>
        public static UniqueKey TemplateProvidersPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "TemplateProvidersPermission");
        public static UniqueKey TemplateProvidersNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "TemplateProvidersNotifications");
        public static UniqueKey TemplateProvidersSeries = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "TemplateProvidersSeries");
        public static UniqueKey CreateTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateTemplateProvider");
        public static UniqueKey UpdateTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateTemplateProvider");
        public static UniqueKey DeleteTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DeleteTemplateProvider");

        /// <summary>
        /// Each channel (Meeting, Mail, SMS, Report) gets a Permission key and a Notification key,
        /// with the channel as the prefix of the name, e.g. "MailTemplatesPermission".
        /// </summary>
        public static UniqueKey MeetingTemplatesPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MeetingTemplatesPermission");
        public static UniqueKey MeetingTemplatesNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MeetingTemplatesNotification");
        public static UniqueKey MailTemplatesPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MailTemplatesPermission");
        public static UniqueKey MailTemplatesNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MailTemplatesNotification");
        public static UniqueKey SMSTemplatesPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "SMSTemplatesPermission");
        public static UniqueKey SMSTemplatesNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "SMSTemplatesNotification");
        public static UniqueKey ReportTemplatesPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ReportTemplatesPermission");
        public static UniqueKey ReportTemplatesNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ReportTemplatesNotification");

        /// <summary>
        /// Per-channel create and update keys put the channel first and the verb second, e.g.
        /// "SMSCreateTemplate". This is the reverse of RoleSettings names such as
        /// "CreateSMSTemplate".
        /// </summary>
        public static UniqueKey SMSCreateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "SMSCreateTemplate");
        public static UniqueKey SMSUpdateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "SMSUpdateTemplate");

        public static UniqueKey MailCreateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MailCreateTemplate");
        public static UniqueKey MailUpdateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MailUpdateTemplate");

        /// <summary>
        /// Meeting and Report also get create and update keys. No channel here has a delete,
        /// preview or deactivate configuration key.
        /// </summary>
        public static UniqueKey MeetingCreateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MeetingCreateTemplate");
        public static UniqueKey MeetingUpdateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "MeetingUpdateTemplate");
        public static UniqueKey ReportCreateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ReportCreateTemplate");
        public static UniqueKey ReportUpdateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ReportUpdateTemplate");



    }
}
