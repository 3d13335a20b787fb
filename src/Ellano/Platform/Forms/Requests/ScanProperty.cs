/*
 * Configures a scan setting for a form property: a setting method, length limits, a script URL, a
 * report with filter, sum and count options, and an action provider. The report and provider are
 * each referenced by id and by unique id.
 */
using Ellano.Platform.Analytics.Providers;

namespace Ellano.Platform.Forms.Requests
{
    /// <summary>
    /// This class has no base class, so it carries none of the BaseRequest members.
    /// </summary>
    public class ScanProperty
    {
        public long ScanPropertyId { get; set; }
        public string SettingMethod { get; set; }

        public long DocPropertyId { get; set; }

        public long FormPropertyId { get; set; }
        public long MinLength { get; set; }
        public long MaxLength { get; set; }
        public string JsUrl { get; set; }
        public long ReportId { get; set; }
        public string FilterColumn { get; set; }
		public string TemplateText { get; set; }
		public string ReportName { get; set; }
		public string SumColumn { get; set; }
		public bool EnableCount { get; set; }
		public string DisplayText { get; set; }
        public string FormPropertyName { get; set; }

        public string DocPropertyName { get; set; }

		public string ReportUniqueId { get; set; }

		public string FormUniqueId { get; set; }

        public Report ReportRequest { get; set; }

        public long ActionProviderId { get; set; }

        public string ActionName { get; set; }

        public string ActionProviderUniqueId { get; set; }
    }
}
