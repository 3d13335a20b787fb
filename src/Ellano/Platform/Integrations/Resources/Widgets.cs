
/*
 * Holds the keys of this module's widgets, each built from the shared four KeyParameters values,
 * the Widget type and a name string equal to its field name.
 */
using UniqueKeys = Ellano.Platform.Keys.UniqueKey;
using UniqueTypes = Ellano.Platform.Keys.UniqueType;

namespace Ellano.Platform.Integrations.Resources
{
    public static class Widgets
    {
        #region Widgets

        /// <summary>
        /// IntegratorDetails, ProviderDetails and ServiceDetails have no same-named key in the
        /// other resource classes.
        /// </summary>
        public static UniqueKeys IntegratorDetails = new  UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "IntegratorDetails");

        /// <summary>
        /// CreateServiceIntegrator repeats a name used in Forms and AppConfigurations; the Widget
        /// type is the only argument that differs.
        /// </summary>
        public static UniqueKeys CreateServiceIntegrator = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "CreateServiceIntegrator");        

        public static UniqueKeys ProviderDetails = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "ProviderDetails");       

        public static UniqueKeys ServiceDetails = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "ServiceDetails");

        /// <summary>
        /// SourceDefault, SourceDetails and AddSource occur in no other resource class; the
        /// SourceDetailWidget key in DataLists is a separate key of the DataList type.
        /// </summary>
        public static UniqueKeys SourceDefault = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "SourceDefault");


        public static UniqueKeys SourceDetails = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "SourceDetails");

        /// <summary>
        /// SourceDescription matches the DataLists key of that name in every argument but the type.
        /// </summary>
        public static UniqueKeys SourceDescription = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "SourceDescription");
        public static UniqueKeys AddSource = new UniqueKeys(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
                    KeyParameters.App, UniqueTypes.Widget, "AddSource");
        #endregion
    }
}
