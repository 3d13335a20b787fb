/*
 * Holds one log record for Ellano_Log: a type id, provider key, unique id, message and the long
 * values Latd and Lgtd, all marked Required, under a database-generated long key.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Tenants.Entities
{
    [Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("Ellano_Log")]
    [Audit(false)]
    internal class LogEntity :
        BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key is stored in a column named Thread, the same name __PkColumn returns, so the two
        /// must change together.
        /// </summary>
        [Column("Thread")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public int LogTypeId { get; set; }

        [Required]
        public string ProviderKey { get; set; }

        [Required]
        public string UniqueId { get; set; }

        [Required]
        public string Message { get; set; }

        [Required]
        public long Latd { get; set; }

        [Required]
        public long Lgtd { get; set; }

        public string __PkColumn => "Thread";

        public string __TableName => "Ellano_Log";
    }
}
