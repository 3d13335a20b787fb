/*
 * Three languages numbered 1 to 3; the value 0 names none of them.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    public enum Language
    {
        Telugu = 1,

        English = 2,

        Hindi = 3
    
    }
}
