/*
 * Describes the FormValidation data list as a PostgreSQL query plus constant settings for its key,
 * list type, search, sort and run mode, so reads share no state and need no order. The query
 * splits each rule's pipe-separated formids into tokens, casts each to bigint and exposes it as
 * formid, so formids "4|9" give two rows with formid 4 and 9. A rule whose formids is null yields
 * no rows, because unnest of a null array is empty and the comma lateral join drops the rule. Each
 * row gets its report name through a left join. Its executiontypeid becomes executiontypename: 1
 * Method, 2 Report, 3 Form, anything else null.
 */
using System;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Providers.DataListProviders.Forms
{
    public class FormValidationDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// Created anew on each read from the assembly-qualified name of this class, so it has to
        /// match the class's namespace and name.
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Providers.DataListProviders.Forms.FormValidationDataListProvider, Ellano.Platform.Providers");

        public string DataListName => "FormValidation";

        /// <summary>
        /// The lateral unnest of the pipe-separated formids yields one row per form, so a rule tied
        /// to three forms appears three times, each with its own formid.
        /// </summary>
        public string QueryString { get => "SELECT formvalidationinfo.formvalidationid,formvalidationinfo.formvalidationname,formvalidationinfo.formids,formvalidationinfo.formid,formvalidationinfo.errormessage, formvalidationinfo.formtypeid,formvalidationinfo.validationtypeid, formvalidationinfo.executiontypeid,formvalidationinfo.reportid, ellanoanalytics_reports.reportname,formvalidationinfo.staticfilter,formvalidationinfo.systemname,formvalidationinfo.methodname,formvalidationinfo.methodproviderid,formvalidationinfo.parameters,formvalidationinfo.versionguid,CASE WHEN formvalidationinfo.executiontypeid = 1 THEN 'Method'::text WHEN formvalidationinfo.executiontypeid = 2 THEN 'Report'::text WHEN formvalidationinfo.executiontypeid = 3 THEN 'Form'::text ELSE NULL::text END AS executiontypename FROM (SELECT s.token::bigint AS formid,t.formvalidationid,t.formvalidationname, t.formids, t.formtypeid,t.validationtypeid,t.errormessage, t.executiontypeid, t.reportid,t.staticfilter,t.systemname, t.methodname,  t.methodproviderid,     t.parameters,t.tenantid, t.versionguid,  t.statusid, t.createddate, t.createdby, t.lastupdateddate,t.lastupdatedby,t.latid, t.lngid,t.sourceid, t.ownerid, t.remoteid,  t.ipaddress, t.deviceid FROM ellanoforms_formvalidations t,LATERAL unnest(string_to_array(t.formids, '|'::text)) s(token)) formvalidationinfo LEFT JOIN ellanoanalytics_reports ON ellanoanalytics_reports.reportid = formvalidationinfo.reportid"; }
        public QueryType QueryType => QueryType.TSqlDynamic;

        public UniqueKey UniqueKey => Ellano.Platform.Forms.Resources.DataLists.FormValidation;

        public DataListType DataListType => DataListType.Dynamic;

        /// <summary>
        /// Search and sort use formvalidationname, which is repeated on each unnested row, so equal
        /// names sort together.
        /// </summary>
        public string SearchColumns => "formvalidationname";
        public string ContactColumns => "CreatedBy";

        public string SortBy => "formvalidationname";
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
