/*
 * Builds one read-only row per form field from the form properties table and nine joins. Four
 * inner joins (form, the form's default doctype, control, section) decide whether a field appears
 * at all, and the left joins add optional parts. CASE and COALESCE columns turn the nulls those
 * left joins can give into false or 0, so they fit the non-nullable bool and long members. There
 * is no filter in GetQuery, and GetDefaultSort orders the rows by the field's rowindex.
 */
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Enums;

namespace Ellano.Platform.Forms.Infos
{
    /// <summary>
    /// One form field flattened with its document property, data type, doctype, control, section,
    /// sub-form link and validation rule, all in one row.
    /// </summary>
    public class SimpleFormProperty : BaseInfo, IInfo
    {

        /// <summary>
        /// Subforms and validations are left-joined on this id, so a field with two subform rows or
        /// two validation rows comes back as two rows with the same FormPropertyId.
        /// </summary>
        public long FormPropertyId { get; set; }

        /// <summary>
        /// A value of 0 marks a field with no document property; the CASE columns for isdefault,
        /// ismultiple, isunique and iscontact test for exactly 0.
        /// </summary>
        public long DocPropertyId { get; set; }

        public long FormId { get; set; }

        public bool IsRequired { get; set; }

        /// <summary>
        /// Comes from the left-joined document properties table, so it is null when docpropertyid
        /// matches no row, including 0.
        /// </summary>
        public string DocPropertyName { get; set; }

        public string DocTypeName { get; set; }

        /// <summary>
        /// Selected from the doctypes table, not from the form property, so it is null when the
        /// property's doctypeid matches no doctype row.
        /// </summary>
        public long DocTypeId { get; set; }

        /// <summary>
        /// The query takes this from the form's own doctypeid, aliased defaultdoctypeid; the inner
        /// join to the defaultdoctype alias drops the field when that doctype row is missing.
        /// </summary>
        public long DefaultDocTypeId { get; set; }

        /// <summary>
        /// Read through the defaultdoctype alias, so it names the form's doctype, not the field's
        /// own doctype.
        /// </summary>
        public string DefaultDocTypeName { get; set; }

        public string DefaultPrimaryKeyColumn { get; set; }

        /// <summary>
        /// Belongs to the field's own left-joined doctype and is null when there is none;
        /// DefaultPrimaryKeyColumn is the form-level counterpart.
        /// </summary>
        public string PrimaryKeyColumn { get; set; }

        public string DocTypeTableName { get; set; }

        /// <summary>
        /// ValidationType, RegularExp and ErrorMessage all come from the left-joined validations
        /// table and are null when the field has no validation row.
        /// </summary>
        public string ValidationType { get; set; }

