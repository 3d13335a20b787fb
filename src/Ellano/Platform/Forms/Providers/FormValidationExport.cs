/*
 * Describes a form-level validation for export: its name, the forms it applies to, the error
 * message, and numeric execution, form and validation type ids. It nests per-property settings and
 * can reference a report by unique id and full request, a static filter, or a method provider and
 * method name with parameters.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{
    public class FormValidationExport : BaseProvider
    {
        public string FormValidationName { get; set; }
        public string FormUniqueIds { get; set; }
        public string ErrorMessage { get; set; }
        public int ExecutionTypeId { get; set; }
        public int FormTypeId { get; set; }
        public int ValidationTypeId { get; set; }       
        public List<ValidationSettingExport> ValidationSettings { get; set; }
        public string ReportUniqueId { get; set; }
        public string StaticFilter { get; set; }
        public string SystemName { get; set; }
        public string MethodProviderUniqueId { get; set; }
        public string MethodName { get; set; }
        public string Parameters { get; set; }
        public Ellano.Platform.Analytics.Providers.Report ReportRequest { get; set; }

    }
}
