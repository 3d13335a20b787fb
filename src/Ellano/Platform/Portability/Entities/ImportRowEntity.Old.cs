/*
 * Stores one row per imported record in EllanoPortable_ImportRows: an int table id and an int
 * record id, linked to an import by the long ImportId.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ImportRows")]
    [Audit(false)]
    public class ImportRowEntity : BaseEntity, IEntity<long>, IEntity
    {

        #region Properties

        [Column("ImportRowId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// TableId and RecordId are int, while the key and ImportId in this class are long.
        /// </summary>
        [Required] 
        public int TableId { get; set; }

        [Required]
        public int RecordId { get; set; }

        [Required]
        public long ImportId { get; set; }
        #endregion

        #region IEntity
        public string __PkColumn => "ImportRowId";
        public string __TableName => "EllanoPortable_ImportRows";
        #endregion
    }
}
