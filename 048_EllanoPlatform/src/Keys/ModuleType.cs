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

        UniCloud=3
    }
}
