/*
 * Defines the role identifiers of the template app as UniqueKey values with UniqueType.Role. They
 * are built from the same KeyParameters values as the other resource classes. Each area has
 * create, view, update, delete and administrate keys: templates, template providers and the Mail,
 * SMS, Meeting and Report channels. The general template area also adds a deactivate key. Every
 * field name matches its name string exactly.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    /// <summary>
    /// A static class, so it cannot be instantiated. Its keys are built before their first access,
    /// and each depends only on KeyParameters.
    /// </summary>
    public static class RoleSettings
    {
        /// <summary>
        /// Traced arguments: KeyParameters.Company, ModuleType.Application, "Communications",
        /// "Template", UniqueType.Role and "CreateTemplate". AppConfigurations.CreateTemplate
        /// passes the same values except UniqueType.Configuration.
        /// </summary>
        public static UniqueKey CreateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "CreateTemplate");
        public static UniqueKey ViewTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ViewTemplate");
        public static UniqueKey UpdateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "UpdateTemplate");
        public static UniqueKey DeleteTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeleteTemplate");
        /// <summary>
        /// The only deactivate role in this class. Its name string "DeactivateTemplate" differs in
        /// case from the "DeActivateTemplate" used in AppConfigurations.
        /// </summary>
        public static UniqueKey DeactivateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeactivateTemplate");
        /// <summary>
        /// The key text comes from the string argument "Administrateemplate", not from the field,
        /// so renaming the field alone leaves the key unchanged.
        /// </summary>
        public static UniqueKey Administrateemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "Administrateemplate");

        /// <summary>
        /// Template provider roles; this group has no deactivate role, and its administrate key is
        /// "AdministratemplateProvider".
        /// </summary>
        public static UniqueKey CreateTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "CreateTemplateProvider");
        public static UniqueKey ViewTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ViewTemplateProvider");
        public static UniqueKey UpdateTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "UpdateTemplateProvider");
        public static UniqueKey DeleteTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeleteTemplateProvider");
        public static UniqueKey AdministratemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "AdministratemplateProvider");

        /// <summary>
        /// Channel roles put the verb first, e.g. "CreateMailTemplate", while AppConfigurations
        /// writes "MailCreateTemplate". The lowercase t in "AdministrateMailtemplate" is part of
        /// the key text.
        /// </summary>
        public static UniqueKey CreateMailTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "CreateMailTemplate");
        public static UniqueKey ViewMailTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ViewMailTemplate");
        public static UniqueKey UpdateMailTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "UpdateMailTemplate");
        public static UniqueKey DeleteMailTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeleteMailTemplate");
        public static UniqueKey AdministrateMailtemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "AdministrateMailtemplate");

        /// <summary>
        /// SMS roles follow the same five-key pattern; their administrate string is
        /// "AdministrateSMStemplate".
        /// </summary>
        public static UniqueKey CreateSMSTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "CreateSMSTemplate");
        public static UniqueKey ViewSMSTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ViewSMSTemplate");
        public static UniqueKey UpdateSMSTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "UpdateSMSTemplate");
        public static UniqueKey DeleteSMSTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeleteSMSTemplate");
        public static UniqueKey AdministrateSMStemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "AdministrateSMStemplate");

        /// <summary>
        /// Meeting roles follow the same five-key pattern; their administrate string is
        /// "AdministrateMeetingtemplate".
        /// </summary>
        public static UniqueKey CreateMeetingTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "CreateMeetingTemplate");
        public static UniqueKey ViewMeetingTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ViewMeetingTemplate");
        public static UniqueKey UpdateMeetingTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "UpdateMeetingTemplate");
        public static UniqueKey DeleteMeetingTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeleteMeetingTemplate");
        public static UniqueKey AdministrateMeetingtemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "AdministrateMeetingtemplate");

        /// <summary>
        /// Report roles follow the same five-key pattern; their administrate string is
        /// "AdministrateReporttemplate".
        /// </summary>
        public static UniqueKey CreateReportTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "CreateReportTemplate");
        public static UniqueKey ViewReportTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ViewReportTemplate");
        public static UniqueKey UpdateReportTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "UpdateReportTemplate");
        public static UniqueKey DeleteReportTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeleteReportTemplate");
        public static UniqueKey AdministrateReporttemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "AdministrateReporttemplate");

    }
}
