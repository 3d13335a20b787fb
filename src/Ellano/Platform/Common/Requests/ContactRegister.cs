/*
 * Holds registration details for a contact. Unlike most request types here, it does not implement
 * IRequest and has no Validate step.
 */
using System;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Membership;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class ContactRegister : BaseRequest
    {
        public ContactRegister(string UserName, string Password, string ContactNumber, string Email)
        {
            this.Password = Password;
            this.UserName = UserName;
            this.Email = Email;
            this.ContactNumber = ContactNumber;
        }

        public string UserId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public long TenantId { get; set; }
        /// <summary>
        /// Password has a private setter, so only the constructor can give it a value; the other
        /// fields can be changed afterwards.
        /// </summary>
        public string Password { get; private set; }
        public string ContactNumber { get; set; }
    }
}
