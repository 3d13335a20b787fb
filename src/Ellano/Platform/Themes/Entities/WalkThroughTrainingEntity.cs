/*
 * Maps one Ellano_Walkthrough_Training row, which records a training entry against a required
 * walkthrough id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("Ellano_Walkthrough_Training")]
    [Audit(false)]
    internal class WalkThroughTrainingEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is stored in column TrainingId and generated by the database on insert. __PkColumn
        /// names the same column.
        /// </summary>
        [Column("TrainingId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long WalkthroughId { get; set; }
        public string __PkColumn => "TrainingId";
        public string __TableName => "Ellano_Walkthrough_Training";
    }
}
