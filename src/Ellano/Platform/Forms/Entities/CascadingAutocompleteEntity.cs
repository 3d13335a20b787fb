/*
 * Describes one cascading autocomplete link, stored in EllanoForms_CascadingAutocomplete under the
 * CascadingId key. Each row ties a control, doc property, form property and form to a report,
 * names the report columns used for the option text and value, and points at a parent form
 * property through ParentFormPropertyId.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class CascadingAutocompleteEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long ControlId { get; set; }

        public long DocPropertyId { get; set; }

        public long FormPropertyId { get; set; }

        public long FormId { get; set; }

        public long ReportId { get; set; }

        public string ReportColumnText { get; set; }

        public string ReportColumnValue { get; set; }

        public string ApplyFor { get; set; }

        public long ParentFormPropertyId { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoForms_CascadingAutocomplete";
            }
        }

        public string __PkColumn
        {
            get { return "CascadingId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
