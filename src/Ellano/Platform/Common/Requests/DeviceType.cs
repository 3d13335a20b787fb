/*
 * Names a device type by id and name. Validate makes no checks and always returns a success
 * response with "Success".
 */
using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class DeviceType : BaseRequest, IRequest
    {
        public long DeviceTypeId { get; set; }
        public string DeviceTypeName { get; set; }
        #region IRequest Members
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
        #endregion
    }
}
