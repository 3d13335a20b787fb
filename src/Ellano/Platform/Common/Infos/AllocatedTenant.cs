/*
 * Maps rows of the ellanocommon_allocatedtenants table. GetQuery selects every column of that
 * table, and GetDefaultSort orders the results by TenantName, ascending.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Infos;

namespace Ellano.Platform.Common.Infos
{
    [Serializable]
    public class AllocatedTenant : BaseInfo, IInfo
	{
		public long AllocatedTenantid { get; set; }
		public bool IsAllocated { get; set; }
		public bool IsSuccess { get; set; }
		public string TenantName { get; set; }
		#region IInfo Members
		public string __TableName { get { return "ellanocommon_allocatedtenants"; } }

		/// <summary>
		/// Property lists the column names for this info, including TenantId, which this class does
		/// not declare itself.
		/// </summary>
		public enum Property
		{
			TenantId,
			 TenantName,
			 IsAllocated,
			 IsSuccess,
			 AllocatedTenantid
		}

		public override Select GetQuery()
		{
			// The table name is repeated here as a literal instead of read from __TableName, so
			// renaming the table means changing both.
			return new Select("ellanocommon_allocatedtenants").AllColumns();
		}

		public SortList GetDefaultSort()
		{
			SortList sl = new SortList();
			sl.Add(new Sort("TenantName", SortOrder.Ascending));
			return sl;
		}
		#endregion
	}
}
