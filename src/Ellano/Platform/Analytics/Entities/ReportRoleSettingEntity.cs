/*
 * Maps one row of ellanoanalytics_reportrolesettings, keyed by a database-generated long named
 * ReportRoleSettingId, and carries three long ids that are non-nullable and read 0 when unset.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents Reports_ReportRoleSetting entity
    /// </summary>
    [Serializable]
    [Table("ellanoanalytics_reportrolesettings")]
    [Audit(false)]
    internal class ReportRoleSettingEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the column ReportRoleSettingId 
        /// </summary>
        [Key]
        [Column("ReportRoleSettingId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the column ReportId 
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Has no [Required] or [Column] attribute, so it maps by convention to a column named
        /// InstalledAppId.
        /// </summary>
        public long InstalledAppId { get; set; }

        public long AppPermissionId { get; set; }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Must match the [Table] attribute above; the string is written out again rather than read
        /// from it.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "ellanoanalytics_reportrolesettings";
            }
        }

        /// <summary>
        /// The PkColumn
        /// </summary>
        public string __PkColumn
        {
            // Returns the same name as the [Column] on __Id.
            get
            {
                return "ReportRoleSettingId";
            }
        }

        #endregion
    }
}
