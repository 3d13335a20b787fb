/*
 * Exposes a utility provider as an info object named after the Ellano_UtilityProviders table. A
 * Property enum lists field names, and the default sort is by ProviderName.
 */
using System;

using Ellano.Data.Sorting;

using Ellano.Core;

using Ellano.Platform.Data;


namespace Ellano.Platform.SystemUtility.Infos
{
	[Serializable]
	public class UtilityProvider : BaseInfo, IInfo
	{
		public enum Property
		{
			UtilityProviderId,
			ProviderClass,
			UniqueId,
			ProviderName,
			AppProviderUniqueId,
			TenantId,
			StatusId,
			InstalledAppId,
			AppTitle,
			IsMandatory,
		}

		#region Properties
		public Int64 UtilityProviderId { get; set; }
        public string AppTitle { get; set; }
		public string ProviderClass { get; set; }
		public string UniqueId { get; set; }
		public Int64 InstalledAppId { get; set; }
		public string ProviderName { get; set; }
		public string AppProviderUniqueId { get; set; }

		public bool IsMandatory { get; set; }
		#endregion
		#region IInfo Implementation

		public string __TableName
		{
			get { return "Ellano_UtilityProviders"; }
		}
        /// <summary>
        /// Builds a new SortList on each call with a single Sort on ProviderName, so a caller that
        /// changes the returned list does not affect later calls.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList defaultSort = new SortList();
            defaultSort.Add(new Sort("ProviderName"));
            return defaultSort;
        }
		#endregion
    }
}
