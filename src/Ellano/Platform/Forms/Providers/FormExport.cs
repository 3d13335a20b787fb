/*
 * Defines the shape of a form when it is exported. FormExport carries the form's settings and
 * nests lists of sections, controls, action providers, role entries and validations.
 * FormRoleExport describes one role entry and FormPropertyExport describes one placed property.
 * Most cross-references are unique id strings such as FormUniqueId, DocTypeUniqueId and
 * AppConfigurationUniqueId; ParentFormId and InternalRoleId are the numeric exceptions. The
 * classes hold data only and contain no logic.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Enums;

namespace Ellano.Platform.Forms.Providers
{
    public class FormExport : BaseProvider
    {
        public string FormName { get; set; }
        public string DocTypeUniqueId { get; set; }
        public string Roles { get; set; }
        public bool IsDefault { get; set; }
        public string AppConfigurationUniqueId { get; set; }
        public string AppConfigType { get; set; }
        /// <summary>
        /// No constructor creates these lists, so each stays null until it is assigned, and code
        /// that reads them must allow for null.
        /// </summary>
        public List<SectionExport> Sections { get; set; }
        public List<ControlExport> Controls { get; set; }
        public List<ActionProviderExport> ActionProviders { get; set; }
        public List<FormRoleExport> FormRoles { get; set; }
        public string JsUrl { get; set; }
        public string DefaultJsUrl { get; set; }
        public string FormUniqueId { get; set; }
        public bool IsDuplicateForm { get; set; }
        public long ParentFormId { get; set; }
        public FormType FormTypeId { get; set; }
        public string FormJsVariableName { get; set; }
        public bool IsDefaultFormChanged { get; set; }
        public string FormAppUniqueId { get; set; }
        public string JsText { get; set; }
        public string EditFormName { get; set; }
        public string SuccessMessage { get; set; }
        public string EditFormSuccessMessage { get; set; }
        public string OnSuccessFunction {get;set;}
        public List<FormValidationExport> FormValidation { get; set; }
        public string TemplateText { get; set; }
        public string OldAppUniqueId { get; set; }
        public string DuplicateFormUniqueId { get; set; }
        
    }

    /// <summary>
    /// Holds one role's access entry for a form. It names the form and the role, keeps a numeric
    /// internal role id beside the internal role name, and carries a save setting and script text.
    /// </summary>
    public class FormRoleExport : BaseProvider
    {
        public string FormName { get; set; }
        public string FormUniqueId { get; set; }
        public string RoleName { get; set; }
        public long InternalRoleId { get; set; }
        public string InternalRoleName { get; set; }
        public string AppConfigurationUniqueId { get; set; }
        public bool IsDuplicateForm { get; set; }
        public int DefaultSaveSetting { get; set; }
        public string JsText { get; set; }
        public string RefUniqueId { get; set; }
        public string DuplicateFormUniqueid { get; set; }
    }

    /// <summary>
    /// Reached through SectionExport.FormPropertiesList. It nests its own property settings and
    /// validations, which also stay null until assigned.
    /// </summary>
    public class FormPropertyExport : BaseProvider
    {
        public string FormUniqueId { get; set; }
        public string ControlUniqueId { get; set; }
        public string DocPropertyUniqueId { get; set; }
        public long RowIndex { get; set; }
        /// <summary>
        /// Stored as an int here, while DataTableColumn keeps PropertyWidth as a string, so copying
        /// between the two needs a conversion.
        /// </summary>
        public int PropertyWidth { get; set; }
        /// <summary>
        /// A plain int here, whereas FormProperty and Section use Enums.SectionType.
        /// </summary>
        public int SectionType { get; set; }
        public string GroupName { get; set; }
        public string LabelName { get; set; }
        public string PlaceHolder { get; set; }
        public bool IsRequired { get; set; }
        public bool IsSwitch { get; set; }
        public bool IsUnique { get; set; }
        public string DoctypeUniqueId { get; set; }
        public string PropertyHtmlText { get; set; }
        public string FormPropertyName { get; set; }
        public bool IsStaticControl { get; set; }
        public string PropertyType { get; set; }
        public string ParentFormPropertyName { get; set; }
        public List<PropertySettingExport> PropertySettings { get; set; }
        public List<ValidationExport> Validations { get; set; }
        public bool IsHelp { get; set; }
        public string HelpText { get; set; }
        public int HelpDisplayType { get; set; }
        public string ValidationMessage { get; set; }
    }
}
