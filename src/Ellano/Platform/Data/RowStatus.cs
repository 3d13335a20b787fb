/*
 * Row states numbered 1 to 3; the value 0 names none of them.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data
{
    public enum RowStatus
    {
        Active = 1,

        InActive = 2,

        Deleted = 3
    
    }
}
