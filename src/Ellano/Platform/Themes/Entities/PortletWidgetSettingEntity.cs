/*
 * Maps one row of EllanoNavigation_PortletWidgetSettings: a SettingName and SettingValue pair kept
 * for a portlet widget, along with the WidgetId, LobId, PortalId and WidgetSettingId it carries as
 * plain ids.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("EllanoNavigation_PortletWidgetSettings")]
    [Audit(false)]
    internal class PortletWidgetSettingEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is the primary key, read from column PortletWidgetSettingId, and the database
        /// assigns it on insert, so new rows leave it unset.
        /// </summary>
        [Column("PortletWidgetSettingId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public long PortletWidgetId { get; set; }
        public long WidgetId { get; set; }
        public string? SettingName { get; set; }
        public string? SettingValue { get; set; }
        public long LobId { get; set; }
        public long PortalId { get; set; }
        public long WidgetSettingId { get; set; }
        /// <summary>
        /// These two strings repeat the Column and Table attribute names by hand, so a rename in
        /// the mapping has to be made here too.
        /// </summary>
        public string __PkColumn => "PortletWidgetSettingId";
        public string __TableName => "EllanoNavigation_PortletWidgetSettings";
    }
}
