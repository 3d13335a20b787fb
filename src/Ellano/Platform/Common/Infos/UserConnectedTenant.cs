using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Infos
{
    /// <summary>
    /// A link between a parent tenant and a child tenant as seen by a user, with a flag saying
    /// whether support is enabled. It reads Ellano_ConnectedTenants, not the
    /// EllanoCommon_ConnectedTenants table used by ConnectedTenant.
    /// </summary>
    [Serializable]
    public class UserConnectedTenant : BaseInfo, IInfo
    {
        public enum Property
        {
            ConnectedTenantId, ParentTenantId, ChildTenantId,
            StatusId, LastSyncedDate,SupportEnabled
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
        public bool SupportEnabled
        {
            set;
            get;
        }

        public string __TableName => "Ellano_ConnectedTenants";

        /// <summary>
        /// There is no join to the tenants table, so no tenant names or connection strings are
        /// loaded, unlike ConnectedTenant.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("Ellano_ConnectedTenants");
        }
        /// <summary>
        /// Sorts by TenantId, which is neither a field nor a Property member here.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("TenantId", SortOrder.Ascending));
            return sl;
        }
    }
}
