/*
 * Holds the settings of an autocomplete field as one row of EllanoForms_AutoCompleteProperties,
 * keyed by AutoCompletePropertyId through __Id. It links a report (ReportId) to a form, form
 * property, doc property and app config, and names the report columns used for the shown text, the
 * filter, the id and the returned id. The two [Required] annotations make the text and id column
 * names mandatory under data annotation validation, and IsTransient returns false for every
 * instance.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class AutoCompletePropertyEntity : BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long ReportId { get; set; }

        [Required]
        public string AutoCompleteTextColumn { get; set; }

        public string AutoCompleteFilterColumn { get; set; }

        [Required]
        public string AutoCompleteIdColumn { get; set; }

        public string AutoCompleteReturnIdColumn { get; set; }

        public bool IsMultiSelect { get; set; }

        public long DocPropertyId { get; set; }

        public bool IsTagSelect { get; set; }

        public long FormId { get; set; }

        public long AppConfigId { get; set; }
        public string Parameters { get; set; }

        public bool IsIncludeAllOption { get; set; }

        public string RoleSetting { get; set; }

        public long TextFormPropertyId { get; set; }

        public bool ShowTotalReportData { get; set; }

        public long TotalDataReportId { get; set; }

        public string MappingIdColumn { get; set; }

        public string MappingTextColumn { get; set; }

        public string AdditionalDataColumn { get; set; }

        public long FormPropertyId { get; set; }

        public string __PkColumn
        {
            get { return "AutoCompletePropertyId"; }
        }

        public string __TableName
        {
            get
            {
                return "EllanoForms_AutoCompleteProperties";
            }
        }

        public bool IsTransient()
        {
            return false;
        }
    }
}
