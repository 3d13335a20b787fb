/*
 * Describes one template key row and builds the query that loads it with display names from
 * related tables. GetQuery starts at ellanoautomation_eventtemplatekeys and joins the owning
 * template and that template's event. It then looks up the doc property, doc type, report and two
 * report columns, so ids and their names arrive together on one row. The Property enum names the
 * fields a caller can refer to, and GetDefaultSort supplies a newest-first order.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Automation.Requests;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Core;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;

namespace Ellano.Platform.Automation.Infos
{
    public class EventTemplateKey : BaseInfo, IInfo
    {
        #region Properties

        public long TemplateKeyId { get; set; }
   
        /// <summary>
        /// TemplateId is the inner-join key to ellanoautomation_eventtemplates, so every loaded key
        /// has an existing template row.
        /// </summary>
        public long TemplateId { get; set; }

        public string KeyName { get; set; }

        /// <summary>
        /// ReportId, ReportColumnId and ResultColumnId are each left-joined to the analytics
        /// tables, and an id that matches no row leaves the matching name null.
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// DocpropertyId is the only route to DoctypeName, because the doc type is found through
        /// the doc property's doctypeid, so a key without a doc property also has no doc type name.
        /// </summary>
        public long DocpropertyId { get; set; }

        public long ReportColumnId { get; set; }

        public long ResultColumnId { get; set; }

        public string ReportName { get; set; }

        public string DocpropertyName { get; set; }

        /// <summary>
        /// ReportColumnName and ResultColumnName come from the same report-columns table joined
        /// twice: once on reportcolumnid and once, as ellanoanalytics_reportcolumns_1, on
        /// resultcolumnid. For example, ids 5 and 9 yield the names of columns 5 and 9.
        /// </summary>
        public string ReportColumnName { get; set; }

        public string ResultColumnName { get; set; }
        
        public string DoctypeName { get; set; }

        /// <summary>
        /// ReportQuery is copied from the joined report row, so it is null when ReportId matches no
        /// report.
        /// </summary>
        public string ReportQuery { get; set; }
        /// <summary>
        /// EventDocTypeId is the doc type of the template's event, read through the eventdoc alias,
        /// and is independent of DoctypeName, which follows the doc property.
        /// </summary>
        public long EventDocTypeId { get; set; }

        #endregion

        #region IInfo

        /// <summary>
        /// __TableName names a view, while GetQuery builds its own select over the base table and
        /// its joins, so a column change may need to be made in both.
        /// </summary>
        public string __TableName
        {
            get { return "vw_ellanoautomation_eventtemplatekeysinfo"; }
        }
        public enum Property
        {
            TemplateKeyId,
            TemplateId,
            NotesText,
            Language,
            DifferentiatorId,
            EventDocTypeId
        }
        /// <summary>
        /// The column list, joins and aliases together decide the property mapping.
        /// resultcolumnname and eventdoctypeid exist only through their AS aliases, so renaming an
        /// alias breaks the match with ResultColumnName and EventDocTypeId.
        /// </summary>
        public override Select GetQuery()
        {
            // The audit columns from statusid through deviceid have no property declared in this
            // class. The joined name columns and the two aliases at the end fill the name fields
            // and EventDocTypeId above.
            string [] columns =  new string[] { "ellanoautomation_eventtemplatekeys.templatekeyid", "ellanoautomation_eventtemplatekeys.templateid", "ellanoautomation_eventtemplatekeys.keyname", "ellanoautomation_eventtemplatekeys.reportid", "ellanoautomation_eventtemplatekeys.docpropertyid", "ellanoautomation_eventtemplatekeys.reportcolumnid","ellanoautomation_eventtemplatekeys.resultcolumnid",                              
                                "ellanoautomation_eventtemplatekeys.statusid", "ellanoautomation_eventtemplatekeys.versionguid", "ellanoautomation_eventtemplatekeys.createddate", 
                                "ellanoautomation_eventtemplatekeys.createdby", "ellanoautomation_eventtemplatekeys.lastupdateddate", "ellanoautomation_eventtemplatekeys.lastupdatedby", 
                                "ellanoautomation_eventtemplatekeys.latid", "ellanoautomation_eventtemplatekeys.lngid", "ellanoautomation_eventtemplatekeys.sourceid", "ellanoautomation_eventtemplatekeys.ownerid", 
                                "ellanoautomation_eventtemplatekeys.remoteid", "ellanoautomation_eventtemplatekeys.tenantid", "ellanoautomation_eventtemplatekeys.installedappid", 
                                "ellanoautomation_eventtemplatekeys.ipaddress", "ellanoautomation_eventtemplatekeys.deviceid", "ellanoforms_docproperties.docpropertyname", "ellanoforms_doctypes.doctypename",
                                                "ellanoanalytics_reports.reportname","ellanoanalytics_reports.reportquery","ellanoanalytics_reportcolumns.reportcolumnname",
                                                "ellanoanalytics_reportcolumns_1.reportcolumnname AS resultcolumnname", "eventdoc.doctypeid as eventdoctypeid" };

			// The two inner joins drop any key whose template or template event row is missing.
			// The later left joins keep a key even when it has no doc property, report or column,
			// and those name fields then come back null.
			return new Select("ellanoautomation_eventtemplatekeys").Columns(columns)
                .InnerJoin("ellanoautomation_eventtemplates", Exp.EqColumns("ellanoautomation_eventtemplates.templateid " ,"ellanoautomation_eventtemplatekeys.templateid"))
                .InnerJoin("ellanoautomation_events as eventdoc", Exp.EqColumns("eventdoc.eventid ", "ellanoautomation_eventtemplates.eventid"))
                .LeftOuterJoin("ellanoforms_docproperties", Exp.EqColumns("ellanoautomation_eventtemplatekeys.docpropertyid " ,"ellanoforms_docproperties.docpropertyid"))
                    .LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoforms_doctypes.doctypeid " ,"ellanoforms_docproperties.doctypeid"))
                    .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoautomation_eventtemplatekeys.reportid" , "ellanoanalytics_reports.reportid"))
                    .LeftOuterJoin("ellanoanalytics_reportcolumns", Exp.EqColumns("ellanoautomation_eventtemplatekeys.reportcolumnid " , "ellanoanalytics_reportcolumns.reportcolumnid"))
                    .LeftOuterJoin("ellanoanalytics_reportcolumns ellanoanalytics_reportcolumns_1", Exp.EqColumns("ellanoautomation_eventtemplatekeys.resultcolumnid","ellanoanalytics_reportcolumns_1.reportcolumnid"));
        }

        /// <summary>
        /// Sorts on the mixed-case name LastUpdatedDate, unlike the lowercase spelling the other
        /// records use.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var sorts = new SortList();
            sorts.Add(new Sort("LastUpdatedDate", SortOrder.Desc));
            return sorts;
        }
        #endregion
    }
}
