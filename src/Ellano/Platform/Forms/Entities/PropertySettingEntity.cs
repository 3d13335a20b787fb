using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// One setting value for a form field, stored in EllanoForms_PropertySettings keyed by
    /// PropertySettingId. Not audited.
    /// </summary>
    [Audit(false)]
    public class PropertySettingEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        public Int64 FormPropertyId { get; set; }
        public Int64 ControlPropertyId { get; set; }
        /// <summary>
        /// The value is kept as text whatever the setting's type.
        /// </summary>
        public string Value { get; set; }
        #endregion

        #region Implemented Abstract Classes
        public string __TableName => "EllanoForms_PropertySettings";
        public string __PkColumn => "PropertySettingId";
        #endregion

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
