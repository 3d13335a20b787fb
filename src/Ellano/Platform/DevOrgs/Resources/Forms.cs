/*
 * Holds the unique keys that identify the web forms for creating development organisations, module
 * types and modules, one static key per form.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.DevOrgs.Resources
{
    public class Forms
    {
        /// <summary>
        /// Each key combines the same four KeyParameters values with the WebForm unique type, so
        /// only the trailing form name tells the keys apart. A new form added here would follow the
        /// same pattern with its own distinct name.
        /// </summary>
        public static UniqueKey CreateDevOrg = new UniqueKey(KeyParameters.Company,
                                                         KeyParameters.ModuleType,
                                                         KeyParameters.Module,
                                                         KeyParameters.App,
                                                         UniqueType.WebForm,
                                                         "CreateDevOrg");
        public static UniqueKey CreateModuleType = new UniqueKey(KeyParameters.Company,
                                                         KeyParameters.ModuleType,
                                                         KeyParameters.Module,
                                                         KeyParameters.App,
                                                         UniqueType.WebForm,
                                                         "CreateModuleType");
        public static UniqueKey CreateModule = new UniqueKey(KeyParameters.Company,
                                                         KeyParameters.ModuleType,
                                                         KeyParameters.Module,
                                                         KeyParameters.App,
                                                         UniqueType.WebForm,
                                                         "CreateModule");
    }
}
