/*
 * Links a user and tenant to support access with an EllanoId and two static URLs. Validate always
 * returns success.
 */
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    public class SupportUser : BaseRequest, IRequest
    {
        #region IRequest Members

        /// <summary>
        /// The IRequest region also encloses these properties; a region only groups code and has no
        /// effect.
        /// </summary>
        public long SupportUserId { get; set; }
        public long UserId { get; set; }
        public string EllanoId { get; set; }
        public string StaticListUrl { get; set; }
        public string StaticCreateUrl { get; set; }
        public long TenantId { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success", null);
        }
        #endregion
    }
}
