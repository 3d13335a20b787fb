/*
 * Maps one row of Ellano_WidgetStages, which pairs a required Widget_StageId with a required
 * PortletWidgetId.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Themes.Entities
{
    [Table("Ellano_WidgetStages")]
    [Audit(false)]
    internal class WidgetStageEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key property is __Id in column WidgetStageId. Widget_StageId below is a different,
        /// required value.
        /// </summary>
        [Column("WidgetStageId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long Widget_StageId { get; set; }
        [Required]
        public long PortletWidgetId { get; set; }
        public string __PkColumn => "WidgetStageId";
        public string __TableName => "Ellano_WidgetStages";
    }
}
