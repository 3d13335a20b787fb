using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents Report entity
    /// </summary>
    [Table("ellanoanalytics_reports")]
    [Audit(false)]
    [Serializable]
    internal class ReportEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the ReportId
        /// </summary>
        [Column("ReportId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the ReportName
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Represents the DisplayName
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Represents the ConnectedApps
        /// </summary>
        public string ConnectedApps { get; set; }

        /// <summary>
        /// Represents the Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Represents the DataListId
        /// </summary>
        public long DataListId { get; set; }

        /// <summary>
        /// Represents the ReportTypeId
        /// </summary>
        public int ReportTypeId { get; set; }

        /// <summary>
        /// Represents the ReportGroupId
        /// </summary>
        public long ReportGroupId { get; set; }

        /// <summary>
        /// Represents the StaticFilter
        /// </summary>
        public string StaticFilter { get; set; }

        /// <summary>
        /// Represents the ReportQuery
        /// </summary>
        public string ReportQuery { get; set; }

        /// <summary>
        /// Represents the SortColumns
        /// </summary>
        public string SortColumns { get; set; }

        /// <summary>
        /// Represents the ChartTypeId
        /// </summary>
        public int ChartTypeId { get; set; }

        /// <summary>
        /// Represents the ViewerTypeId
        /// </summary>
        public long ViewerTypeId { get; set; }

        /// <summary>
        /// Represents the ViewerId
        /// </summary>
        public long ViewerId { get; set; }

        /// <summary>
        /// Represents the OnClick
        /// </summary>
        public string OnClick { get; set; }

        /// <summary>
        /// Represents the InstalledAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Represents the IsNotification
        /// </summary>
        public bool IsNotification { get; set; }

        /// <summary>
        /// Represents the Parameters
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// Represents the SearchColumns
        /// </summary>
        public string SearchColumns { get; set; }

        /// <summary>
        /// Represents the IsInternalReport
        /// </summary>
        public bool IsInternalReport { get; set; }

        /// <summary>
        /// Represents the TopRecords
        /// </summary>
        public int TopRecords { get; set; }

        /// <summary>
        /// Represents the TableTypeId
        /// </summary>
        public int TableTypeId { get; set; }

        /// <summary>
        /// Represents the LinkReportId
        /// </summary>
        public long LinkReportId { get; set; }

        /// <summary>
        /// Represents the UniqueId
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Represents the ToolTip
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Represents the IsLegend
        /// </summary>
        public bool IsLegend { get; set; }

        /// <summary>
        /// Represents the LegendTypeId
        /// </summary>
        public int LegendTypeId { get; set; }

        /// <summary>
        /// Represents the ReportJson
        /// </summary>
        public string ReportJson { get; set; }

        /// <summary>
        /// Represents the PivotValue
        /// </summary>
        public long PivotValue { get; set; }

        /// <summary>
        /// Represents the IsPivotTree
        /// </summary>
        public bool IsPivotTree { get; set; }

        /// <summary>
        /// Represents the ViewAll
        /// </summary>
        public bool ViewAll { get; set; }

        /// <summary>
        /// Represents the ChangeAll
        /// </summary>
        public bool ChangeAll { get; set; }

        /// <summary>
        /// Represents the IsEnableCount
        /// </summary>
        public bool IsEnableCount { get; set; }

        /// <summary>
        /// Represents the DesktopViewerId
        /// </summary>
        public long DesktopViewerId { get; set; }

        /// <summary>
        /// Represents the MobileViewerId
        /// </summary>
        public long MobileViewerId { get; set; }

        /// <summary>
        /// Represents the IsEnableGlobalDatepicker
        /// </summary>
        public bool IsEnableGlobalDatepicker { get; set; }

        /// <summary>
        /// Represents the PaletteId
        /// </summary>
        public long PaletteId { get; set; }

        /// <summary>
        /// These are integer type codes. Keep them in step with the readers that interpret them.
        /// </summary>
        public int ColorAppliedTypeId { get; set; }

        public int PivotTypeId { get; set; }

        public string TimeInterval { get; set; }

        public bool IsTreeExpand { get; set; }

        public int ReportIndex { get; set; }

        public string ConnectedReports { get; set; }

        public int LegendTitleTypeId { get; set; }

        public bool EnablePivotTableConfig { get; set; }

        public bool IsLinkReport { get; set; }

        /// <summary>
        /// Js holds script text that is stored together with the report.
        /// </summary>
        public string Js { get; set; }

        public bool PinDynamicFilters { get; set; }

        public bool IsDataLabel { get; set; }

        public bool IsTooltipHeader { get; set; }

        public bool ShowDataListColsOnDynFil { get; set; }

        /// <summary>
        /// TickLabelLength caps the length of chart axis labels.
        /// </summary>
        public int TickLabelLength { get; set; }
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
                return "ReportId";
            }
        }

        /// <summary>
        /// Represents the database table name
        /// </summary>
        public string __TableName
        {
            get
            {
                return "ellanoanalytics_reports";
            }
        }

        /// <summary>
        /// StageId and StageUpdatedDate are persisted like the other properties even though they
        /// sit in the methods region. Moving them does not change the mapping.
        /// </summary>
        public long StageId { get; set; }

        public DateTime StageUpdatedDate { get; set; }
        #endregion
    }
}
