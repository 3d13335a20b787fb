/*
 * Plain data carrier for a version's file path, number, unique id, provider type and description,
 * with a new-app flag; it adds no validation.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class AppVersionsForceUpdate : BaseRequest
    {
        public string VersionFilePath { get; set; }
        public string VersionNo { get; set; }
        public string UniqueId { get; set; }
        public string ProviderType { get; set; }
        public bool IsNewApp { get; set; }
        public long VersionId { get; set; }
        public string PortletName { get; set; }
        public string Description { get; set; }
    }
}
