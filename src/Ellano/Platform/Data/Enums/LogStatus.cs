using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    /// <summary>
    /// Two-state flag for logging.
    /// </summary>
    public enum LogStatus
    {
        Active = 1,

        DeActive = 2,

        // The audit's log state: NEW is waiting to be logged, NONE is not logged.
        NEW = 1,
        NONE = 2
    
    }
}
