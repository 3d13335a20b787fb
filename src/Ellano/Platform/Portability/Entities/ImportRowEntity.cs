/*
 * Maps one EllanoPortable_ImportRows entry, tying a record in a table to an import; unlike most of
 * its siblings, this class is public.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

// ncrunch: rdi off
namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ImportRows")]
    [Audit(false)]
    public class ImportRowEntity : BaseEntity, IEntity<long>
    {

        #region __Generated

#pragma warning disable 1591, 0169, 0414, 0649

        [Column("ImportRowId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// TableId and RecordId are 32-bit, whereas ImportId is 64-bit.
        /// </summary>
        [Required]
        public int TableId { get; set; }
        [Required]
        public int RecordId { get; set; }
        [Required]
        public long ImportId { get; set; }

        /// <summary>
        /// Keep equal to the attribute names above.
        /// </summary>
        public string __PkColumn { get { return "ImportRowId"; } }
        public string __TableName { get { return "EllanoPortable_ImportRows"; } }

        #endregion
    }
}
