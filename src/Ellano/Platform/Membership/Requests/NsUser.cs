/*
 * Request payload with a user's identity, contact and tenant fields; Validate performs no checks.
 */
using System.ComponentModel.DataAnnotations;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Membership.Requests
{
    public class NsUser : BaseRequest, IRequest
    {
        /// <summary>
        /// UserId is a string here, whereas the User request type holds it as a long.
        /// </summary>
        public string UserId { get; set; }
        public string Cin { get; set; }
        public string UserName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string EllanoId { get; set; }
        public long DefaultTenantId { get; set; }
        public long ParentTenantId { get; set; }
        public long RefId { get; set; }
        public string TenantName { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            // Returns null, not a success response.
            return null;
        }
    }
}
