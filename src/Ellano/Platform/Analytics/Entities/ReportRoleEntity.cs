using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// The ReportRole entity
    /// </summary>
    [Table("EllanoReports_ReportRoles")]
    [Audit(false)]
    internal class ReportRoleEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the ReportRoleId column
        /// </summary>
        [Column("ReportRoleId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the RoleId column
        /// </summary>
        [Required()]
        public long RoleId { get; set; }

        /// <summary>
        /// Represents the ReportId column
        /// </summary>
        [Required()]
        public long ReportId { get; set; }

        /// <summary>
        /// Represents the ChangeReport column
        /// </summary>
        public bool ChangeReport { get; set; }

        /// <summary>
        /// Represents the ViewReport column
        /// </summary>
        public bool ViewReport { get; set; }

        /// <summary>
        /// Represents the ExcludeViewReport column
        /// </summary>
        public bool ExcludeViewReport { get; set; }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Represents the PK column
        /// </summary>
        public string __PkColumn
        {
            // Must match the Column attribute on __Id.
            get
            {
                return "ReportRoleId";
            }
        }

        //Represents the database table name
        public string __TableName
        {
            get
            {
                // The name returned here is what callers that use this property work with.
                return "ellanoanalytics_reportroles";
            }
        }
        #endregion
    }
}
