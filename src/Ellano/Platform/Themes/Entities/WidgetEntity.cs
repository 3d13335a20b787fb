/*
 * Maps one widget definition in Ellano_Widgets. It holds the widget's name, type, format, unique
 * id and URL, its display data (icon, images, width, height and X/Y position), script, CSS and
 * custom HTML, and plain ids for its layout, design and report.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("Ellano_Widgets")]
    [Audit(false)]
    internal class WidgetEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is the identity key in column WidgetId, assigned by the database on insert.
        /// </summary>
        [Column("WidgetId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string WidgetName { get; set; }
        /// <summary>
        /// WidgetTypeId and WidgetFormatId are non-nullable ints, so a new object starts them at 0
        /// unless they are set.
        /// </summary>
        [Required]
        public int WidgetTypeId { get; set; }
        [Required]
        public int WidgetFormatId { get; set; }
        /// <summary>
        /// UniqueId is a required string, separate from the numeric key __Id.
        /// </summary>
        [Required]
        public string UniqueId { get; set; }
        public string Notes { get; set; }
        [Required]
        public string WidgetUrl { get; set; }
        public string IconName { get; set; }
        [Required]
        public int Width { get; set; }
        public string ThumbImgUrl { get; set; }
        public string ImageUrl { get; set; }
        [Required]
        public bool IsMandatory { get; set; }
        /// <summary>
        /// WidgetLayoutId, WidgetDesignId and ReportId are plain long values. No navigation
        /// property or foreign-key attribute here ties them to other entities, so a value of 0 just
        /// means it was never set.
        /// </summary>
        public long WidgetLayoutId { get; set; }
        public long WidgetDesignId { get; set; }
        public string Js { get; set; }
        /// <summary>
        /// IsFilterable is a string, not a bool, so its value is whatever text is stored and it may
        /// be null.
        /// </summary>
        public string IsFilterable { get; set; }
        public long ReportId { get; set; }
        public string Highlighter { get; set; }
        public string StaticJsPath { get; set; }
        public string Parameter { get; set; }
        public string CustomHtml { get; set; }
        /// <summary>
        /// Height, X and Y are not Required and default to 0, while Width is marked Required.
        /// </summary>
        public int Height { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public string CssProperty { get; set; }
        /// <summary>
        /// ViewAllStages is a plain bool that defaults to false on a new object.
        /// </summary>
        public bool ViewAllStages { get; set; }
        public string __PkColumn => "WidgetId";
        public string __TableName => "Ellano_Widgets";
    }
}
