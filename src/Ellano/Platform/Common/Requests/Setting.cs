/*
 * Holds one setting with its id, key, name and value. Validate makes no checks and always returns
 * a success response with "Success".
 */
using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class Setting : BaseRequest, IRequest
    {
        public long Id { get; set; }
        public string SettingKey { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        #region IRequest Members
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
        #endregion
    }
}
