/*
 * Carries the fields of a dashboard request: id, position, owning app and group, flags, roles as
 * text, and lists of role ids that may view the dashboard or are excluded.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Requests
{
	public class Dashboard : BaseRequest
	{
		public long DashboardId { get; set; }
		public int DashboardIndex { get; set; }
		public string? Roles { get; set; }
        public string? DashboardName { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsMandatory { get; set; }
        public long DashboardGroupId { get; set; }
        public bool IsTrackable { get; set; }
        public string Lobs { get; set; }

		public List<long> ViewRoles { get; set; }
		public List<long> ExcludeRoles { get; set; }
		public bool ViewAllStages { get; set; }
		public bool PinCommonFilters { get; set; }
	}
}
