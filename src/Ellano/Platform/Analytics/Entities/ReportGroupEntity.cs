using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents ReportGroup entity
    /// </summary>
    [Table("EllanoReports_ReportGroup")]
    [Audit(false)]
    [Serializable]
    internal class ReportGroupEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the ReportGroupId
        /// </summary>
        [Key]
        [Column("ReportGroupId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the GroupName
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Represents the IsInternalGroup
        /// </summary>
        public bool IsInternalGroup { get; set; }

        /// <summary>
        /// Represents the ReportGroupIndex
        /// </summary>
        public int ReportGroupIndex { get; set; }

        /// <summary>
        /// Represents the ParentGroupId
        /// </summary>
        public long ParentGroupId { get; set; }

        /// <summary>
        /// Represents the DisplayName
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Represents the RecursiveParentName
        /// </summary>
        public string RecursiveParentName { get; set; }

        /// <summary>
        /// Represents the EnableFolder
        /// </summary>
        public bool EnableFolder { get; set; }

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
                return "ReportGroupId";
            }
        }

        /// <summary>
        /// Represents the database table name
        /// </summary>
        public string __TableName
        {
            // The name returned here is what callers that use this property work with.
            get
            {
                return "EllanoAnalytics_ReportGroups";
            }
        }
        #endregion
    }
}
