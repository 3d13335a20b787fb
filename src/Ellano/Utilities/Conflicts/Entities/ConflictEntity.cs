/*
 * Maps one row of EllanoUtilities_Conflicts, a stored check with its report, threshold, schedule
 * and notification settings, for the data layer through BaseEntity and IEntity<long>. The key is
 * held in __Id but stored in column ConflictId, and the database fills it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Utilities.Conflicts.Entities
{
    [Table("EllanoUtilities_Conflicts")]
    [Serializable]
    internal class ConflictEntity: BaseEntity, IEntity<long>
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("ConflictId")]
        public long __Id { get; set; }

        [Required]
        public string ConflictName { get; set; }

        public long ReportId { get; set; }

        public string Description { get; set; }

        public string Roles { get; set; }

        public bool IsMandatory { get; set; }

        public bool IsSMS { get; set; }

        public bool IsEmail { get; set; }

        /// <summary>
        /// Spelled ThresoldLevel here and thresoldlevel in the Conflict and ConflictLog queries, so
        /// keep the spellings together when changing either one.
        /// </summary>
        public long ThresoldLevel { get; set; }

        public DateTime RecurringDate { get; set; }

        public string ConflictType { get; set; }

        public string TenureType { get; set; }

        public int TenureValue { get; set; }

        public DateTime NextRunDate { get; set; }

        public long ConflictLogId { get; set; }

        public long OverallCount { get; set; }

        public string Code { get; set; }

        public long SeriesId { get; set; }

        public ConflictEntity() : base()
        {
        }

        /// <summary>
        /// __PkColumn and __TableName repeat the Column and Table attribute values as strings, so a
        /// rename must change both places.
        /// </summary>
        public string __PkColumn => "ConflictId";

        public string __TableName => "EllanoUtilities_Conflicts";
    }
}
