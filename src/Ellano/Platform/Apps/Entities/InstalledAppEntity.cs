/*
 * Maps one row of the ellano_installedapps table to an object through data annotations, with a
 * database-generated long key in the InstalledAppId column, and implements IEntity<long>. The
 * class is internal, so only code in its own assembly can use it, unlike the public
 * AppConfigurationEntity. Value-type properties cannot be null, so an unset one holds 0 or false,
 * while an unset string holds null.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    /// <summary>
    /// Serializable marks the type for .NET runtime serialization, and the table name given here
    /// must match __TableName below.
    /// </summary>
    [Serializable]
    [Table("ellano_installedapps")]
    [Audit(false)]
    internal class InstalledAppEntity : BaseEntity, IEntity<long>
    {
        ///<summary>
        /// APPID
        ///</summary>
        [Column("InstalledAppId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// Under its default settings, Required rejects a null, empty or whitespace-only title.
        /// </summary>
        [Required]

        public string AppTitle { get; set; }

        public string Description { get; set; }
        [Required]

        public string AppColor { get; set; }
        /// <summary>
        /// AppIndex is an int, so Required accepts every value, 0 included.
        /// </summary>
        [Required]

        public int AppIndex { get; set; }

        public string RefId { get; set; }

        public bool IsDynamic { get; set; }

        public long ParentAppId { get; set; }

        public long AppGroupId { get; set; }

        public long ReportId { get; set; }

        public string DefaultWidgetTemplateText { get; set; }

        public string DefaultWidgetParameters { get; set; }

        public long AppKeyId { get; set; }

        public string UniqueId { get; set; }

        public string IconName { get; set; }

        public long ModuleId { get; set; }

        public int AppProviderTypeId { get; set; }

        public bool Wishlist { get; set; }

        public string ViewRoleSetting { get; set; }

        public bool IsDuplicate { get; set; }

        public long DuplicateId { get; set; }

        public string AppVersion { get; set; }

        public long AppPermissionId { get; set; }

        public bool EnableStage { get; set; }

        public long DefaultDoctypeId { get; set; }

        public string ImageUrl { get; set; }

        public string DisplayText { get; set; }

        public string ReverseText { get; set; }

        public string RoleIds { get; set; }

        public bool IsSystemLock { get; set; }

        public long LockAppliedOn { get; set; }

        public bool IsSyncEnabled { get; set; }

        public bool EnableSeriesExport { get; set; }

        public bool EnablePermissionsExport { get; set; }

        public int AppTypeId { get; set; }

        public string VersionFilePath { get; set; }

        public bool IsUpdateAvailable { get; set; }

        public string ProviderType { get; set; }

        public string SvgIconUrl { get; set; }

        public int DisplayIndex { get; set; }

        public bool IsPublic { get; set; }

        public bool EnableBackwardStage { get; set; }

        /// <summary>
        /// These strings repeat the Column and Table attribute values, so changing one without the
        /// other leaves them out of step.
        /// </summary>
        public string __PkColumn => "InstalledAppId";
        public string __TableName => "ellano_installedapps";
    }
}
