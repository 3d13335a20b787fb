/*
 * Holds the keys that identify this module's app configuration entries. Each field is a static key
 * built from the same four KeyParameters values, the AppConfiguration type and a name string, so
 * within this class only the name tells two keys apart. The arguments are evaluated once, in
 * declaration order, when the class is first used. Several names recur in Forms, DataLists,
 * Reports and Widgets, where only the type argument differs.
 */
using UniqueKeys = Ellano.Platform.Keys.UniqueKey;
using UniqueTypes = Ellano.Platform.Keys.UniqueType;

namespace Ellano.Platform.Integrations.Resources
{
    public static class AppConfigurations
    {
        /// <summary>
        /// Forms declares a CreateIntegrator key too; the two are built from identical arguments
        /// except for the type, which is Form there and AppConfiguration here.
        /// </summary>
        public static UniqueKeys CreateIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "CreateIntegrator");

        /// <summary>
        /// Field initializers run in the order written, so a key here that referred to another
        /// field of this class declared below it would see null.
        /// </summary>
        public static UniqueKeys UpdateIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "UpdateIntegrator");

        /// <summary>
        /// Each name string in this class is spelled exactly like its field, so the field name
        /// always shows the text passed to the key.
        /// </summary>
        public static UniqueKeys IntegratorPermissions = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "IntegratorPermissions");

        public static UniqueKeys IntegratorNotifications = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "IntegratorNotifications");


        /// <summary>
        /// CreateServiceIntegrator also appears in Forms and Widgets with the same name string and
        /// a different type.
        /// </summary>
        public static UniqueKeys CreateServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "CreateServiceIntegrator");

        public static UniqueKeys SettingServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "SettingServiceIntegrator");

        public static UniqueKeys UpdateServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "UpdateServiceIntegrator");

        /// <summary>
        /// If reading any KeyParameters value throws while these initializers run, every later use
        /// of the class fails with a TypeInitializationException, which keeps the original error
        /// only as its inner exception.
        /// </summary>
        public static UniqueKeys ReGenerateSession = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ReGenerateSession");

        public static UniqueKeys ReInitiateApi = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ReInitiateApi");


        /// <summary>
        /// ChangeQueueStatus is declared in no other resource class.
        /// </summary>
        public static UniqueKeys ChangeQueueStatus = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ChangeQueueStatus");



        /// <summary>
        /// CreateProvider is also declared in Forms with the Form type; UpdateProvider and the rest
        /// of this group appear only in this class.
        /// </summary>
        public static UniqueKeys CreateProvider = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "CreateProvider");

        public static UniqueKeys UpdateProvider = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "UpdateProvider");

        public static UniqueKeys ProviderPermissions = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ProviderPermissions");

        public static UniqueKeys ProviderNotifications = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ProviderNotifications"); 

        public static UniqueKeys ChangeProviderStatus = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ChangeProviderStatus");

        /// <summary>
        /// The service keys come in Activate and DeActivate pairs, as do the service integrator
        /// ones further down; each key of a pair is a separate entry with its own name.
        /// </summary>
        public static UniqueKeys CreateService = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "CreateService");

        public static UniqueKeys UpdateService = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "UpdateService");

        public static UniqueKeys DeleteService = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DeleteService");

        public static UniqueKeys DeActivateService = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DeActivateService");

        public static UniqueKeys ActivateService = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ActivateService");

        public static UniqueKeys DeleteServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DeleteServiceIntegrator");

        public static UniqueKeys DeActivateServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DeActivateServiceIntegrator");

        public static UniqueKeys ActivateServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ActivateServiceIntegrator");

        /// <summary>
        /// ExportProvider, DuplicateProvider and ImportProvider are ordinary keys like the rest;
        /// nothing in this class links them to the provider keys above beyond the shared prefix.
        /// </summary>
        public static UniqueKeys ExportProvider = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ExportProvider");

        public static UniqueKeys DuplicateProvider = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DuplicateProvider");

        public static UniqueKeys ImportProvider = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ImportProvider");


        /// <summary>
        /// The source keys follow; Forms, DataLists, Reports and Widgets hold further source keys
        /// under their own types.
        /// </summary>
        public static UniqueKeys DeleteSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DeleteSource");

        public static UniqueKeys EditSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "EditSource");

        /// <summary>
        /// This field and its string start with a lower-case letter, while the matching Forms key
        /// uses CreateSource, so the two name strings differ in case as well as in type.
        /// </summary>
        public static UniqueKeys createSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "createSource");

        /// <summary>
        /// AddressAddSource is declared in Forms too, with the same string and the Form type.
        /// </summary>
        public static UniqueKeys AddressAddSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "AddressAddSource");
		
		public static UniqueKeys ChangeSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "ChangeSource");

        public static UniqueKeys SourcePermission = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "SourcePermission");

        public static UniqueKeys SourceNotifications = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "SourceNotifications");

        /// <summary>
        /// The string repeats the field's spelling, DeActivete, where the service keys use
        /// DeActivate. Renaming the field leaves the string unchanged, so both must be edited
        /// together to stay in step.
        /// </summary>
        public static UniqueKeys DeActiveteSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DeActiveteSource");

        /// <summary>
        /// SourceSeries has no counterpart in the other resource classes.
        /// </summary>
        public static UniqueKeys SourceSeries = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "SourceSeries");

        /// <summary>
        /// The three sync setting keys close the class; like every key here they take the
        /// AppConfiguration type.
        /// </summary>
        public static UniqueKeys AddSyncSetting = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "AddSyncSetting");

        public static UniqueKeys UpdateSyncSetting = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "UpdateSyncSetting");

        public static UniqueKeys DeleteSyncSetting = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.AppConfiguration, "DeleteSyncSetting");
    }
}
