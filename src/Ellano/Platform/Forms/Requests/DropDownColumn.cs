/*
 * Configures one column of a drop-down control bound to a document property. It records which
 * column supplies the text and which the value, the column's number and index, its link to a
 * parent drop-down property, and the report that feeds it.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    /// <summary>
    /// This class has no base class, so it carries none of the BaseRequest members that the request
    /// types around it share.
    /// </summary>
    public class DropDownColumn
    {
        public long DropDownColumnId { get; set; }
        public long DocPropertyId { get; set; }
        public string ColumnText { get; set; }
        public string ColumnValue { get; set; }
        public int ColumnNumber { get; set; }
        public long ControlId { get; set; }
        public long DropDownParentId { get; set; }
        public long IndexNumber { get; set; }
        public long ParentDocPropertyId { get; set; }
        public string ParentDocPropertyName { get; set; }
        public string ChildDocPropertyName { get; set; }
        public bool IsParent { get; set; }
        public string ControlName { get; set; }
        public string ParentDropDownColumnName { get; set; }
        public long ReportId { get; set; }
        public string ReportUniqueId { get; set; }
        public string ControlUniqueId { get; set; }
        /// <summary>
        /// Can carry the full report definition alongside ReportId and ReportUniqueId.
        /// </summary>
        public Report ReportRequest { get; set; }
        public bool EnableSelectOption { get; set; }
        public long FormPropertyId { get; set; }

    }
}
