/*
 * Describes one field placed on a form. It links the field by Int64 ids to a form, a doc property,
 * a control and a section, and carries its display and visibility settings as strings and flags.
 * It has no behaviour; the data layer reads and writes it through the IEntity<Int64> members.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// One field placed on a form, stored in EllanoForms_FormProperties keyed by FormPropertyId.
    /// Not audited. Holds label, width, help text and which stages and roles see it.
    /// </summary>
    [Audit(false)]
    public class FormPropertyEntity : BaseEntity, IEntity<Int64>
    {

        #region Detived Properties
        public Int64 __Id { get; set; }
        public Int64 DocPropertyId { get; set; }
        public Int64 FormId { get; set; }
        public Int64 ControlId { get; set; }
        /// <summary>
        /// RowIndex is Int64 here but Int32 in SectionPropertyEntity, so copying from this class to
        /// that one needs an explicit cast.
        /// </summary>
        public Int64 RowIndex { get; set; }
        public int FormPropertyStatusId { get; set; }
        public string PropertyHtmlText { get; set; }
        public string LabelName { get; set; }
        public string PlaceHolder { get; set; }
        public bool IsRequired { get; set; }
        public Int32 Width { get; set; }
        public Int64 SectionId { get; set; }
        public Int64 DocTypeId { get; set; }
        public bool IsSwitch { get; set; }
        /// <summary>
        /// The four stage and role lists are each a single string, and this class neither splits
        /// nor checks them.
        /// </summary>
        public string IncludedStages { get; set; }
        public string ExcludedStages { get; set; }
        public string IncludedRoles { get; set; }
        public string ExcludedRoles { get; set; }
        public string FormPropertyName { get; set; }
        public Int32 PropertyType { get; set; }
        /// <summary>
        /// Refers to another row of this same table by its Int64 key.
        /// </summary>
        public Int64 ParentFormPropertyId { get; set; }
        public bool IsHelp { get; set; }
        public string HelpText { get; set; }
        public int HelpDisplayType { get; set; }
        public string ValidationMessage { get; set; }



        #endregion



        #region Abstract Mehtod
        public string __TableName => "EllanoForms_FormProperties";
        public string __PkColumn => "FormPropertyId";
        #endregion
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
