/*
 * Holds the values sent with a security-code request: signup and user ids, a contact value, a
 * token and an EllanoId, all settable by any caller.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class SecurityCode : BaseRequest, IRequest
    {
        public long SignupId { get; set; }
        public long UserId { get; set; }
        /// <summary>
        /// One string holds either a contact number or an e-mail address, and no field here records
        /// which kind it is.
        /// </summary>
        public string ContactNumberOrEmail { get; set; }
        public string Token { get; set; }
        public string EllanoId { get; set; }

        #region IRequest Members

        /// <summary>
        /// Performs no checks; any code or contact value passes.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }

        #endregion
    }
}
