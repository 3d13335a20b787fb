/*
 * Pairs a control with a data type as one row of the EllanoForms_DataTypeControls table, keyed by
 * DataTypeControlId. Nothing in this class stops several rows from sharing a DataTypeId or a
 * ControlId.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class DataTypeControlsEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long ControlId { get; set; }

        public long DataTypeId { get; set; }

        public string __TableName 
        {
            get
            {
                return "EllanoForms_DataTypeControls";
            }
        }

        public string __PkColumn
        {
            get { return "DataTypeControlId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
