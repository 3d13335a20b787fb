/*
 * Holds the keys of this module's reports, each made from the shared four KeyParameters values,
 * the Report type and a name string equal to its field name.
 */
using Ellano.Platform.Integrations.Resources;

using UniqueKeys = Ellano.Platform.Keys.UniqueKey;
using UniqueTypes = Ellano.Platform.Keys.UniqueType;

namespace Ellano.Platform.Integrations.Resources
{
    public static class Reports
    {
        #region Reports

        /// <summary>
        /// Every string here except SourceSettings ends in Report, so these names do not overlap
        /// with data list names such as Integrator or Providers.
        /// </summary>
        public static UniqueKeys IntegratorReport = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Report, "IntegratorReport");

        public static UniqueKeys ProvidersReport = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Report, "ProvidersReport");

        public static UniqueKeys ServiceIntegratorReport = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Report, "ServiceIntegratorReport");

        public static UniqueKeys ServicesReport = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Report, "ServicesReport");

        public static UniqueKeys AppStoreProvidersReport = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Report, "AppStoreProvidersReport");

        /// <summary>
        /// SourceReport uses the singular Source, while the DataLists key is Sources.
        /// </summary>
        public static UniqueKeys SourceReport = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Report, "SourceReport");

        /// <summary>
        /// SourceSettings keeps the same string as the DataLists key of that name; only the Report
        /// type sets them apart.
        /// </summary>
        public static UniqueKeys SourceSettings = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Report, "SourceSettings");
        #endregion
    }
}
