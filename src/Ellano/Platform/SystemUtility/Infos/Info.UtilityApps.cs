/*
 * One utility app entry, as listed in DistributorDetails.SystemApps: its view, provider, app and
 * org group ids, name, average count, last-used date text and mandatory flag.
 */
using System;


namespace Ellano.Platform.SystemUtility.Infos
{
	public class UtilityApps
	{
		public Int64 UtilityViewId { get; set; }
		public Int64 UtilityProviderId { get; set; }
		public Int64 InstalledAppId { get; set; }
		public string? AppName { get; set; }
		public decimal AvgCount { get; set; }
		public string? LastUsedDate { get; set; }
		public string? AppUniqueId { get; set; }
		public Int64 OrgGroupId { get; set; }
		public bool IsMandatory { get; set; }
	}
}
