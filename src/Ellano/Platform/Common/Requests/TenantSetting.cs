/*
 * Stores one named setting value for a tenant, with its own id and a RefGuid string. Validate
 * always returns a success response with "Success".
 */
using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class TenantSetting : BaseRequest, IRequest
    {
        public long Id { get; set; }
        public long TenantId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public string RefGuid { get; set; }


        #region IRequest Members
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
        #endregion
    }
}
