/*
 * Holds the columns shared by ConnectedTenantEntity and UserConnectedTenantEntity. It has no key,
 * table name or table attribute of its own, so each subclass supplies those.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    internal class BaseConnectedTenantEntity : BaseEntity
    {
        public long ConnectedTenantId { get; set; }
        public long ParentTenantId { get; set; }
        public long ChildTenantId { get; set; }
        public string Lobs { get; set; }
        public string Portals { get; set; }
        public DateTime LastSyncedDate { get; set; }
        public bool SupportEnabled { get; set; }
        public string SupportName { get; set; }
    }
}
