/*
 * Maps the shared connected-tenant columns to Ellano_ConnectedTenants, a different table from
 * ConnectedTenantEntity's. This class does not implement ICommonEntity.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Common.Entities
{
    [Table("Ellano_ConnectedTenants")]
    [Audit(false)]
    internal class UserConnectedTenantEntity : BaseConnectedTenantEntity, IEntity<long>
    {
        /// <summary>
        /// As in ConnectedTenantEntity, the key column name appears in both the Column attribute
        /// and __PkColumn, so a rename must touch both.
        /// </summary>
        [Key, Column("ConnectedTenantId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public string __PkColumn => "ConnectedTenantId";

        public string __TableName => "Ellano_ConnectedTenants";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
