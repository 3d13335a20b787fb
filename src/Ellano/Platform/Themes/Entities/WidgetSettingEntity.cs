/*
 * Maps one widget setting definition in Ellano_WidgetSettings: the widget it belongs to, the
 * setting name, display text, value and whether it is required.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("Ellano_WidgetSettings")]
    [Audit(false)]
    internal class WidgetSettingEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is the identity key in column WidgetSettingId, generated by the database on insert.
        /// </summary>
        [Column("WidgetSettingId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public long WidgetId { get; set; }
        public string SettingName { get; set; }
        public string DisplayText { get; set; }
        public string SettingValue { get; set; }
        /// <summary>
        /// IsRequired is a stored flag on the row. It is not a validation attribute on this class.
        /// </summary>
        public bool IsRequired { get; set; }
        public string __PkColumn => "WidgetSettingId";
        public string __TableName => "Ellano_WidgetSettings";
    }
}
