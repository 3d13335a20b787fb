/*
 * Maps one row of Ellano_Stages: a named, ordered stage of an installed app with a colour code, a
 * short code, a status id, role-wide view and change flags, direction flags and an optional
 * workflow link.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable()]
    [Table("Ellano_Stages")]
    [Audit(false)]
    internal class StageEntity : BaseEntity, IEntity<long>
    {
        
        [Key]
        [Column("StageId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string StageName { get; set; }
        /// <summary>
        /// StageIndex is an int ordering key. [Required] cannot catch a missing value, because 0 is
        /// a valid int.
        /// </summary>
        [Required]
        public int StageIndex { get; set; }
        public string Description { get; set; }
        [Required]
        public string ColorCode { get; set; }
        [Required]
        public string ShortCode { get; set; }
        [Required]
        public long StageStatusId { get; set; }
        [Required]
        public long InstalledAppId { get; set; }
        /// <summary>
        /// ViewAll and ChangeAll are stored beside the per-role rows in ellano_stageroles.
        /// </summary>
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public int SuccessPercentage { get; set; }
        public int ReasonMandatory { get; set; }
        public bool IsForward { get; set; }
        public bool IsBackward { get; set; }
        public bool IsDefault { get; set; }

        /// <summary>
        /// Nullable, so a stage may have no workflow. FormId below is not nullable and reads 0 when
        /// unset.
        /// </summary>
        public Nullable<long> WorkFlowId { get; set; }

        public string StageUpdatedTable { get; set; }

        public long FormId { get; set; }

        /// <summary>
        /// These flags and counts carry no validation attributes, so any int, including a negative
        /// one, is accepted for OverDue.
        /// </summary>
        public bool DefaultForAll { get; set; }
        public bool IsConclusive { get; set; }
        public int OverDue { get; set; }

        public string __TableName => "Ellano_Stages";
        public string __PkColumn => "StageId";
        public bool IsTransient() { return false; }
    }
}
