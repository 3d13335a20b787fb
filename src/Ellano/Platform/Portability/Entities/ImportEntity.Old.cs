/*
 * Maps one import run in EllanoPortable_Imports: the import and actual file paths, the provider
 * and branch it belongs to, a status id, and counts of imported and failed records.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_Imports")]
    [Audit(false)]
    internal class ImportEntity : BaseEntity, IEntity<long>, IEntity
    {
        #region Properties

        [Column("ImportId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public string ImportFilePath { get; set; }
        [Required]
        public string ActualPath { get; set; }
        [Required]
        public long PortabilityProviderId { get; set; }
        [Required]
        public long BranchId { get; set; }

        /// <summary>
        /// The status is kept as a plain int id, and nothing in this class limits it to a known set
        /// of values.
        /// </summary>
        [Required]
        public int ImportStatusId { get; set; }

        /// <summary>
        /// Neither count is marked Required, so each defaults to 0 until it is set.
        /// </summary>
        public int ImportedCount { get; set; }
        public int ErrorCount { get; set; }

        #endregion

        #region IEntity
        public string __PkColumn => "ImportId";
        public string __TableName => "EllanoPortable_Imports";
        #endregion
    }
}
