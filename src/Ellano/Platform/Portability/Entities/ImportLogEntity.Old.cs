/*
 * Maps one log entry of an import to EllanoPortable_ImportLogs, linked to the import by ImportId,
 * with a count, an error count, required notes, a source line number and a log type id.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ImportLogs")]
    [Audit(false)]
    internal class ImportLogEntity : BaseEntity, IEntity<long>, IEntity
    {
        #region Properties
        [Column("ImportLogId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long ImportId { get; set; }
        [Required]
        public int Count { get; set; }
        public int ErrorCount { get; set; }
        [Required]
        public string Notes { get; set; }
        /// <summary>
        /// LineNumber and LogTypeId are not marked Required, so they stay 0 when they are not set.
        /// </summary>
        public int LineNumber { get; set; }
        public int LogTypeId { get; set; }

        #endregion

        #region IEntity
        public string __PkColumn => "ImportLogId";
        public string __TableName => "EllanoPortable_ImportLogs";
        #endregion
    }

}
