using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Grants a role access to a form, stored in EllanoForms_FormRoles keyed by FormRoleId. Not
    /// audited. Can carry its own script and save setting.
    /// </summary>
    [Audit(false)]
    public class FormRoleEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        public Int64 RoleId { get; set; }
        public Int64 FormId { get; set; }
        public Int64 AppConfigurationId { get; set; }
        public bool IsDuplicateForm { get; set; }
        public int DefaultSaveSetting { get; set; }
        public string JsText { get; set; }
        public string RefUniqueId { get; set; }

        #endregion
        #region Abstract Method Implementation
        public string __TableName => "EllanoForms_FormRoles";
        public string __PkColumn => "FormRoleId";

        #endregion

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
