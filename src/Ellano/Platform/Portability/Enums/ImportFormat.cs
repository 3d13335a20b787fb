/*
 * Names the two import formats; serializers that honour EnumMember write WebService as "Web
 * Service".
 */
using System.Runtime.Serialization;

namespace Ellano.Platform.Portability.Enums
{
    public enum ImportFormat
    {
        File = 1,
        [EnumMember(Value = "Web Service")] WebService = 2,
    }

}
