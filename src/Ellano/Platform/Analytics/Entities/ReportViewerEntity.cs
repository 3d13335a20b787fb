using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents PortletWidget_Reports entity
    /// </summary>
    [Serializable]
    [Table("EllanoReports_PortletWidgetReports")]
    [Audit(false)]
    internal class ReportViewerEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the column PortletWidgetReportId
        /// </summary>
        [Column("PortletWidgetReportId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the column PortletWidgetId
        /// </summary>
        public long PortletWidgetId { get; set; }

        /// <summary>
        /// Represents the column ReportId
        /// </summary>
        public long ReportId { get; set; }
        #endregion

        #region "Public Methods"

        /// <summary>
        /// Represents the database table name
        /// </summary>
        public string __TableName
        {
            // Must match the Table attribute. Each row links one portlet widget to one report.
            get
            {
                return "EllanoReports_PortletWidgetReports";
            }
        }

        /// <summary>
        /// Represents the PK column
        /// </summary>
        public string __PkColumn
        {
            // Must match the Column attribute on __Id.
            get
            {
                return "PortletWidgetReportId";
            }
        }
        #endregion
    }
}
