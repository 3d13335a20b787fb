/*
 * Six date layouts numbered 1 to 6, so default(DateFormat), which is 0, matches none of them.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    public enum DateFormat
    {
        ddMMyyyy = 1,
        MMddyyyy = 2,
        yyyyMMdd = 3,
        ddMMMyyyy = 4,
        MMMddyyyy = 5,
        yyyyMMMdd = 6        
    }
}
