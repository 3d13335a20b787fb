/*
 * Describes the FormBuilder data list as a set of fixed properties: a PostgreSQL SELECT over
 * ellanoforms_forms joined to ellanoforms_doctypes, plus its key, list type, search, contact and
 * sort columns, and how the query is run. Every member returns a constant, so the provider holds
 * no state and its properties can be read in any order.
 */
using System;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Providers.DataListProviders.Apps
{
    public class FormBuilderDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// Built anew on every read from an assembly-qualified type name in the .NET "type,
        /// assembly" form, naming this class in the Ellano.Platform.Providers assembly, so the
        /// string has to match the class's namespace and name.
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Providers.DataListProviders.Apps.FormBuilderDataListProvider, Ellano.Platform.Providers");

        public string DataListName => "FormBuilder";

        /// <summary>
        /// The left join keeps forms with no doctype, leaving the doctype name, uniqueid and
        /// primarykeycolumn null.
        /// </summary>
        public string QueryString { get => "SELECT ellanoforms_forms.formid,ellanoforms_forms.formname,ellanoforms_forms.formtypeid,ellanoforms_forms.url,ellanoforms_forms.tenantid, ellanoforms_forms.versionguid,ellanoforms_forms.isdefault,ellanoforms_forms.formuniqueid,ellanoforms_forms.jsurl,ellanoforms_forms.jstext,ellanoforms_forms.defaultjsurl,ellanoforms_forms.jsondata,ellanoforms_forms.formjsvariablename, ellanoforms_forms.doctypeid,ellanoforms_forms.parentformid,ellanoforms_doctypes.uniqueid AS doctypeuniqueid,ellanoforms_forms.isdefaultformchanged,ellanoforms_doctypes.doctypename,ellanoforms_forms.statusid, ellanoforms_forms.formjson,ellanoforms_forms.reportid,ellanoforms_forms.forminstalledappid,ellanoforms_forms.editformname,ellanoforms_doctypes.primarykeycolumn,ellanoforms_forms.successmessage,ellanoforms_forms.editformsuccessmessage FROM ellanoforms_forms LEFT JOIN ellanoforms_doctypes ON ellanoforms_forms.doctypeid = ellanoforms_doctypes.doctypeid"; }
        public QueryType QueryType => QueryType.TSqlDynamic;

        public UniqueKey UniqueKey => Ellano.Platform.Forms.Resources.DataLists.FormsDatalist;

        public DataListType DataListType => DataListType.Dynamic;

        /// <summary>
        /// Searching and sorting by formname rely on that column being selected by the query above.
        /// </summary>
        public string SearchColumns => "formname";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "formname";
        /// <summary>
        /// Null because the query text has no placeholders to fill.
        /// </summary>
        public string Parameters => null;

        /// <summary>
        /// False because QueryString holds a complete SELECT statement rather than a procedure
        /// name.
        /// </summary>
        public Boolean IsStoredProcedure { get => false; }

    }
}
