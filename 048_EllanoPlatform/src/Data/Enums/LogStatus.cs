using Newtonsoft.Json;
using Ellano.Attributes;
using Ellano.Data;
using Ellano.DataList;
using Ellano.Services;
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

        DeActive = 2
    
    }
}
