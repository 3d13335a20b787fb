using System;
using System.Collections.Generic;

using Ellano.Data.Orm;
using Ellano.Data.Sorting;

using Ellano.Core;
using Ellano.Core.Orm;
using Ellano.Core.Entities;
using Ellano.Core.Types;
using Ellano.Core.Lookup;

using Ellano.Platform;
using Ellano.Platform.Common.Data.Models;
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
	/// Invoice and order activity for one distributor, with the utility apps used under it.
	/// </summary>
	public class DistributorDetails
	{	
		public string? Distributor { get; set; }
		public string? DistributorId { get; set; }
		public Int64 AssignedTenantId { get; set; }
		public string? InvoiceDate { get; set; }
		public string? OrderDate { get; set; }
		/// <summary>
		/// An int, so a caller has to derive it from the date strings above.
		/// </summary>
		public int DaysAgo { get; set; }
		public string? Status { get; set; }
		public int InvoicesCount { get; set; }
		public int OrdersCount { get; set; }
		public decimal TotAvgCount { get; set; }
		/// <summary>
		/// Null and an empty list are both allowed; readers should handle either.
		/// </summary>
		public List<UtilityApps>? SystemApps { get; set; }
	}
}
