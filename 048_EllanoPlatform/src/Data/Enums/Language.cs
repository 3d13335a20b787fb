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
    /// Keep the values stable, since they may be stored.
    /// </summary>
    public enum Language
    {
        Telugu = 1,

        English = 2,

        Hindi = 3
    
    }
}
