/*
 * Describes a named status in Ellano_Status, keyed by an int StatusId rather than a long.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Entities
{
    [Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("Ellano_Status")]
    [Audit(false)]
    internal class StatusEntity : BaseEntity, IEntity<int>
    {
        [Key()]
        [Column("StatusId")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int __Id { get; set; }

        [Required]
        public string StatusName { get; set; }

        public string __PkColumn => "StatusId";

        public string __TableName => "Ellano_Status";

        /// <summary>
        /// Since the key uses DatabaseGeneratedOption.None, __IsIdentity reports false and StatusId
        /// must be set before insert; NotMapped keeps this flag from becoming a column.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity => false;
    }
}
