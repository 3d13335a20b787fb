/*
 * Maps the shared connected-tenant columns onto the EllanoCommon_ConnectedTenants table, with a
 * long key that the database generates.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Table("EllanoCommon_ConnectedTenants")]
    [Audit(false)]
    internal class ConnectedTenantEntity : BaseConnectedTenantEntity, IEntity<long>, ICommonEntity
    {
        /// <summary>
        /// __Id is the key, read from the ConnectedTenantId column that __PkColumn also names, so
        /// the two strings must be changed together.
        /// </summary>
        [Key, Column("ConnectedTenantId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public string __PkColumn => "ConnectedTenantId";

        public string __TableName => "EllanoCommon_ConnectedTenants";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
