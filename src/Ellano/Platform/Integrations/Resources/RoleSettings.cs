/*
 * Declares one static permission key per action for three subjects: integrator, provider and
 * source. Each key is built from the four KeyParameters parts, the type UniqueType.Class and a
 * final name, so the keys differ only in that name. This type is Class, not the Classes type that
 * AppKeys uses. KeyParameters is a separate class, so its static initializers have run before
 * these initializers first read its fields.
 */
namespace Ellano.Platform.Integrations.Resources
{
    using Ellano.Platform.Keys;

    public static class RoleSettings
    {
        /// <summary>
        /// Integrator actions come first. Traced: AdministrateIntegrator becomes the parts
        /// "Ellano", ModuleType.Apps, "Integrations", "Integrator", UniqueType.Class,
        /// "AdministrateIntegrator". Each key below follows the same pattern with its own last
        /// part.
        /// </summary>
        public static UniqueKey AdministrateIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "AdministrateIntegrator");
        public static UniqueKey ViewIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "ViewIntegrator");
        public static UniqueKey ImportIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "ImportIntegrator");
        public static UniqueKey ExportIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "ExportIntegrator");
        public static UniqueKey CreateIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "CreateIntegrator");
        public static UniqueKey UpdateIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "UpdateIntegrator");
        public static UniqueKey DeleteIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "DeleteIntegrator");
        public static UniqueKey RunIntegrator = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "RunIntegrator");
        /// <summary>
        /// Provider actions use the same eight verbs as the integrator group, from Administrate to
        /// Run, in the same order.
        /// </summary>
        public static UniqueKey AdministrateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "AdministrateProvider");
        public static UniqueKey ViewProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "ViewProvider");
        public static UniqueKey ImportProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "ImportProvider");
        public static UniqueKey ExportProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "ExportProvider");
        public static UniqueKey CreateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "CreateProvider");
        public static UniqueKey UpdateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "UpdateProvider");
        public static UniqueKey DeleteProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "DeleteProvider");
        public static UniqueKey RunProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "RunProvider");
        /// <summary>
        /// Source actions use a different set of verbs: there are no import, export or run keys,
        /// and CreateSourcesSeries and DeActiveteSource are added.
        /// </summary>
        public static UniqueKey AdministrateSource = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "AdministrateSource");
        public static UniqueKey CreateSource = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "CreateSource");
        /// <summary>
        /// The final name uses the plural "Sources", unlike the other keys in this group.
        /// </summary>
        public static UniqueKey CreateSourcesSeries = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "CreateSourcesSeries");
        public static UniqueKey UpdateSource = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "UpdateSource");
        public static UniqueKey DeleteSource = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "DeleteSource");
        public static UniqueKey ViewSource = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "ViewSource");
        /// <summary>
        /// The name is kept exactly as written, because the key is matched on this string.
        /// </summary>
        public static UniqueKey DeActiveteSource = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Class, "DeActiveteSource");
    }
}
