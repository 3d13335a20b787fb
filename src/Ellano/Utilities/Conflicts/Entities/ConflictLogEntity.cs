/*
 * Maps one row of EllanoUtilities_ConflictsLog, which records one run of a check with its count
 * and the threshold and type that applied. ConflictId is required and is the column the
 * ConflictLog query joins on to reach the check's settings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Utilities.Conflicts.Entities
{
    [Table("EllanoUtilities_ConflictsLog")]
    [Serializable]
    internal class ConflictLogEntity : BaseEntity, IEntity<long>
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("ConflictLogId")]
        public long __Id { get; set; }

        [Required]
        public long ConflictId { get; set; }

        public long Count { get; set; }

        public string ConflictType { get; set; }

        public long ReportId { get; set; }

        public long ThresoldLevel { get; set; }

        public bool IsExecuteInAllDistributors { get; set; }

        public long CountReportId { get; set; }

        public long DataReportId { get; set; }

        public bool IsComparison { get; set; }

        public ConflictLogEntity() : base()
        {
        }

        /// <summary>
        /// These repeat the Column and Table attribute values and must change along with them.
        /// </summary>
        public string __PkColumn => "ConflictLogId";

        public string __TableName => "EllanoUtilities_ConflictsLog";
    }
}
