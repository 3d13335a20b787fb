/*
 * Maps one row of the Ellano_AppConfigurations table to an object through data annotations, with a
 * long key that the database generates. It implements IEntity<long>. Its InstalledAppId property
 * has the same name as the key column of InstalledAppEntity.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;


namespace Ellano.Platform.Apps.Entities
{
    [Serializable]
    [Table("Ellano_AppConfigurations")]
    [Audit(false)]
    public class AppConfigurationEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id is stored in the AppConfigurationId column, and the database assigns its value on
        /// insert.
        /// </summary>
        [Column("AppConfigurationId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// Because long cannot be null, Required accepts any value here, including 0.
        /// </summary>
        [Required]

        public long InstalledAppId { get; set; }
        /// <summary>
        /// Under its default settings, Required rejects null, empty or whitespace-only strings.
        /// </summary>
        [Required]

        public string SettingName { get; set; }
        [Required]

        public string SettingUrl { get; set; }
        [Required]

        public long Permission { get; set; }

        public long LinkWidgetId { get; set; }

        public string UniqueId { get; set; }

        public int AppConfigType { get; set; }

        public string Icon { get; set; }

        public bool IsDefault { get; set; }

        public long WidgetId { get; set; }

        public string InstalledAppGuid { get; set; }

        public string JsFunction { get; set; }

        public bool Ungrouped { get; set; }

        public long PropertyIndex { get; set; }

        public int SettingUrlType { get; set; }

        public string SettingDesignHtml { get; set; }

        public string FormPrimaryColumn { get; set; }

        public string DynamicJs { get; set; }

        public string Description { get; set; }

        public long AppPermissionId { get; set; }

        public long LinkAppId { get; set; }

        public int FormSize { get; set; }

        public long LinkDashboardId { get; set; }

        public long LinkDashboardGroupId { get; set; }

        public bool ExcludeFromLock { get; set; }

        public string LinkProcName { get; set; }

        public string GroupName { get; set; }


        /// <summary>
        /// These strings repeat the Column and Table attribute values, so a rename must change both
        /// places.
        /// </summary>
        public string __PkColumn => "AppConfigurationId";

        public string __TableName => "Ellano_AppConfigurations";
    }
}
