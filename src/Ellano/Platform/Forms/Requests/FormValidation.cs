/*
 * Defines a serializable form-level validation rule. It covers which forms the rule applies to,
 * its execution and validation types, the error message to show, and either a report with a static
 * filter or a method provider, method name and parameters to call.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Requests
{
    [Serializable]
    public class FormValidation   : BaseRequest , IRequest
    {
        public long FormValidationId { get; set; }
        public string FormValidationName { get; set; }
        /// <summary>
        /// Packs several form ids into one string.
        /// </summary>
        public string FormIds { get; set; }
        public string ErrorMessage { get; set; }
        public int ExecutionTypeId { get; set; }
        public int FormTypeId { get; set; }

        public long ReportId { get; set; }

        public string StaticFilter { get; set; }
        public int ValidationTypeId { get; set; }
        public string SystemName { get; set; }
        public long MethodProviderId { get; set; }
        public string MethodName { get; set; }
        public string Parameters { get; set; }
        public List<ValidationSetting> ValidationSettings { get; set; }

        /// <summary>
        /// Performs no checks and returns null.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
