/*
 * Maps one row of Ellano_StructureDesigns, which places a portlet inside a structure. It holds a
 * ParentId, a DropOrderIndex, horizontal and vertical indexes, StrctWidgetIndex, widths for mobile
 * and tab as strings, a CSS string and a carousel flag.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("Ellano_StructureDesigns")]
    [Audit(false)]
    internal class StructureDesignEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is the identity key stored in column StructureDesignId and is assigned by the
        /// database on insert.
        /// </summary>
        [Column("StructureDesignId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// StructureDesignId is a separate property from __Id. __PkColumn builds its text from this
        /// property's name with nameof, so renaming the property changes the key column name
        /// reported.
        /// </summary>
        [Required]
        public long StructureDesignId { get; set; }
        public long StructureId { get; set; }
        public long ParentId { get; set; }
        public long PortletId { get; set; }
        public long DropOrderIndex { get; set; }
        public long StructureHIndex { get; set; }
        public long StructureVIndex { get; set; }
        public long StrctWidgetIndex { get; set; }
        /// <summary>
        /// The width and CSS fields are nullable strings, so a row may hold no value for any of
        /// them.
        /// </summary>
        public string? StructureMobileWidth { get; set; }
        public string? StructureTabWidth { get; set; }
        public long InstalledAppId { get; set; }
        public string? StructureDesignName { get; set; }
        public string? StructureCss { get; set; }
        public bool IsCarouselEnabled { get; set; }
        public string __PkColumn => nameof(StructureDesignEntity.StructureDesignId);
        public string __TableName => "Ellano_StructureDesigns";
    }
}
