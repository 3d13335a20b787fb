/*
 * Maps a tenant row in EllanoCommon_Tenants. The row holds an identity key, a name, a short code,
 * three connection strings with decimal versions, and long or int links to an assigned tenant, an
 * industry and a service.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class TenantEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("TenantId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public string TenantName { get; set; }

        [Required]
        public string ShortCode { get; set; }

        [Required]
        public string EllanoId { get; set; }

        /// <summary>
        /// RDbConStr, ADbConStr and NsDbConStr pair by prefix with RDbVersion, ADbVersion and
        /// NsDbVersion below.
        /// </summary>
        [Required]
        public string RDbConStr { get; set; }

        [Required]
        public string ADbConStr { get; set; }

        [Required]
        public string NsDbConStr { get; set; }

        /// <summary>
        /// [Required] on a non-nullable decimal or int is always met, because the value can't be
        /// null, so an unset version of 0 still passes.
        /// </summary>
        [Required]
        public decimal RDbVersion { get; set; }

        [Required]
        public decimal ADbVersion { get; set; }

        [Required]
        public decimal NsDbVersion { get; set; }

        [Required]
        public int DbCode { get; set; }

        /// <summary>
        /// AssignedTenantId, IndustryId and ServiceId are 0 when unset and have no foreign-key
        /// attributes here.
        /// </summary>
        public long AssignedTenantId { get; set; }

        public string AdminAuthToken { get; set; }

        public string BaseUri { get; set; }

        public long IndustryId { get; set; }

        public int ServiceId { get; set; }

        #region IEntity

        public string __PkColumn => "TenantId";
        public string __TableName => "EllanoCommon_Tenants";
        [NotMapped]
        public override bool __IsIdentity => true;

        #endregion
    }
}
