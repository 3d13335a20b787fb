/*
 * Request payload linking a user to a role by their ids, with a flag for system-generated links;
 * Validate returns null without checking anything.
 */
using System.ComponentModel.DataAnnotations;
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Membership.Requests
{
    [Serializable]
    public class UserRole : BaseRequest, IRequest
    {
        public long UserRoleId { get; set; }
        public long UserId { get; set; }
        public long RoleId { get; set; }
        public bool IsSysGenerated { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
