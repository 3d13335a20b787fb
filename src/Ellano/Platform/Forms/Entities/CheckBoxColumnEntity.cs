/*
 * Stores one check box option of a doc property or form property in EllanoForms_CheckBoxColumns,
 * keyed by CheckBoxColumnId. ColumnText and ColumnValue hold the option's text and value,
 * IndexNumber holds an ordering number, and the IsMultiple and IsSwitch flags describe the
 * control.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class CheckBoxColumnEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long DocPropertyId { get; set; }

        public string ColumnText { get; set; }

        public string ColumnValue { get; set; }

        public long ControlId { get; set; }

        public long IndexNumber { get; set; }

        public bool IsMultiple { get; set; }

        public bool IsSwitch { get; set; }

        public long FormPropertyId { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoForms_CheckBoxColumns";
            }
        }

        public string __PkColumn
        {
            get { return "CheckBoxColumnId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
