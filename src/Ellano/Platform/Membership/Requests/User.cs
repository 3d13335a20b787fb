/*
 * Request payload with a user's profile, tenant, display and date-range preferences plus the
 * caller's AppIdentity; Validate checks nothing and returns null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Managers;
using Ellano.Security.Principal;

namespace Ellano.Platform.Membership.Requests
{
    public class User : BaseRequest, IRequest
    {
        public long UserId { get; set; }
        public string Cin { get; set; }
        public string UserName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string EllanoId { get; set; }
        public long DefaultTenantId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long ParentTenantId { get; set; }
        /// <summary>
        /// Identity holds the whole AppIdentity object, not just its id.
        /// </summary>
        public AppIdentity Identity { get; set; }
		public long DefaultPartitionId { get; set; }
        public String DateFormatName { get; set; }
        public string PhotoUrl { get; set; }
        public bool IsRestrictedUser { get; set; }
        public long ThemeId { get; set; }
        public long DisplayModeId { get; set; }
        /// <summary>
        /// FromDate and ToDate are non-nullable, so an unset value is DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int DefaultFilterColumn { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
