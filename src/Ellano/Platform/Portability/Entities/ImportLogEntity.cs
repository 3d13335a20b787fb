/*
 * Maps one log line of an import in EllanoPortable_ImportLogs, with counts, notes, a line number
 * and a log type id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

// ncrunch: rdi off
namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ImportLogs")]
    [Audit(false)]
    internal class ImportLogEntity : BaseEntity, IEntity<long>
    {

        #region __Generated

#pragma warning disable 1591, 0169, 0414, 0649

        [Column("ImportLogId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// ImportId has the name and type of the key column of EllanoPortable_Imports.
        /// </summary>
        [Required]
        public long ImportId { get; set; }
        [Required]
        public int Count { get; set; }
        public int ErrorCount { get; set; }
        [Required]
        public string Notes { get; set; }
        /// <summary>
        /// LineNumber and LogTypeId are optional and default to zero.
        /// </summary>
        public int LineNumber { get; set; }
        public int LogTypeId { get; set; }

        /// <summary>
        /// Keep equal to the Table and key Column attribute names.
        /// </summary>
        public string __PkColumn { get { return "ImportLogId"; } }
        public string __TableName { get { return "EllanoPortable_ImportLogs"; } }

        #endregion
    }
}
