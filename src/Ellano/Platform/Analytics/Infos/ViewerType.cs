/*
 * Presents the viewers of reports as one list, whatever their kind: template, calendar, map or
 * card views. GetQuery builds a union of four selects. Each maps its own table's id, name, display
 * name, report, display mode, status and view-all columns onto one shared set of names, tags its
 * rows with a text type and a numeric type id, and fills paging and card mode where its list has
 * none. __TableName names a view, and GetDefaultSort orders the combined rows by viewer name.
 */
using Ellano.Platform.Data;
using System.Linq;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : ViewerTypes(Info Class)
    ///</summary>
    public class ViewerType : BaseInfo, IInfo
    {
        ///<summary>
        ///ViewerId
        ///</summary>
        public long ViewerId { get; set; }
        ///<summary>
        ///ViewerName
        ///</summary>
        public string ViewerName { get; set; }
        ///<summary>
        ///DisplayName
        ///</summary>
        public string DisplayName { get; set; }
        ///<summary>
        ///ReportId
        ///</summary>
        public long ReportId { get; set; }
        ///<summary>
        ///ViewerTypeName
        ///</summary>
        public string ViewerTypeName { get; set; }
        ///<summary>
        ///ViewerTypeId
        ///</summary>
        public int ViewerTypeId { get; set; }
        ///<summary>
        ///DisplayModeTypeId
        ///</summary>
        public int DisplayModeTypeId { get; set; }
        ///<summary>
        ///ViewAll
        ///</summary>
        public bool ViewAll { get; set; }
        ///<summary>
        ///PageSize
        ///</summary>
        public int PageSize { get; set; }
        ///<summary>
        ///IsCardMode
        ///</summary>
        public bool IsCardMode { get; set; }

        public string __TableName
        {
            get
            {
                return "vw_ellanoanalytics_viewertypesinfo";
            }
        }

        /// <summary>
        /// ViewerType and StatusId match output columns of GetQuery (viewertype, statusid) rather
        /// than properties declared in this class.
        /// </summary>
        public enum Property
        {
            ViewerId,
            ViewerName,
            ReportId,
            ViewerType,
            ViewerTypeId,
            StatusId,
            ViewAll
        }

        public override Select GetQuery()
        {

            // All four column lists must give the same number of columns in the same order,
            // because a SQL union lines them up by position; each has 11. Only this template
            // branch reads pagesize and card mode from real columns. btrim strips leading and
            // trailing spaces from the names, and ::text is PostgreSQL cast syntax.
            string[] TemplateColumns = new string[] { "ellanoanalytics_templateview.templateviewid AS viewerid",
                                                 "btrim(ellanoanalytics_templateview.templatename::text) AS viewername",
                                                 "btrim(ellanoanalytics_templateview.displayname::text) AS displayname",
                                                 "ellanoanalytics_templateview.reportid",
                                                 "ellanoanalytics_templateview.displaymodetypeid",
		                                         "'template'::text AS viewertype",
                                                 "2 AS viewertypeid",
                                                 "ellanoanalytics_templateview.statusid",
                                                 "ellanoanalytics_templateview.viewall",
                                                 "ellanoanalytics_templateview.pagesize as pagesize",
                                                 "ellanoanalytics_templateview.enablecardmode as iscardmode"};

            // Calendar rows carry viewertypeid 3. This list reads no paging or card columns, so
            // the constants 0 and false fill those positions to keep the count and types in line
            // with the template branch.
            string[] CalendarColumns = new string[] {
                                                 "ellanoanalytics_calendarview.calendarviewid AS viewerid",
                                                 "btrim(ellanoanalytics_calendarview.calendarname::text) AS viewername",
                                                 "btrim(ellanoanalytics_calendarview.displayname::text) AS displayname",
                                                 "ellanoanalytics_calendarview.reportid",
                                                 "ellanoanalytics_calendarview.displaymodetypeid",
		                                         "'calendar'::text AS viewertype",
                                                 "3 AS viewertypeid",
                                                  "ellanoanalytics_calendarview.statusid",
                                                  "ellanoanalytics_calendarview.viewall",
                                                  "0 as pagesize",
                                                "false as iscardmode"};


            // Map rows carry viewertypeid 4 and use the same 0 and false fillers in the last two
            // positions.
            string[] MapColumns = new string[] {
                                                 "ellanoanalytics_mapview.mapviewid AS viewerid",
                                                 "btrim(ellanoanalytics_mapview.mapname::text) AS viewername",
                                                 "btrim(ellanoanalytics_mapview.displayname::text) AS displayname",
                                                 "ellanoanalytics_mapview.reportid",
                                                 "ellanoanalytics_mapview.displaymodetypeid",
		                                         "'map'::text AS viewertype",
                                                 "4 AS viewertypeid",
                                                 "ellanoanalytics_mapview.statusid",
                                                 "ellanoanalytics_mapview.viewall",
                                                 "0 as pagesize",
                                                 "false as iscardmode"};

            // Card rows carry viewertypeid 5. iscardmode is still the constant false here, so only
            // template rows can give IsCardMode as true.
            string[] CardColumns = new string[] {
                                                 "ellanoanalytics_cardview.cardviewid AS viewerid",
                                                 "btrim(ellanoanalytics_cardview.cardname::text) AS viewername",
                                                 "btrim(ellanoanalytics_cardview.displayname::text) AS displayname",
                                                 "ellanoanalytics_cardview.reportid",
                                                 "ellanoanalytics_cardview.displaymodetypeid",
		                                         "'card'::text AS viewertype",
                                                 "5 AS viewertypeid",
                                                 "ellanoanalytics_cardview.statusid",
                                                 "ellanoanalytics_cardview.viewall",
                                                 "0 as pagesize",
                                                 "false as iscardmode"};

           // Ids come from separate tables, so viewerid alone can repeat. For example, a template
           // with id 7 and a calendar with id 7 both give viewerid 7 and are told apart by
           // viewertypeid 2 and 3. In SQL the first select's column names become the names of the
           // union's columns.
           return new Select("ellanoanalytics_templateview")
               .Columns(TemplateColumns)
              .Union(new Select("ellanoanalytics_calendarview").Columns(CalendarColumns))
                  .Union(new Select("ellanoanalytics_mapview").Columns(MapColumns))
                .Union(new Select("ellanoanalytics_cardview").Columns(CardColumns));
        }
        /// <summary>
        /// Orders by ViewerName ascending.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("ViewerName", Ellano.Data.Enums.SortOrder.Ascending) }
            };
        }
    }
}
