/*
 * Data record linking a service to a tenant it is assigned to, with its last execution date and
 * audit status. It maps to the ellanocommon_servicetenants table, keyed by ServiceTenantId.
 */
#region Using

using System;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

#endregion

namespace Ellano.Platform.Automation.Infos
{
    public class ServiceTenant : NBaseInfo, IInfo
    {
        #region Properties
        public string __Id { get; set; }
        public string ServiceTenantId { get; set; }
        public long AssignedTenantId { get; set; }
        public DateTime LastExecutedDate { get; set; }
        public int AuditStatusId { get; set; }
        public int ServiceId { get; set; }
        #endregion

        #region DBMapProperties
        /// <summary>
        /// The table and key column names must match the database schema for reads and writes to
        /// map.
        /// </summary>
        public override string __TableName => "ellanocommon_servicetenants";
        public override string __PkColumn => "ServiceTenantId";
        #endregion

        public enum Property
        {
            _id,
            ServiceTenant,
            AssignedTenantId,
            LastExecutedDate,
            AuditStatusId,
            ServiceId
        }
        
        /// <summary>
        /// Lists are ordered by AssignedTenantId unless a caller supplies its own sort.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Sort("AssignedTenantId"));
            return sorts;
        }
    }
}
