/*
 * Lists permission levels, access scopes and actions as one flat integer enum in which every
 * member has its own value, so look-alike names such as None, NoAccess and NoPermission compare as
 * different.
 */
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
        /// <summary>
        /// From here on the members run in alphabetical order with rising numbers; adding one
        /// mid-list by name would mean renumbering, so new values fit after Write.
        /// </summary>
        AccessDenied = 6,
        Add = 7,
        Administrate = 8,
        Administrator = 9,
        Advanced = 10,
        All = 11,
        AllowAccess = 12,
        Apply = 13,
        AssignedRecords = 14,
        Basic = 15,
        Branch = 16,
        Company = 17,
        Create = 18,
        Delete = 19,
        Deny = 20,
        Department = 21,
        Edit = 22,
        Expert = 23,
        /// <summary>
        /// No member has the value 24, so (PermissionLevel)24 is not a named value.
        /// </summary>
        FullAccess = 25,
        FullControl = 26,
        Group = 27,
        GroupRecords = 28,
        Inherit = 29,
        ModifyRow = 30,
        NA = 31,
        NoAccess = 32,
        NoPermission = 33,
        NotAccessible = 34,
        Organisation = 35,
        OwnRecords = 36,
        Read = 37,
        ReadOwn = 38,
        Self = 39,
        Subscribe = 40,
        Ultimate = 41,
        Update = 42,
        UserGroup = 43,
        View = 44,
        ViewByAllSites = 45,
        ViewBySameSite = 46,
        ViewByTenant = 47,
        ViewByUser = 48,
        ViewOthersRecords = 49,
        ViewOwnedRecords = 50,
        ViewOwnedTeamRecords = 51,
        Write = 52
    }
}
