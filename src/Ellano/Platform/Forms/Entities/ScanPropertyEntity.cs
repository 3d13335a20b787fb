/*
 * Describes the settings of one scan field, tied to a doc property and a form property by Int64
 * ids, with length limits, a report filter and display text. It has no behaviour beyond the fixed
 * table names and IsTransient.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Settings for a scan field, stored in ellanoforms_scanproperties keyed by ScanPropertyId.
    /// Not audited.
    /// </summary>
    [Audit(false)]
    public class ScanPropertyEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        public string SettingMethod { get; set; }
        public Int64 DocPropertyId { get; set; }
        public Int64 FormPropertyId { get; set; }
        /// <summary>
        /// Both length limits are Int64 and default to 0, and nothing in this class compares them.
        /// </summary>
        public Int64 MinLength { get; set; }
        public Int64 MaxLength { get; set; }
        public string JsUrl { get; set; }
        public Int64 ReportId { get; set; }
        public string FilterColumn { get; set; }
        public string TemplateText { get; set; }
        public string SumColumn { get; set; }
        public bool EnableCount { get; set; }
        public string DisplayText { get; set; }
        public Int64 ActionProviderId { get; set; }
        #endregion
        #region Abstract Properties Implementation
        public string __PkColumn => "ScanPropertyId";
        public string __TableName => "ellanoforms_scanproperties";
        #endregion

        /// <summary>
        /// Returns false for every instance, whatever __Id holds, even 0.
        /// </summary>
        public bool IsTransient()
        {
            return false;
        }
    }
}
