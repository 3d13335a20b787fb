/*
 * Carries a user id, contact number and token for confirming a contact number. Validate makes no
 * checks and returns a freshly constructed ActionResponse.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class ConfirmContactNumber : BaseRequest, IRequest
    {
        public long UserId { get; set; }
        public string ContactNumber { get; set; }
        public string Token { get; set; }
        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }

        #endregion
    }
}
