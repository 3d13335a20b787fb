
/*
 * Holds the keys of this module's forms, built from the shared four KeyParameters values, the Form
 * type and a name string. Unlike the other resource classes it is not declared static, yet all its
 * members are static.
 */
using UniqueKeys = Ellano.Platform.Keys.UniqueKey;
using UniqueTypes = Ellano.Platform.Keys.UniqueType;

namespace Ellano.Platform.Integrations.Resources
{
    public class Forms
    {
        #region Forms

        /// <summary>
        /// AppConfigurations uses this same string for its key of this name.
        /// </summary>
        public static UniqueKeys CreateIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Form, "CreateIntegrator");

        public static UniqueKeys CreateProvider = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Form, "CreateProvider");

        public static UniqueKeys CreateService = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Form, "CreateService");

        public static UniqueKeys CreateServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Form, "CreateServiceIntegrator");

        /// <summary>
        /// CreateSource starts with a capital C here, while AppConfigurations uses createSource, so
        /// the two strings differ in case.
        /// </summary>
        public static UniqueKeys CreateSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Form, "CreateSource");

        public static UniqueKeys AddressAddSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Form, "AddressAddSource");
        #endregion
    }
}
