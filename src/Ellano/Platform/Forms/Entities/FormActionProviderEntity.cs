using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// One hook attached to a form, stored in EllanoForms_FormActionProviders keyed by
    /// FormActionProviderId. Not audited.
    /// </summary>
    [Audit(false)]
    public class FormActionProviderEntity : BaseEntity, IEntity<Int64>
    {
        public Int64 __Id { get; set; }
        public Int64 FormId { get; set; }
        public Int64 ActionProviderId { get; set; }
        public Int32 ActionProviderType { get; set; }
        /// <summary>
        /// Holds the provider's position among the form's hooks.
        /// </summary>
        public Int32 ActionProviderIndex { get; set; }
        /// <summary>
        /// A hook row can stay stored while switched off.
        /// </summary>
        public bool IsActive { get; set; }
        public string __TableName => "EllanoForms_FormActionProviders";
        public string __PkColumn => "FormActionProviderId";

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
