/*
 * Describes one setting of a form validation for export. It names the validation and its execution
 * type, and refers to one or two form properties on one or two forms by unique id. It can also add
 * an info property, a report column, a comparison operator, an error message and validation text.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{
    public class ValidationSettingExport : BaseProvider
    {      
        public string FormValidationName { get; set; }
        public int ExecutionTypeId { get; set; }
        public string FormPropertyUniqueId { get; set; }
        public string FormUniqueId { get; set; }
        public string FormPropertyUniqueId2 { get; set; }
        public string FormUniqueId2 { get; set; }      
        public string InfoPropertyName { get; set; }
        public string ReportColumnUniqueId { get; set; }
        public string ExpOperator { get; set; }
        public string ErrorMessage { get; set; }
        public string ValidationText {get;set;}
    }

}
