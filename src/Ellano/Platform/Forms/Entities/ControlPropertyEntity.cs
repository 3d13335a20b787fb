/*
 * Keeps one named property with its default value for a control, stored in
 * EllanoForms_ControlProperties under ControlPropertyId. ControlId links the row to a control,
 * whose own table uses ControlId as its key.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class ControlPropertyEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long ControlId { get; set; }

        public string PropertyName { get; set; }

        public string DefaultValue { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoForms_ControlProperties";
            }
        }

        public string __PkColumn
        {
            get { return "ControlPropertyId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
