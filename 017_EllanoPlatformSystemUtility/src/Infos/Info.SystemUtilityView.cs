using System;

using Ellano.Data.Orm;
using Ellano.Data.Sorting;

using Ellano.Core;
using Ellano.Core.Orm;
using Ellano.Core.Entities;
using Ellano.Core.Types;
using Ellano.Core.Lookup;

using Ellano.Platform.Common.Data.Models;
using Ellano.Platform.Data;
using Ellano.Platform.Exceptions;
using Ellano.Platform.Logging;
using Ellano.Platform.Messaging;
using Ellano.Platform.Auth;
using Ellano.Platform.Resources;
using Ellano.Platform.Security.Authorization;
using Ellano.Platform.Workflows.Entities;
using Ellano.Platform.Workflows.Extensions;


namespace Ellano.Platform.SystemUtility.Infos
{
	/// <summary>
	/// Read model over a database view rather than the base table, so it carries provider fields
	/// that UtilityViewEntity lacks.
	/// </summary>
	public class UtilityView : BaseInfo, IInfo
	{
		/// <summary>
		/// Lists only the columns this view is filtered on; the provider fields have no members
		/// here.
		/// </summary>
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

		/// <summary>
		/// A view, so writes go through UtilityViewEntity and its table.
		/// </summary>
		public string __TableName
		{
			get { return "vw_Ellano_UtilityViewApps"; }
		}
        public SortList GetDefaultSort()
        {
            SortList defaultSort = new SortList();
            defaultSort.Add(new Sort("UtilityViewId"));
            return defaultSort;
        }
		#endregion
	}
}
