/*
 * Describes a sub-form link between a parent form and a child form, with the child form's id and
 * name attached. GetQuery starts from the forms table and inner-joins the sub-forms where formid
 * equals childformid, so each row pairs one sub-form link with its child form. GetDefaultSort
 * lists the highest subformid first.
 */
using Ellano.Core;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class SubForm : BaseInfo, IInfo
    {
        public long SubFormId { get; set; }

        public string SubFormName { get; set; }

        public long ParentFormId { get; set; }

        public long ChildFormId { get; set; }

        public long InstalledAppId { get; set; }

        public string ChildFormName { get; set; }

        public string RelationPropertyName { get; set; }

        public long RelationPropertyId { get; set; }

        public bool EnableSubFormSettings { get; set; }

        public bool EnableListFormSettings { get; set; }

        public string ButtonName { get; set; }

        public bool IsGridView { get; set; }

        public string SubFormPropertiesListJson { get; set; }

        public string TemplateHtml { get; set; }

        public long FormPropertyId { get; set; }

        /// <summary>
        /// No selected column bears this name, nor ChildFormName, RelationPropertyName, IsGridView,
        /// SubFormPropertiesListJson or TemplateHtml.
        /// </summary>
        public DocTypeRelation DoctypeRelation { get; set; }

        public enum Property
        {
            SubFormId,
            SubFormName,
            ParentFormId,
            ChildFormId,
            RelationPropertyId,
            FormPropertyId
        }

        public string __TableName => "vw_ellanoforms_subformsinfo";

        public override Select GetQuery()
        { 
            // formid and formname come from the forms table, so they describe the child form. The
            // CASE expression, written with the literal sub-forms table name, turns a null
            // installedappid into 0 cast to bigint and keeps the name installedappid, so a NULL
            // there reads as 0.
            string[] columns =
            {
                TableName.EllanoFormsSubForms + ".subformid",
                TableName.EllanoFormsSubForms + ".subformname",
                TableName.EllanoFormsSubForms + ".enablesubformsettings",
                TableName.EllanoFormsSubForms + ".enablelistformsettings",
                TableName.EllanoFormsSubForms + ".buttonname",
                "CASE WHEN ellanoforms_subforms.installedappid IS NULL THEN 0::bigint ELSE ellanoforms_subforms.installedappid END AS installedappid",
                TableName.EllanoFormsSubForms + ".childformid",
                TableName.EllanoFormsSubForms + ".parentformid",
                TableName.EllanoFormsSubForms + ".relationpropertyid",
                TableName.EllanoForms + ".formid",
                TableName.EllanoForms + ".formname",
                TableName.EllanoFormsSubForms + ".formpropertyid"
            };
            // The inner join drops any sub-form whose childformid matches no form. A form that is
            // the child of several sub-forms appears once per sub-form.
            Select query = new Select(TableName.EllanoForms)
            .Columns(columns)
            .InnerJoin(TableName.EllanoFormsSubForms, Exp.EqColumns(TableName.EllanoForms + ".formid", TableName.EllanoFormsSubForms + ".childformid"));
            return query;
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("subformid", SortOrder.Descending));
            return sort;
        }
    }
}
