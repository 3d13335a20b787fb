/*
 * Serializable request holding one validation setting. It has its own id, a FormValidationId, an
 * execution type, two form property ids, a report column id, an operator string, an error message
 * and validation text.
 */
using System;
using Ellano.Core;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Requests
{
    [Serializable]
    public class ValidationSetting : BaseRequest
    {
        public long ValidationSettingId { get; set; }
        public long FormValidationId { get; set; }
        public int ExecutionTypeId { get; set; }
        public long FormPropertyId { get; set; }
        public long FormPropertyId2 { get; set; }
        public string InfoPropertyName { get; set; }
        public long ReportColumnId { get; set; }
        public string ExpOperator { get; set; }
        public string ErrorMessage { get; set; }
        public string ValidationText { get; set; }
    }
}
