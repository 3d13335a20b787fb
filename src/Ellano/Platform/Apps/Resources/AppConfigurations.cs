/*
 * Menu item command keys for the app builder and the app store, each a UniqueKey built from the
 * same Company, ModuleType, Module and App parameters plus a type and a final name. The
 * KeyParameters values are read once, when the static initializers run in declaration order on
 * first use of the class. Many names repeat those in RoleSettings. The two sets differ in the
 * UniqueType argument, so a command key and a role setting of the same name are separate keys.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Resources
{
    public static class AppConfigurations
    {
        /// <summary>
        /// App builder permission and notification commands; AppStorePermission and
        /// AppStoreNotifications below form the matching app store pair.
        /// </summary>
        public static UniqueKey AppBuilderPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "AppBuilderPermission");
        public static UniqueKey AppBuilderNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "AppBuilderNotifications");
        /// <summary>
        /// Create, update and delete commands for apps in the builder, each matched by name with a
        /// RoleSettings entry that uses UniqueType.RoleSetting instead.
        /// </summary>
        public static UniqueKey CreateAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "CreateAppBuilder");
        public static UniqueKey UpdateAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateAppBuilder");
        public static UniqueKey DeleteAppBuilder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "DeleteAppBuilder");
        /// <summary>
        /// Template and series commands have no RoleSettings key of the same name.
        /// </summary>
        public static UniqueKey AppBuilderTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "AppBuilderTemplate");
        public static UniqueKey AppBuilderSeries = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "AppBuilderSeries");
        /// <summary>
        /// Import, export and duplicate commands; RoleSettings holds ImportAppBuilder and
        /// ExportAppBuilder rather than keys named like these.
        /// </summary>
        public static UniqueKey ImportApp = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "ImportApp");
        public static UniqueKey ExportApp = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "ExportApp");
        public static UniqueKey DuplicateApp = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "DuplicateApp");
        /// <summary>
        /// The only key in this class typed UniqueType.RoleSetting instead of MenuItemCommand, so
        /// it is a role setting key even though it sits among the commands.
        /// </summary>
        public static UniqueKey ExportImportAllPermissions = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportImportAllPermissions");
        /// <summary>
        /// Permission create, update and delete commands, each matched by name with a RoleSettings
        /// key.
        /// </summary>
        public static UniqueKey CreateAppPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "CreateAppPermission");
        public static UniqueKey UpdateAppPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateAppPermission");
        public static UniqueKey DeleteAppPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "DeleteAppPermission");
        /// <summary>
        /// Create, update and delete commands for app configurations, matched by name with
        /// RoleSettings keys.
        /// </summary>
        public static UniqueKey CreateAppConfigurations = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "CreateAppConfigurations");
        public static UniqueKey UpdateAppConfigurations = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateAppConfigurations");
        public static UniqueKey DeleteAppConfigurations = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "DeleteAppConfigurations");
        /// <summary>
        /// Status change command with no RoleSettings key of the same name.
        /// </summary>
        public static UniqueKey UpdateConfigurationStatus = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateConfigurationStatus");
        /// <summary>
        /// Manipulation settings commands, again matched by name with RoleSettings keys.
        /// </summary>
        public static UniqueKey CreateManipulationSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "CreateManipulationSettings");
        public static UniqueKey UpdateManipulationSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateManipulationSettings");
        public static UniqueKey DeleteManipulationSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "DeleteManipulationSettings");
        /// <summary>
        /// Sync settings commands, matched by name with RoleSettings keys.
        /// </summary>
        public static UniqueKey CreateAppSyncSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "CreateAppSyncSettings");
        public static UniqueKey UpdateAppSyncSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateAppSyncSettings");
        public static UniqueKey DeleteAppSyncSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "DeleteAppSyncSettings");
        /// <summary>
        /// Stage commands offer create and update only, with no delete key and no role setting of
        /// the same name.
        /// </summary>
        public static UniqueKey CreateStage = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "CreateStage");
        public static UniqueKey UpdateStage = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateStage");
        /// <summary>
        /// App store permission and notification commands, the counterparts of the builder pair at
        /// the top.
        /// </summary>
        public static UniqueKey AppStorePermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "AppStorePermission");
        public static UniqueKey AppStoreNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "AppStoreNotifications");
        /// <summary>
        /// App status command, with no role setting of the same name.
        /// </summary>
        public static UniqueKey UpdateAppStatus = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "UpdateAppStatus");
        /// <summary>
        /// ImportApps and ImportApp are separate keys whose final names differ by one trailing
        /// letter, so a lookup by name must use the exact string.
        /// </summary>
        public static UniqueKey ImportApps = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "ImportApps");
        /// <summary>
        /// Version command; the version action keys themselves are held in Actions.
        /// </summary>
        public static UniqueKey AddVersion = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MenuItemCommand, "AddVersion");
    }
}
