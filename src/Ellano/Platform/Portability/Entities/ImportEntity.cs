/*
 * Maps one row of EllanoPortable_Imports: an import's two file paths, provider, branch and status,
 * plus counts of imported rows and errors.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

// ncrunch: rdi off
namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_Imports")]
    [Audit(false)]
    internal class ImportEntity : BaseEntity, IEntity<long>
    {

        #region __Generated

#pragma warning disable 1591, 0169, 0414, 0649

        [Column("ImportId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// Required strings reject null and, by default, empty or whitespace values.
        /// </summary>
        [Required]
        public string ImportFilePath { get; set; }
        [Required]
        public string ActualPath { get; set; }
        [Required]
        public long PortabilityProviderId { get; set; }
        [Required]
        public long BranchId { get; set; }
        [Required]
        public int ImportStatusId { get; set; }
        /// <summary>
        /// The counts carry no Required attribute and start at zero on a new instance.
        /// </summary>
        public int ImportedCount { get; set; }
        public int ErrorCount { get; set; }
        public int ChildTenantsErrorCount { get; set; }

        /// <summary>
        /// Keep equal to the Table and key Column attribute names.
        /// </summary>
        public string __PkColumn { get { return "ImportId"; } }
        public string __TableName { get { return "EllanoPortable_Imports"; } }

        #endregion
    }
}
