/*
 * Partial request that places an installed app for a user, with a role, a groupable status, a
 * 16-bit display index, an app group and a public-group flag.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public partial class UserApp : BaseRequest, IRequest
    {
        public int UserAppId { get; set; }
        public int UserId { get; set; }
        public int AppRoleId { get; set; }
        public long InstalledAppId { get; set; }
        public int GroupableStatusId { get; set; }
        public Int16 DisplayIndex { get; set; }
        public long AppGroupId { get; set; }
        public bool PublicGroup { get; set; }
    }
}
