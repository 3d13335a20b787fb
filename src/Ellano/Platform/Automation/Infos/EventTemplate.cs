/*
 * Describes one automation event template row: the template, its event and alias, note text and
 * language, a key name, a report, and lists of key and note request objects. GetQuery builds a
 * Select over the table named by __TableName, and GetDefaultSort supplies a newest-first ordering.
 */
using System.Collections.Generic;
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
    public class EventTemplate : BaseInfo, IInfo
    {
        #region Properties

        public long TemplateId { get; set; }
   
        public long EventId { get; set; }

        public string EventAliasName { get; set; }

        public long TemplateNoteId{ get; set; }

        public string NotesText { get; set; }

        public string Language { get; set; }

        public long TemplateKeyId { get; set; }

        public string KeyName { get; set; }

        public long ReportId { get; set; }
        public string AutoCompleteObject { get; set; }
        public List<Requests.EventTemplateKey> EventTempKeys { get; set; }
		public List<Requests.EventTemplateNote> EventTempNotes { get; set; }

        #endregion

        #region IInfo

        public string __TableName
        {
            get { return "ellanoautomation_eventtemplates"; }
        }
        /// <summary>
        /// Names only some of the columns, and its members are numbered from zero in declaration
        /// order.
        /// </summary>
        public enum Property
        {
            TemplateId,
            EventId,
            DifferentiatoId,
            TemplateNoteId,
            NotesText,
            Language,
            TemplateKeyId,
            KeyName,
            ReportId
        }
        public override Select GetQuery()
        {
            return new Select(__TableName);
        }
        /// <summary>
        /// Orders by lastupdateddate descending, so the most recently updated template comes first.
        /// That column has no property on this class.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var sorts = new SortList();
            sorts.Add(new Sort("lastupdateddate", SortOrder.Desc));
            return sorts;
        }
        #endregion
    }
}
