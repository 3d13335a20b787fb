/*
 * Request for a template provider whose fields overlap the TemplateProvider info. It adds
 * InstalledAppId and codeseriesId, and it lacks UniqueId, AppProviderId, SeriesName and
 * TemplateCount.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Requests
{
    public class TemplateProvider : BaseRequest
    {
        public long TemplateProviderId { get; set; }

        public string ProviderClass { get; set; }

        public string Notes { get; set; }

        public string SystemName { get; set; }

        public string TemplateProviderName { get; set; }

        public int StatusId { get; set; }

        public long SeriesId { get; set; }

        public long codeseriesId { get; set; }

        public long InstalledAppId { get; set; }

        public string GroupName { get; set; }

        public string ViewName { get; set; }
    }
}
