/*
 * Holds the keys of this module's data lists, each built from the shared four KeyParameters
 * values, the DataList type and a name string matching its field.
 */
using UniqueKeys = Ellano.Platform.Keys.UniqueKey;
using UniqueTypes = Ellano.Platform.Keys.UniqueType;

namespace Ellano.Platform.Integrations.Resources
{
    public static class DataLists
    {
        #region DataLists

        /// <summary>
        /// Integrator here differs from the integrator keys in AppConfigurations and Forms both in
        /// type and in its shorter name string.
        /// </summary>
        public static UniqueKeys Integrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "Integrator");

        public static UniqueKeys Providers = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "Providers");

        public static UniqueKeys Services = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "Services");

        public static UniqueKeys ServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "ServiceIntegrator");

        public static UniqueKeys Sources = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "Sources");

        /// <summary>
        /// SourceDetailWidget is a data list key despite its name; its type argument is DataList,
        /// not Widget.
        /// </summary>
        public static UniqueKeys SourceDetailWidget = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "SourceDetailWidget");

        /// <summary>
        /// Widgets declares a SourceDescription key with the same string; only the type argument
        /// differs.
        /// </summary>
        public static UniqueKeys SourceDescription = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "SourceDescription");

        public static UniqueKeys SourceAutoComplete = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "SourceAutoComplete");

        /// <summary>
        /// Reports also declares SourceSettings with the same string, under the Report type.
        /// </summary>
        public static UniqueKeys SourceSettings = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.DataList, "SourceSettings");
        #endregion
    }
}