        public string RegularExp { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Read from the form properties table itself, so it can be set even when no validation row
        /// exists.
        /// </summary>
        public string ValidationMessage { get; set; }

        public string PropColumnName { get; set; }

        public string PropertyName { get; set; }

        /// <summary>
        /// Forced to false when docpropertyid is 0; for any other id it is the document property's
        /// isunique.
        /// </summary>
        public bool IsUnique { get; set; }

        /// <summary>
        /// Reached only through the document property's datatypeid, so a field without a document
        /// property has no data type name.
        /// </summary>
        public string DataTypeName { get; set; }

        public string DataTypeUniqueId { get; set; }

        public PropertyType PropertyType { get; set; }

        /// <summary>
        /// Comes from the field's own doctype through a left join, so it has no value when that
        /// doctype is missing.
        /// </summary>
        public bool IsIdentity { get; set; }

        public string FormPropertyName { get; set; }

        /// <summary>
        /// The controls join is inner, so every row returned has a matching control.
        /// </summary>
        public string ControlName { get; set; }

        public bool IsExcludeFromAudit { get; set; }

        public bool IsStaticControl { get; set; }

        public bool IsContactColumn { get; set; }

        public string LabelName { get; set; }

        public string PartitionColumn { get; set; }

        public bool EnablePartition { get; set; }

        /// <summary>
        /// Taken from the forms table, so it is the form's installed app, not one stored on the
        /// field.
        /// </summary>
        public long FormInstalledAppId { get; set; }

        public int DbTypeId { get; set; }

        public string Assembly { get; set; }

        public string FormName { get; set; }
        /// <summary>
        /// Follows the same rule as IsUnique: false when docpropertyid is 0, otherwise the document
        /// property's iscontact.
        /// </summary>
        public bool IsContact { get; set; }

        public long ParentFormPropertyId { get; set; }

        /// <summary>
        /// SuccessMessage and EditFormSuccessMessage are form-level values, repeated on every field
        /// row of the same form.
        /// </summary>
        public string SuccessMessage { get; set; }

        public string EditFormSuccessMessage { get; set; }

        public string PropertyHtmlText { get; set; }

        /// <summary>
        /// The CASE column gives 0 when no data type row joins. For example, a field with
        /// docpropertyid 0 has no document property, so datatypeid reads 0.
        /// </summary>
        public int DataTypeId { get; set; }

        public bool IsNotNull { get; set; }

        public enum Property
        {
            FormPropertyId,
            DocPropertyId,
            FormId,
            /// <summary>
            /// ControlId, TenantId, SectionId and IncludedStages name columns that GetQuery
            /// selects, though this class has no property of those names.
            /// </summary>
            ControlId,
            TenantId,
            FormPropertyStatusId,
            DocTypeId,
            SectionId,
            IncludedStages,
            ControlName,
            DocTypeName
        }

        /// <summary>
        /// GetQuery builds its select from the base tables and joins, not from this name.
        /// </summary>
        public string __TableName => "vw_ellanoforms_formpropertiesinfo";

        /// <summary>
        /// Property rows with docpropertyid 0 carry no document property. Their isdefault,
        /// ismultiple, isunique and iscontact are forced to false instead of taking the nulls the
        /// left join would give.
        /// </summary>
        public override Select GetQuery()
        {
            // not_null is coalesced to false so fields without a document property read as
            // nullable instead of null.
            string[] columns = 
            {
                TableName.EllanoForms + ".formid",
                TableName.EllanoForms + ".formname",
                TableName.EllanoForms + ".formuniqueid",
                TableName.EllanoDocProperties + ".docpropertyname",
                "coalesce(ellanoforms_docproperties.not_null,false) as IsNotNull",
                TableName.EllaNoFormsFormProperties + ".formpropertyid",
                TableName.EllaNoFormsFormProperties + ".docpropertyid",
                TableName.EllaNoFormsFormProperties + ".tenantid",
                TableName.EllaNoFormsFormProperties + ".rowindex",
                TableName.EllaNoFormsFormProperties + ".formpropertystatusid",
                TableName.EllaNoFormsFormProperties + ".propertyhtmltext",
                TableName.EllaNoFormsFormProperties + ".isrequired",
                TableName.EllaNoFormsFormProperties + ".isswitch",
                TableName.EllaNoFormsFormProperties + ".labelname",
                TableName.EllaNoFormsFormProperties + ".placeholder",
                TableName.EllaNoFormsFormProperties + ".width",
                TableName.EllaNoFormsControls + ".controlname",
                TableName.EllaNoFormsControls + ".jsvariablename",
                TableName.EllaNoFormsControls + ".url AS controljsurl",
                TableName.EllaNoFormsDocTypes + ".doctypename",
                TableName.EllaNoFormsDocTypes + ".parentdoctypeid",
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.isdefault END AS isdefault",
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.ismultiple END AS ismultiple",
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.isunique END AS isunique",
                TableName.EllaNoFormsSections + ".sectionid",
                TableName.EllaNoFormsSections + ".sectionname",
                TableName.EllaNoFormsSections + ".sectiontype",
                TableName.EllaNoFormsFormProperties + ".controlid",
                TableName.EllaNoFormsDocTypes + ".doctypeid",
                TableName.EllaNoFormsDocTypes + ".doctypetablename",
                TableName.EllaNoFormsDocTypes + ".primarykeycolumn",
                TableName.EllaNoFormsDataTypes + ".datatypeuniqueid",
                TableName.EllanoDocProperties + ".propcolumnname",
                TableName.EllaNoFormsDocTypes + ".uniqueid AS doctypeuniquekey",
                TableName.EllaNoFormsFormProperties+".includedroles",
                TableName.EllaNoFormsFormProperties + ".excludedroles",
                TableName.EllaNoFormsFormProperties + ".includedstages",
                TableName.EllaNoFormsFormProperties + ".excludedstages",
                TableName.EllaNoFormsControls + ".settingspageurl",
                TableName.EllaNoFormsControls + ".settingjsvariablename",
                TableName.EllaNoFormsControls + ".controluniqueid",
                TableName.EllaNoFormsFormProperties + ".formpropertyname",
                "CASE WHEN ellanoforms_datatypes.datatypeid IS NULL THEN 0::bigint ELSE ellanoforms_datatypes.datatypeid END AS datatypeid",
                TableName.EllaNoFormsDataTypes + ".datatypename",
                //This below row is to identify whether control is a identity column
                TableName.EllaNoFormsDocTypes + ".isidentity",
                TableName.EllaNoFormsDocTypes + ".doctypeviewname",
                TableName.EllaNoFormsDocTypes + ".isexcludefromaudit",
                TableName.EllaNoFormsControls + ".isstaticcontrol",
                "COALESCE(ellanoforms_subforms.childformid, 0::bigint) AS childformid",
                TableName.EllaNoFormsFormProperties + ".propertytype",
                TableName.EllaNoFormsDocTypes + ".partitioncolumn",
                TableName.EllaNoFormsDocTypes + ".enablepartition",
                TableName.EllaNoForms + ".forminstalledappid",
                "ellanoforms_forms.doctypeid AS defaultdoctypeid",
                "defaultdoctype.doctypename AS defaultdoctypename",
                "defaultdoctype.primarykeycolumn AS defaultprimarykeycolumn",
                TableName.EllaNoFormsDocTypes+".dbtypeid",
                TableName.EllaNoFormsControls + ".assembly",
                TableName.EllaNoForms + ".successmessage",
                TableName.EllaNoForms + ".editformsuccessmessage",
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.iscontact END AS iscontact",
                TableName.EllaNoFormsFormProperties + ".parentformpropertyid",
                TableName.EllaNoFormsFormProperties + ".validationmessage",
                TableName.EllaNoFormsValidations + ".errormessage",
                TableName.EllaNoFormsValidations + ".regularexp",
                TableName.EllaNoFormsValidations + ".validationtype"
            };
            // Inner joins drop any form property whose form, control or section row is missing,
            // and any whose form's doctypeid has no doctype row. The left joins keep properties
            // without a doc property, data type, own doctype, sub-form or validation.
            Select query = new Select(TableName.EllaNoFormsFormProperties)
            .Columns(columns)
            .LeftOuterJoin(TableName.EllanoDocProperties, Exp.EqColumns(TableName.EllanoDocProperties + ".docpropertyid", TableName.EllaNoFormsFormProperties + ".docpropertyid"))
            .LeftOuterJoin(TableName.EllaNoFormsDataTypes, Exp.EqColumns(TableName.EllanoDocProperties + ".datatypeid", TableName.EllaNoFormsDataTypes + ".datatypeid"))
            .InnerJoin(TableName.EllaNoForms, Exp.EqColumns(TableName.EllaNoForms + ".formid", TableName.EllaNoFormsFormProperties + ".formid"))
            .InnerJoin("ellanoforms_doctypes defaultdoctype", Exp.EqColumns(TableName.EllaNoForms + ".doctypeid", "defaultdoctype.doctypeid"))
            .LeftOuterJoin(TableName.EllaNoFormsDocTypes, Exp.EqColumns(TableName.EllaNoFormsFormProperties + ".doctypeid", TableName.EllaNoFormsDocTypes + ".doctypeid"))
            .InnerJoin(TableName.EllaNoFormsControls, Exp.EqColumns(TableName.EllaNoFormsFormProperties + ".controlid", TableName.EllaNoFormsControls + ".controlid"))
            .InnerJoin(TableName.EllaNoFormsSections, Exp.EqColumns(TableName.EllaNoFormsFormProperties + ".sectionid", TableName.EllaNoFormsSections + ".sectionid"))
            .LeftOuterJoin(TableName.EllaNoFormsSubForms, Exp.EqColumns(TableName.EllaNoFormsFormProperties + ".formpropertyid", TableName.EllaNoFormsSubForms + ".formpropertyid"))
            .LeftOuterJoin(TableName.EllaNoFormsValidations, Exp.EqColumns(TableName.EllaNoFormsFormProperties + ".formpropertyid", TableName.EllaNoFormsValidations + ".formpropertyid"));
            // No Where is added here, so the query covers the fields of every form.
            return query;
        }

        /// <summary>
        /// Fields are ordered by the form property's rowindex; no other joined table in the column
        /// list supplies a rowindex.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            // For rowindex values 3, 1 and 2 the fields come out 1, 2, 3; the order among equal
            // rowindex values is left to the database.
            sort.Add(new Sort("rowindex", SortOrder.Ascending));
            return sort;
        }
    }
}
