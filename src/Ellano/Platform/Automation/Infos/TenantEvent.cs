/*
 * Maps a tenant event, with its assigned tenant, last run date and audit status, to the
 * ellanocommon_tenantevents table. It sorts rows by last executed date, most recent first.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using System;
using System.Data.Common;
using Ellano.Core;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    public class TenantEvent : NBaseInfo, IInfo
    {
        public enum Property
        {
            /// <summary>
            /// The values start at 1, so the default 0 of an unset Property variable matches no
            /// member.
            /// </summary>
            Id = 1,
            LastExecutedDate = 2

        }
        public string Id { get; set; }
        public long AssignedTenantId { get; set; }
        public DateTime LastExecutedDate { get; set; }
        public int AuditStatusId { get; set; }
         public override string __TableName { get { return "ellanocommon_tenantevents"; } }

        public override Select GetQuery()
        {
            return new Select("ellanocommon_tenantevents");
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("lastexecuteddate", Ellano.Data.Enums.SortOrder.Descending));
            return sort;
        }
    }
}
