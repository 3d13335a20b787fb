/*
 * Maps one row of ellano_widgetroles, which links a role to a portlet widget, with a flag marking
 * the link as an exclusion.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("ellano_widgetroles")]
    [Audit(false)]
    internal class WidgetRoleEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is the identity key in column WidgetRoleId, assigned on insert.
        /// </summary>
        [Column("WidgetRoleId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long RoleId { get; set; }
        [Required]
        public long PortletWidgetId { get; set; }
        /// <summary>
        /// IsExclude defaults to false, so a row that does not set it is stored with the flag off.
        /// </summary>
        public bool IsExclude { get; set; }
        public string __PkColumn => "WidgetRoleId";
        public string __TableName => "ellano_widgetroles";
    }
}
