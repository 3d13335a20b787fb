/*
 * Describes one condition of a form validation rule. It links the condition to the rule by
 * FormValidationId and to one or two form properties, and holds an operator, a report column and
 * message text. It has no behaviour.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// One condition of a form validation rule, in EllanoForms_ValidationSettings keyed by
    /// ValidationSettingId. Not audited.
    /// </summary>
    [Audit(false)]
    public class ValidationSettingEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        /// <summary>
        /// Has the same name as FormValidationEntity's key column and the same Int64 type as its
        /// __Id.
        /// </summary>
        public Int64 FormValidationId { get; set; }
        public Int32 ExecutionTypeId { get; set; }
        public Int64 FormPropertyId { get; set; }
        /// <summary>
        /// A second property id beside FormPropertyId; both default to 0 on a new instance.
        /// </summary>
        public Int64 FormPropertyId2 { get; set; }
        public string InfoPropertyName { get; set; }
        public Int64 ReportColumnId { get; set; }
        public string ExpOperator { get; set; }
        public string ErrorMessage { get; set; }
        public string ValidationText { get; set; }
        #endregion
        #region Abstract Class Implemetation
        public string __PkColumn => "ValidationSettingId";

        public string __TableName => "EllanoForms_ValidationSettings";

        #endregion

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
