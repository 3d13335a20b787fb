/*
 * Carries a user id, email and token for confirming an email address. Validate makes no checks and
 * returns a freshly constructed ActionResponse.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class ConfirmEmail : BaseRequest, IRequest
    {
        public long UserId { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }

        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }

        #endregion
    }
}
