/*
 * Describes one validation rule, which can name a report, a static filter, or a method provider
 * with a method name and parameters. It has no behaviour and only carries these values for the
 * data layer.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A form-level validation rule in EllanoForms_FormValidations keyed by FormValidationId. Not
    /// audited.
    /// </summary>
    [Audit(false)]
    public class FormValidationEntity : BaseEntity, IEntity<Int64>
    {
        public Int64 __Id { get; set; }
        public string FormValidationName { get; set; }
        /// <summary>
        /// FormIds is held as one string rather than as an Int64 like the other ids, and this class
        /// does not parse it.
        /// </summary>
        public string FormIds { get; set; }
        public string ErrorMessage { get; set; }
        public int ExecutionTypeId { get; set; }
        public int FormTypeId { get; set; }
        public int ValidationTypeId { get; set; }
        public Int64 ReportId { get; set; }
        public string StaticFilter { get; set; }
        public string SystemName { get; set; }
        public Int64 MethodProviderId { get; set; }
        public string MethodName { get; set; }
        public string Parameters { get; set; }
        public string __PkColumn => "FormValidationId";
        public string __TableName => "EllanoForms_FormValidations";
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
