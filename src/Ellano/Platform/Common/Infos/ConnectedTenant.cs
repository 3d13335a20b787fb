/*
 * Describes a link from a parent tenant to a child tenant and how to read it. GetQuery joins each
 * link row in ellanocommon_connectedtenants to the child tenant's row in ellanocommon_tenants.
 * Each result row therefore carries the link ids and the enabled flag together with that tenant's
 * name, connection string and cluster code. GetDefaultSort gives an ascending order on the tenant
 * id.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System.Data;

namespace Ellano.Platform.Common.Infos
{
    [Serializable]
    public class ConnectedTenant : BaseInfo, IInfo, ICommonBaseInfo
    {
        public enum Property
        {
            ConnectedTenantId,
            ParentTenantId,
            ChildTenantId,
            IsEnabled,
            StatusId,

            LastSyncedDate,
            TenantName
        }
        public long ConnectedTenantId
        {
            set;
            get;
        }
        public long ParentTenantId
        {
            set;
            get;
        }
        public long ChildTenantId
        {
            set;
            get;
        }
        public string Lobs
        {
            set;
            get;
        }
        public string Portals
        {
            set;
            get;
        }
        public DateTime LastSyncedDate
        {
            set;
            get;
        }
        public string TenantName
        {
            set;
            get;
        }
        public string NsdbConstr
        {
            set;
            get;
        }
        public string ClusterCode
        {
            set;
            get;
        }

        public string __TableName => "EllanoCommon_ConnectedTenants";

        /// <summary>
        /// The inner join keeps only links whose child tenant has a row in ellanocommon_tenants. A
        /// link without a matching tenant is left out rather than returned with empty tenant
        /// fields.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Two columns hold the same value on every joined row: ellanocommon_tenants.tenantid
            // equals childtenantid, because the join below matches on those two columns. Lobs,
            // Portals and LastSyncedDate have no column in this list.
            string[] columns = { "ellanocommon_connectedtenants.connectedtenantid", "ellanocommon_connectedtenants.statusid", "ellanocommon_connectedtenants.childtenantid", "ellanocommon_connectedtenants.parenttenantid", "ellanocommon_tenants.tenantname","ellanocommon_tenants.tenantid", "ellanocommon_tenants.nsdbconstr", "ellanocommon_tenants.clustercode", "ellanocommon_connectedtenants.isenabled" };
            return new Ellano.Data.Sql.Select("ellanocommon_connectedtenants")
                .Columns(columns)
                .InnerJoin("ellanocommon_tenants",Exp.EqColumns("ellanocommon_tenants.tenantid","ellanocommon_connectedtenants.childtenantid"));
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            // TenantId is the joined tenant's id, which the join makes equal to ChildTenantId.
            // Rows therefore come out in ascending child tenant order, for example child 3 before
            // child 10.
            sl.Add(new Sort("TenantId", SortOrder.Ascending));
            return sl;
        }
    }
}
