using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A pattern check on a field, in EllanoForms_Validations keyed by ValidationId. Not audited.
    /// </summary>
    [Audit(false)]
    public class ValidationEntity:BaseEntity, IEntity<Int64>
    {
        public Int64 __Id { get; set; }
        public string ValidationType { get; set; }
        /// <summary>
        /// Pattern text, with ErrorMessage shown when a value fails it.
        /// </summary>
        public string RegularExp { get; set; }
        public string ErrorMessage { get; set; }
        public Int64 FormPropertyId { get; set; }

        #region Abstract Methods
        public string __PkColumn => "ValidationId";
        public string __TableName => "EllanoForms_Validations";

        #endregion
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
