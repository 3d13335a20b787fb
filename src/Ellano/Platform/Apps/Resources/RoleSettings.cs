/*
 * Role setting keys for the app builder and the app store, each a UniqueKey built from the shared
 * Company, ModuleType, Module and App parameters, UniqueType.RoleSetting and a final name. The
 * parameter values are read once, when the static initializers run on first use of the class. Most
 * names also appear on command keys in AppConfigurations, which differ only in their type, so code
 * must take the key from the right class.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Resources
{
    public static class RoleSettings
    {
        /// <summary>
        /// Three tiers for the builder (administrate, view and manage); the app store has the same
        /// three further down.
        /// </summary>
        public static UniqueKey AdministrateAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "AdministrateAppBuilder");
        public static UniqueKey ViewAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ViewAppBuilder");
        public static UniqueKey ManageAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ManageAppBuilder");
        /// <summary>
        /// Create, update and delete role settings for the builder, named like the
        /// AppConfigurations commands.
        /// </summary>
        public static UniqueKey CreateAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateAppBuilder");
        public static UniqueKey UpdateAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateAppBuilder");
        public static UniqueKey DeleteAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteAppBuilder");
        /// <summary>
        /// Import and export role settings; their names end in AppBuilder, unlike the ImportApp and
        /// ExportApp commands.
        /// </summary>
        public static UniqueKey ImportAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ImportAppBuilder");
        public static UniqueKey ExportAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportAppBuilder");
        /// <summary>
        /// Role settings for app permissions, matched by name with AppConfigurations commands. The
        /// ExportImportAllPermissions role setting is held in AppConfigurations, not here.
        /// </summary>
        public static UniqueKey CreateAppPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateAppPermission");
        public static UniqueKey UpdateAppPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateAppPermission");
        public static UniqueKey DeleteAppPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteAppPermission");
        /// <summary>
        /// Role settings for app configurations; there is none for the UpdateConfigurationStatus
        /// command.
        /// </summary>
        public static UniqueKey CreateAppConfigurations = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateAppConfigurations");
        public static UniqueKey UpdateAppConfigurations = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateAppConfigurations");
        public static UniqueKey DeleteAppConfigurations = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteAppConfigurations");
        /// <summary>
        /// App store tiers that mirror the three builder tiers above.
        /// </summary>
        public static UniqueKey AdministrateAppStore = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "AdministrateAppStore");
        public static UniqueKey ViewAppStore = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ViewAppStore");
        public static UniqueKey ManageAppStore = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ManageAppStore");
        /// <summary>
        /// Manipulation settings role settings, matched by name with commands of the same name.
        /// </summary>
        public static UniqueKey CreateManipulationSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateManipulationSettings");
        public static UniqueKey UpdateManipulationSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateManipulationSettings");
        public static UniqueKey DeleteManipulationSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteManipulationSettings");
        /// <summary>
        /// Sync settings role settings, likewise matched with the commands.
        /// </summary>
        public static UniqueKey CreateAppSyncSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateAppSyncSettings");
        public static UniqueKey UpdateAppSyncSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateAppSyncSettings");
        public static UniqueKey DeleteAppSyncSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteAppSyncSettings");
        /// <summary>
        /// The field is named ViewSources but its key's final name is ViewSource, so code that
        /// reads or matches the string must use the singular form.
        /// </summary>
        public static UniqueKey ViewSources = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ViewSource");
    }
}
