/*
 * Holds a tenant's configuration row in Ellano_Tenants: a parent link, default language and
 * currency, URLs, short code and name, timezone offset, date and time format ids, distance and
 * interval settings, a file provider and three flags. The TenantId key is assigned in code, not
 * generated, and __IsIdentity reports false to match.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Entities
{
    [Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("Ellano_Tenants")]
    [Audit(false)]
    internal class TenantEntity : BaseEntity, IEntity<long>
    {
        [Key()]
        [Column("TenantId")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long __Id { get; set; }

        /// <summary>
        /// ParentId is a non-nullable long, so a row whose parent is never set reads 0 rather than
        /// null.
        /// </summary>
        public long ParentId { get; set; }

        public long DefaultLanguageId { get; set; }

        public long DefaultCurrencyId { get; set; }

        public string CmsUrl { get; set; }

        public string ShortCode { get; set; }

        public string TenantName { get; set; }

        public int TimezoneOffset { get; set; }

        public int DateFormatId { get; set; }

        public int TimeFormatId { get; set; }

        public int Distance { get; set; }

        public int TimeInterval { get; set; }

        public int IntervalType { get; set; }

        public string ContactGroup { get; set; }

        public long FileProviderId { get; set; }

        /// <summary>
        /// These flags are plain bools, so a newly constructed entity starts with all three false.
        /// </summary>
        public bool IsConfigured { get; set; }

        public bool IsLoggedIn { get; set; }

        public bool IsChatAppEnabled { get; set; }

        public string AppUrl { get; set; }

        public string AssetUrl { get; set; }

        public string __PkColumn => "TenantId";

        public string __TableName => "Ellano_Tenants";

        [NotMapped]
        public override bool __IsIdentity => false;
    }
}
