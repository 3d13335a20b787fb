/*
 * Maps a tax classification, a long id with a Name, to its table; the key is not
 * database-generated, so TaxClassificationId is assigned in code.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Tenants.Entities
{
    /// <summary>
    /// The table name uses the EllanoTransact_ prefix, not Ellano_, and __TableName matches it.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("EllanoTransact_TaxClassification")]
    [Audit(false)]
    internal class TaxClassificationEntity : BaseEntity, IEntity<long>
    {
        [Key()]
        [Column("TaxClassificationId")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long __Id { get; set; }

        public string Name { get; set; }

        public string __TableName => "EllanoTransact_TaxClassification";

        /// <summary>
        /// NotMapped keeps this override out of the schema, and false matches the
        /// DatabaseGeneratedOption.None key above.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity => false;

        public string __PkColumn => "TaxClassificationId";
    }
}
