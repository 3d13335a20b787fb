/*
 * Maps one widget layout row: a required name and configuration page URL, plus an optional unique
 * name, an image and a WidgetLayoutTypeId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("EllanoNavigation_WidgetLayouts")]
    [Audit(false)]
    internal class WidgetLayoutEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is the identity key in column WidgetLayoutId, generated by the database on insert.
        /// </summary>
        [Column("WidgetLayoutId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string WidgetLayoutName { get; set; }
        [Required]
        public string ConfigPageUrl { get; set; }
        public string UniqueName { get; set; }
        public string ImageUrl { get; set; }
        public long WidgetLayoutTypeId { get; set; }

        /// <summary>
        /// __PkColumn names the same column as the Column attribute on __Id.
        /// </summary>
        public string __PkColumn => "WidgetLayoutId";
        public string __TableName => "Ellano_WidgetLayouts";
    }
}
