/*
 * Maps rows of Ellano_AppWidgetProviders, each linking an app's unique id to a widget id and an
 * installed app id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Extensions.Apps.Entities
{
    [Table("Ellano_AppWidgetProviders")]
    [Audit(false)]
    internal class AppWidgetProviderEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key is exposed as __Id but stored in the AppWidgetProviderId column, with its value
        /// generated by the database.
        /// </summary>
        [Column("AppWidgetProviderId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public string AppUniqueId { get; set; }

        [Required]
        public long WidgetId { get; set; }

        /// <summary>
        /// Not marked Required, but as a non-nullable long it defaults to 0 when unset.
        /// </summary>
        public long InstalledAppId { get; set; }
        /// <summary>
        /// These strings repeat the column and table names in the attributes, so a rename must
        /// change both.
        /// </summary>
        public string __PkColumn => "AppWidgetProviderId";
        public string __TableName => "Ellano_AppWidgetProviders";
    }
}
