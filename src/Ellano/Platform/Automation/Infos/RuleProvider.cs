/*
 * Describes a rule provider row and builds the select that resolves its installed app, document
 * type, document property, report and report column ids to names and unique ids. GetQuery starts
 * at ellanoautomation_ruleproviders and left-joins each of those five tables by its id.
 * GetDefaultSort orders providers by last update, oldest first. __TableName names a view, while
 * GetQuery reads the base table.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    public class RuleProvider : BaseInfo, IInfo
    {
        public long RuleProviderId { get; set; }
        public string? RuleProviderName { get; set; }
        public long InstalledAppId { get; set; }
        /// <summary>
        /// DoctypeId, ReportId, DocPropertyId and ReportColumnId are each resolved through their
        /// own left join; an id with no match leaves the matching name null.
        /// </summary>
        public long DoctypeId { get; set; }
        public long ReportId { get; set; }
        public long DocPropertyId { get; set; }
        public long ReportColumnId { get; set; }
        public string? DocPropertyName { get; set; }
        public string? ReportColumnName { get; set; }
        public string? DoctypeName { get; set; }
        public string? AppTitle { get; set; }
        public string? ReportName { get; set; }
        /// <summary>
        /// These three come from separate uniqueid columns; GetQuery aliases each one so the
        /// same-named columns of the apps, doctypes and reports tables stay apart.
        /// </summary>
        public string? AppUniqueId { get; set; }
        public string? DoctypeUniqueId { get; set; }
        public string? ReportUniqueId { get; set; }

        public enum Property
		{
            RuleProviderId,
            RuleProviderName,
            InstalledAppId,	
		}
						
		public string __TableName { get { return "vw_ellanoautomation_ruleprovidersinfo"; } }
        public override Select GetQuery() 
        {
            // Some selected columns, such as isany, tenantid and versionguid, have no property
            // declared in this class; pk_id repeats ruleproviderid under a second name.
            var columns = new[] {
                "ellanoautomation_ruleproviders.ruleproviderid",
                "ellanoautomation_ruleproviders.ruleprovidername",
                "ellanoautomation_ruleproviders.installedappid",
                "ellanoautomation_ruleproviders.doctypeid",
                "ellanoautomation_ruleproviders.reportid",
                "ellanoautomation_ruleproviders.docpropertyid",
                "ellanoautomation_ruleproviders.reportcolumnid",
                "ellanoautomation_ruleproviders.tenantid",
                "ellanoautomation_ruleproviders.isany",
                "ellanoautomation_ruleproviders.versionguid",
                "ellanoautomation_ruleproviders.statusid",
                "ellanoautomation_ruleproviders.createddate",
                "ellanoautomation_ruleproviders.createdby",
                "ellanoautomation_ruleproviders.lastupdateddate",
                "ellanoautomation_ruleproviders.lastupdatedby",
                "ellanoautomation_ruleproviders.latid",
                "ellanoautomation_ruleproviders.lngid",
                "ellanoautomation_ruleproviders.sourceid",
                "ellanoautomation_ruleproviders.ownerid",
                "ellanoautomation_ruleproviders.remoteid",
                "ellanoforms_doctypes.doctypename",
                "ellanoforms_doctypes.uniqueid AS doctypeuniqueid",
                "ellanoforms_docproperties.docpropertyname",
                "ellano_installedapps.apptitle",
                "ellano_installedapps.uniqueid AS appuniqueid",
                "ellanoanalytics_reports.reportname",
                "ellanoanalytics_reports.uniqueid AS reportuniqueid",
                "ellanoanalytics_reportcolumns.reportcolumnname",
                "ellanoautomation_ruleproviders.ruleproviderid AS pk_id"
            };
			
			// Left joins keep every provider row even when an id points at nothing. Example: a
			// provider with a matching reportid and an unmatched doctypeid returns reportname
			// filled and doctypename null.
			return new Select("ellanoautomation_ruleproviders")
			.Columns(columns)
			.LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellanoautomation_ruleproviders.installedappid", "ellano_installedapps.installedappid"))
			.LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoautomation_ruleproviders.doctypeid", "ellanoforms_doctypes.doctypeid"))
			.LeftOuterJoin("ellanoforms_docproperties", Exp.EqColumns("ellanoautomation_ruleproviders.docpropertyid", "ellanoforms_docproperties.docpropertyid"))
			.LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoautomation_ruleproviders.reportid", "ellanoanalytics_reports.reportid"))
			.LeftOuterJoin("ellanoanalytics_reportcolumns", Exp.EqColumns("ellanoautomation_ruleproviders.reportcolumnid", "ellanoanalytics_reportcolumns.reportcolumnid"));
		}

        /// <summary>
        /// Sorts on lastupdateddate ascending, so the least recently updated provider comes first;
        /// a new SortList is built per call.
        /// </summary>
        public SortList GetDefaultSort()
        {

			SortList orderby = new SortList();
			orderby.Add(new Sort("lastupdateddate", Ellano.Data.Enums.SortOrder.Ascending));					
			return orderby;
        }
    }
}
