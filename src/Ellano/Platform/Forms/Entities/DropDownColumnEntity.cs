/*
 * Stores one option column of a drop-down control in EllanoForms_DropDownColumns under
 * DropDownColumnId. Each row holds ColumnText and ColumnValue strings, a ReportId, a ColumnNumber
 * and two parent links, DropDownParentId and ParentDocPropertyId. It sits alongside the doc
 * property, form property and control it belongs to, with EnableSelectOption as a plain flag.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class DropDownColumnEntity : BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long DocPropertyId { get; set; }

        public string ColumnText { get; set; }

        public string ColumnValue { get; set; }

        public long ControlId { get; set; }

        public long IndexNumber { get; set; }

        public long DropDownParentId { get; set; }

        public long ReportId { get; set; }

        public long ParentDocPropertyId { get; set; }

        public int ColumnNumber { get; set; }

        public bool EnableSelectOption { get; set; }

        public long FormPropertyId { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoForms_DropDownColumns";
            }
        }

        public string __PkColumn
        {
            get { return "DropDownColumnId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
