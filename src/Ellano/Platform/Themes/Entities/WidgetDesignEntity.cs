/*
 * Maps one widget design in ellano_widgetdesigns. Each design has a required name and HTML URL,
 * and holds a WidgetLayoutId, script path and script text, an image, a unique name and default
 * settings as a string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("ellano_widgetdesigns")]
    [Audit(false)]
    internal class WidgetDesignEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is the identity key in column WidgetDesignId, assigned by the database on insert.
        /// </summary>
        [Column("WidgetDesignId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string WidgetDesignName { get; set; }
        [Required]
        public string HtmlUrl { get; set; }
        public long WidgetLayoutId { get; set; }
        /// <summary>
        /// JsPath and Js are separate strings: one holds a path and the other holds script text.
        /// Neither is Required, so either may be null.
        /// </summary>
        public string JsPath { get; set; } 
        public string Js { get; set; } 
        public string ImageUrl { get; set; }
        public string UniqueName { get; set; }
        /// <summary>
        /// DefaultSettings is kept as one undivided string. Any structure inside it is left to the
        /// code that reads it.
        /// </summary>
        public string DefaultSettings { get; set; }

        public string __PkColumn => "WidgetDesignId";
        public string __TableName => "Ellano_WidgetDesigns";
    }
}
