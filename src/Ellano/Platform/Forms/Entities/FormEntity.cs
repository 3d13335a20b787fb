/*
 * Describes one form definition as a plain property bag that the data layer reads and writes
 * through the IEntity<Int64> members, with no logic of its own. The table and key column names
 * come from two expression-bodied properties, so every instance returns the same literal and
 * neither can be set.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A form definition in EllanoForms_Forms keyed by FormId. Not audited. Holds the layout as
    /// JSON along with script, success message and save settings.
    /// </summary>
    [Audit(false)]
    public class FormEntity : BaseEntity, IEntity<Int64>
    {



        #region Derived Properties
        /// <summary>
        /// Key value of the row; a new instance holds 0 here until it is assigned.
        /// </summary>
        public Int64 __Id { get; set; }
        public string FormName { get; set; }
        public Int64 DocTypeId { get; set; }
        public Int64 FormTypeId { get; set; }
        public string URL { get; set; }
        public bool IsDefault { get; set; }
        public string FormUniqueId { get; set; }
        public string JsUrl { get; set; }
        public string JsText { get; set; }
        public string DefaultJsUrl { get; set; }
        public string FormJsVariableName { get; set; }
        /// <summary>
        /// Points at another form using the same Int64 key type as __Id; it stays 0 when no value
        /// is set.
        /// </summary>
        public Int64 ParentFormId { get; set; }
        public string PhotoUrl { get; set; }
        public bool IsDefaultFormChanged { get; set; }
        /// <summary>
        /// The layout is kept as raw JSON text, and nothing in this class parses or checks it.
        /// </summary>
        public string FormJson { get; set; }
        public Int64 ReportId { get; set; }
        public Int64 FormInstalledAppId { get; set; }
        public string EditFormName { get; set; }
        public string SuccessMessage { get; set; }
        public string EditFormSuccessMessage { get; set; }
        public string FormSaveObject { get; set; }
        public string OnSuccessFunction { get; set; }
        public string TemplateText { get; set; }
        #endregion


        #region Abstract Method Implementation
        public string __TableName => "EllanoForms_Forms";
        public string __PkColumn => "FormId";
        #endregion
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }

    }
}
