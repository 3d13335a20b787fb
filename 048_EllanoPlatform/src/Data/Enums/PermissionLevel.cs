using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    /// <summary>
    /// Numbers start at 1, so a default 0 matches no member.
    /// </summary>
    public enum PermissionLevel
    {
        None = 1,

        Owner = 2,

        Manager = 3,

        Admin = 4,

        Allow = 5,
        NoAccess = 6,
        ViewByUser = 7,
        ViewBySameSite = 8,
        ViewByTenant = 9,
        ViewByAllSites = 10,
        Full = 11,
        NoPermission = 12
    }
}
