/*
 * Holds table names as public, writable static strings that query code reads by field name.
 * Several fields are second spellings that take their value from another field.
 */
namespace Ellano.Platform.Forms
{
    /// <summary>
    /// Table names the Forms infos build their queries on (both spellings the infos use).
    /// </summary>
    public static class TableName
    {
        public static string EllanoForms = "ellanoforms_forms";
        /// <summary>
        /// Static initializers run in textual order, so this copies the value EllanoForms has when
        /// the type initializes. Assigning EllanoForms later leaves this field with the old name,
        /// and the same holds for the other alias fields below.
        /// </summary>
        public static string EllaNoForms = EllanoForms;
        public static string EllaNoFormsControls = "ellanoforms_controls";
        public static string EllaNoFormsDataTypes = "ellanoforms_datatypes";
        public static string EllaNoFormsDocTypes = "ellanoforms_doctypes";
        public static string EllanoDocProperties = "ellanoforms_docproperties";
        public static string EllaNoFormsFormProperties = "ellanoforms_formproperties";
        public static string EllanoFormsSections = "ellanoforms_sections";
        public static string EllaNoFormsSections = EllanoFormsSections;
        public static string EllanoFormsSectionProperties = "ellanoforms_sectionproperties";
        public static string EllaNoFormsSeriesSettingProperties = "ellanoforms_seriessettingproperties";
        public static string EllanoFormsSubForms = "ellanoforms_subforms";
        public static string EllaNoFormsSubForms = EllanoFormsSubForms;
        public static string EllanoFormsTextEditorProperties = "ellanoforms_texteditorproperties";
        public static string EllaNoFormsValidations = "ellanoforms_validations";
        /// <summary>
        /// These last names use the ellano_ and ellanocmn_ prefixes rather than the ellanoforms_
        /// prefix of the tables above.
        /// </summary>
        public static string EllanoInstalledApps = "ellano_installedapps";
        public static string EllanoTags = "ellanocmn_tags";
        public static string EllanoTagCategories = "ellanocmn_tagcategories";
        public static string EllanoTagGroups = "ellanocmn_taggroups";
        public static string EllanoTagCollection = "ellanocmn_tagcollection";
    }
}
