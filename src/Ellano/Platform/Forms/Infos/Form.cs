/*
 * Describes a form definition read from ellanoforms_forms. The form is left-joined to
 * ellanoforms_doctypes on doctypeid, so it also carries its doc type's unique id, name and primary
 * key column. Because the join is left outer, a form whose doc type row is missing is still
 * returned, with those three values null. Several members are not filled by the query, among them
 * LoginRoles, FormRole, FormRoles and FormProperties. GetDefaultSort puts the highest formid
 * first.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using Ellano.Platform.Data;
    using Ellano.Data;
    using System.Collections.Generic;
    using Ellano.Data.Sql;
    using Ellano.Data.Sorting;
    using Ellano.Data.Expressions;
    #region Form

    /// <summary>
    /// Description of the Class Form
    /// 
    /// </summary>
    [Serializable]
    public class Form : BaseInfo, IInfo
    {

        #region Constructor
        public Form() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For FormId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long FormId
        {
            // Primary key and identity; it is 0 on a new instance because the constructor assigns
            // nothing.
            get;
            set;
        }
        /// <summary>
        /// Set/Get For FormName
        /// </summary>
        [YoyoDbColumn]
        public string FormName
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For DocTypeId
        /// </summary>
        [YoyoDbColumn]
        public long DocTypeId
        {
            // Key of the left join to ellanoforms_doctypes. For example, DocTypeId 4 brings in the
            // uniqueid, doctypename and primarykeycolumn of doc type 4.
            get;
            set;
        }
        /// <summary>
        /// Set/Get For FormTypeId
        /// </summary>
        [YoyoDbColumn]
        public short FormTypeId
        {
            // Declared short while the other ids here are long, so its values must fit in -32768
            // to 32767.
            get;
            set;
        }

        /// <summary>
        /// Set/Get For Roles
        /// </summary>
        public string Roles
        {
            // Neither a column nor selected by GetQuery; role data is also held apart in
            // LoginRoles, FormRole and FormRoles.
            get;
            set;
        }


        /// <summary>
        /// Selected together with isdefaultformchanged, but only IsDefault carries YoyoDbColumn.
        /// </summary>
        [YoyoDbColumn]
        public bool IsDefault
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For FormJson
        /// </summary>
        public string FormJson
        {
            // Selected by GetQuery from ellanoforms_forms.formjson, but not marked with
            // YoyoDbColumn, unlike FormName. The same applies to FormSaveObject.
            get;
            set;
        }

        /// <summary>
        /// Set/Get For FormSaveObject
        /// </summary>
        public string FormSaveObject
        {
            get;
            set;
        }

        [YoyoDbColumn]
        public string FormUniqueId
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For EditAppConfigId
        /// </summary>

        [YoyoDbColumn]
        public long EditAppConfigId
        {
            get;
            set;
        }

        /// <summary>
        /// GetQuery selects three script values, jsurl, jstext and defaultjsurl, and only this one
        /// is marked as a column.
        /// </summary>
        [YoyoDbColumn]
        public string JsUrl
        {
            get;
            set;
        }

        public string JsText
        {
            get;
            set;
        }

        public string DefaultJsUrl
        {
            get;
            set;
        }

        public string FormJsVariableName
        {
            get;
            set;
        }

        public bool IsDuplicateForm
        {
            get;
            set;
        }

        /// <summary>
        /// Read from ellanoforms_forms.parentformid with no self-join, so only the id comes back,
        /// not any data of the parent form.
        /// </summary>
        public long ParentFormId
        {
            get;
            set;
        }


        /// <summary>
        /// Read from ellanoforms_doctypes.uniqueid under the alias doctypeuniqueid. It is null
        /// when DocTypeId matches no doc type.
        /// </summary>
        public string DocTypeUniqueId
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null until assigned, since nothing here creates the list; the same holds for
        /// FormRoles and FormProperties.
        /// </summary>
        public List<long> LoginRoles
        {
            get;
            set;
        }

        public bool IsDefaultFormChanged
        {
            get;
            set;
        }

        public string DocTypeName
        {
            get;
            set;
        }

        public FormRole FormRole
        {
            get;
            set;
        }

        public List<FormRole> FormRoles
        {
            get;
            set;
        }

        public long ReportId
        {
            get;
            set;
        }

        public List<FormProperty> FormProperties
        {
            get;
            set;
        }

        public long FormInstalledAppId
        {
            get; set;
        }

        public string EditFormName
        {
            get;
            set;
        }

        /// <summary>
        /// Comes from the joined doc type's primarykeycolumn, not from the form row, so it is null
        /// when the doc type row is missing.
        /// </summary>
        public string PrimaryKeyColumn
        {
            get;
            set;
        }

        public long Pk_Value
        {
            get;
            set;
        }

        public string SuccessMessage
        {
            get;
            set;
        }

        public string EditFormSuccessMessage
        {
            get;
            set;
        }

        public string OnSuccessFunction
        {
            get;
            set;
        }

        public string TemplateText
        {
            get;
            set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Names a view, while GetQuery reads ellanoforms_forms directly.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "vw_ellanoforms_forminfo";
            }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Every column is qualified by its table name, because both tables have a doctypeid
            // column and the join compares the two.
            string[] columns = { "ellanoforms_forms.formid",
                "ellanoforms_forms.formname",
                "ellanoforms_forms.formtypeid",
                "ellanoforms_forms.url",
                "ellanoforms_forms.tenantid",
                "ellanoforms_forms.versionguid",
                "ellanoforms_forms.isdefault",
                "ellanoforms_forms.formuniqueid",
                "ellanoforms_forms.jsurl",
                "ellanoforms_forms.jstext",
                "ellanoforms_forms.defaultjsurl",
                "ellanoforms_forms.jsondata",
                "ellanoforms_forms.formjsvariablename",
                "ellanoforms_forms.doctypeid",
                "ellanoforms_forms.parentformid",
                "ellanoforms_doctypes.uniqueid AS doctypeuniqueid",
                "ellanoforms_forms.isdefaultformchanged",
                "ellanoforms_doctypes.doctypename",
                "ellanoforms_forms.statusid",
                "ellanoforms_forms.formjson",
                "ellanoforms_forms.formsaveobject",
                "ellanoforms_forms.reportid",
                "ellanoforms_forms.forminstalledappid",
                "ellanoforms_forms.editformname",
                "ellanoforms_doctypes.primarykeycolumn",
                "ellanoforms_forms.successmessage",
                "ellanoforms_forms.editformsuccessmessage",
                "ellanoforms_forms.onsuccessfunction",
                "ellanoforms_forms.templatetext"
            };

            // Only one join, so each form yields one row as long as its doctypeid matches at most
            // one doc type.
            var select = new Select("ellanoforms_forms")
                .Columns(columns)
              .LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoforms_forms.doctypeid", " ellanoforms_doctypes.doctypeid"));

            return select;
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Highest formid first, for example 20 before 19.
            sorts.Add(new Sort("formid", Ellano.Data.Enums.SortOrder.Desc));
            return sorts;
        }
        #endregion

        #region Enum Property
        /// <summary>
        /// Enum For Property
        /// 
        /// </summary>
        [Serializable]
        public enum Property
        {
            FormId,
            FormName,
            DocTypeId,
            FormTypeId,
            URL,
            HtmlText,
            Roles,
            IsDefault,
            FormUniqueId,
            AppConfigurationId,
            EditAppConfigId,
            RequestId,
            JsUrl,
            DefaultJsUrl,
            ParentFormId,
            FormInstalledAppId
        }
        #endregion
    }
    #endregion


}
