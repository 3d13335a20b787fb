/*
 * Sixteen module categories with explicit values 1 through 16. No member has the value 0, so a
 * default ModuleType matches none of the named members.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Ellano.Platform.Keys
{
    /// <summary>
    /// Shares its name with Providers.Enums.ModuleType, whose third value differs.
    /// </summary>
    public enum ModuleType
    {
        Platform = 1,

        Extension = 2,

        UniCloud=3,

        Apex = 4,

        App = 5,

        Application = 6,

        Apps = 7,

        BusinessApps = 8,

        BusinessComponent = 9,

        Company = 10,

        Core = 11,

        CustomerSuccess = 12,

        Default = 13,

        PlatformModules = 14,

        System = 15,

        WorkFlow = 16
    }
}
