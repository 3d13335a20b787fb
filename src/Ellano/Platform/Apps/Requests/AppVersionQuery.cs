/*
 * Holds one named query string with an upgrade flag, the item type of AppVersion.Queries; its
 * Validate returns null.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class AppVersionQuery : BaseRequest, IRequest
    {
        public long VersionQueryId { get; set; }
        public string QueryName { get; set; }
        public string QueryString { get; set; }
        public bool IsUpgrade { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
