/*
 * Two hour display styles numbered 1 and 2; the value 0 names neither.
 */
using Newtonsoft.Json;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    public enum TimeFormat
    {
        HH = 1,

        hh = 2
    
    }
}
