/*
 * Describes a utility view whose source name is vw_Ellano_UtilityViewApps rather than the entity's
 * table. It adds provider fields such as ProviderClass, ProviderName and AppTitle to the view's
 * ids, and its default sort is by UtilityViewId.
 */
using System;

using Ellano.Data.Sorting;

using Ellano.Core;

using Ellano.Platform.Data;


namespace Ellano.Platform.SystemUtility.Infos
{
	public class UtilityView : BaseInfo, IInfo
	{
		public enum Property
		{
			UtilityViewId,
			UtilityProviderId,
			InstalledAppId,
			ContactId,
			OrgGroupId,
		}

		#region Properties

		public Int64 UtilityViewId { get; set; }
		public Int64 UtilityProviderId { get; set; }
		public Int64 InstalledAppId { get; set; }
		public Int64 ContactId { get; set; }
		public string ProviderClass { get; set; }
		public string UniqueId { get; set; }
		public string ProviderName { get; set; }
		public string AppTitle { get; set; }
		public Int64 OrgGroupId { get; set; }
		public string AppProviderUniqueId { get; set; }
		#endregion
		#region IInfo Implementation

		public string __TableName
		{
			get { return "vw_Ellano_UtilityViewApps"; }
		}
        /// <summary>
        /// Returns a fresh SortList on each call, holding one Sort on UtilityViewId.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList defaultSort = new SortList();
            defaultSort.Add(new Sort("UtilityViewId"));
            return defaultSort;
        }
		#endregion
	}
}
