/*
 * Registers a device for a user and tenant with its unique id, name, default flag, type, push
 * token, app id, app auth token and domain name. Validate always returns a success response with
 * "Success".
 */
using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class UserDevice : BaseRequest, IRequest
    {
        public long UserDeviceId { get; set; }
        public long TenantId { get; set; }
        public string DeviceUniqueId { get; set; }
        public string EllanoId { get; set; }
        public string DeviceName { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// DeviceTypeId holds the type as a number and DeviceType holds it as a string. Nothing
        /// here keeps the two in step.
        /// </summary>
        public int DeviceTypeId { get; set; }
        public string Token { get; set; }
        public string AppId { get; set; }
        public string RefGuid { get; set; }

        public string AppAuthToken { get; set; }
        public string DeviceType { get; set; }
        public string DomainName { get; set; }

        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }

        #endregion
    }
}
