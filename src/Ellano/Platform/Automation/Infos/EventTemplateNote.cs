/*
 * Describes one template note and builds the query that loads it together with its template's
 * event and doc type. GetQuery selects the note's own columns, then walks from notes to templates
 * to events to doc types through a chain of left joins, so each note row carries the event name,
 * alias and doc type id. The Property enum names the filterable fields, and GetDefaultSort orders
 * notes newest first.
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
    public class EventTemplateNote : BaseInfo, IInfo
    {
        #region Properties
        public long TemplateNoteId { get; set; }
        public long TemplateId { get; set; }
        public string NotesText { get; set; }
        /// <summary>
        /// LanguageId is an int id column, while EventTemplate keeps a string Language.
        /// </summary>
        public int LanguageId { get; set; }
        /// <summary>
        /// EventId, EventAliasName and AutoCompleteObject are read from the joined template row,
        /// and EventName and DoctypeId from the joined event row.
        /// </summary>
        public long EventId { get; set; }
        public string EventName { get; set; }
        public long DoctypeId { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string EventAliasName { get; set; }
        public string AutoCompleteObject { get; set; }
        #endregion

        #region IInfo

        public string __TableName
        {
            get { return "vw_ellanoautomation_eventtemplatenotesinfo"; }
        }
        /// <summary>
        /// DoctypeId and EventId are columns of the joined events and templates tables, not of the
        /// notes table itself.
        /// </summary>
        public enum Property
        {
            TemplateNoteId,
            TemplateId,
            NotesText,
            LanguageId,
            DoctypeId,
            EventId,
            IsSystemGenerated
        }
        /// <summary>
        /// All joins are left joins, so a note is returned even when its template, event or doc
        /// type row is missing. The joined fields then come back null.
        /// </summary>
        public override Select GetQuery()
        {
            // The note's templatenoteid is selected twice, the second time under the generic pk_id
            // alias.
            string[] columns = new string[] {"ellanoautomation_eventtemplatenotes.templatenoteid", "ellanoautomation_eventtemplatenotes.templateid", "ellanoautomation_eventtemplatenotes.notestext", "ellanoautomation_eventtemplatenotes.languageid", "ellanoautomation_eventtemplatenotes.issystemgenerated",
                                "ellanoautomation_eventtemplatenotes.statusid", "ellanoautomation_eventtemplatenotes.versionguid", "ellanoautomation_eventtemplatenotes.createddate", 
                                "ellanoautomation_eventtemplatenotes.createdby", "ellanoautomation_eventtemplatenotes.lastupdateddate", "ellanoautomation_eventtemplatenotes.lastupdatedby", "ellanoautomation_eventtemplatenotes.latid", "ellanoautomation_eventtemplatenotes.lngid", 
                                "ellanoautomation_eventtemplatenotes.sourceid", "ellanoautomation_eventtemplatenotes.ownerid", "ellanoautomation_eventtemplatenotes.remoteid", "ellanoautomation_eventtemplatenotes.tenantid", 
                                "ellanoautomation_eventtemplatenotes.installedappid", "ellanoautomation_eventtemplatenotes.ipaddress", "ellanoautomation_eventtemplatenotes.deviceid", "ellanoautomation_eventtemplates.eventid", "ellanoautomation_eventtemplates.eventaliasname", "ellanoautomation_eventtemplates.autocompleteobject", 
                                "ellanoautomation_events.eventname", "ellanoautomation_events.doctypeid", "ellanoforms_doctypes.doctypename", "ellanoautomation_eventtemplatenotes.templatenoteid AS pk_id"};

            // The join order matters because each join's condition uses the table joined before
            // it: templates, then events, then doc types. A note whose template is missing
            // therefore also gets no event or doc type.
            return new Select("ellanoautomation_eventtemplatenotes").Columns(columns)
                                            .LeftOuterJoin("ellanoautomation_eventtemplates",Exp.EqColumns("ellanoautomation_eventtemplatenotes.templateid" ," ellanoautomation_eventtemplates.templateid"))
                                            .LeftOuterJoin("ellanoautomation_events", Exp.EqColumns("ellanoautomation_eventtemplates.eventid" , "ellanoautomation_events.eventid"))
                                            .LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoautomation_events.doctypeid" , "ellanoforms_doctypes.doctypeid"));
        }
        public SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Sorts on the lowercase lastupdateddate, newest first.
            sorts.Add(new Sort("lastupdateddate", SortOrder.Desc));
            return sorts;
        }
        #endregion
    }
}
