/*
 * Carries one distributor's summary: its identifiers, the tenant it is assigned to, invoice and
 * order dates as strings, counts, a decimal average, and the utility apps tied to it.
 */
using System;
using System.Collections.Generic;

using Ellano.Data.Sorting;

using Ellano.Core;

using Ellano.Platform;


namespace Ellano.Platform.SystemUtility.Infos
{
	public class DistributorDetails
	{	
		public string? Distributor { get; set; }
		public string? DistributorId { get; set; }
		public Int64 AssignedTenantId { get; set; }
		public string? InvoiceDate { get; set; }
		public string? OrderDate { get; set; }
		public int DaysAgo { get; set; }
		public string? Status { get; set; }
		public int InvoicesCount { get; set; }
		public int OrdersCount { get; set; }
		public decimal TotAvgCount { get; set; }
		public List<UtilityApps>? SystemApps { get; set; }
	}
}
