/*
 * Request model naming a setting with its provider id and setting type id; Validate performs no
 * checks and returns null.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class AppSetting: BaseRequest, IRequest
    {
        public long AppSettingId { get; set; }
        public string SettingName { get; set; }
        public long AppProviderId { get; set; }
        public long SettingTypeId { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
