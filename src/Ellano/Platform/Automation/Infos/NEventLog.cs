using System;

using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    /// <summary>
    /// Event log object built on NBaseInfo. Its ids are strings (__Id, EventLogId, RefId) rather
    /// than the Int64 ids used by EventLog, and it reads the plain ellanoautomation_eventlogs
    /// table instead of a view with joins.
    /// </summary>
    public class NEventLog : NBaseInfo, IInfo
    {

        public enum Property
        {
            EventLogId,
            ContactId,
            CommentId,
            EventId,
            RefId,
            EventLogStatusId

        }		// end enum Property

        public string __Id { get; set; }

        public string EventLogId { get; set; }

        public Int64 UserId { get; set; }

        public Int64 CommentId { get; set; }

        public Int64 EventId { get; set; }

        public String Notes { get; set; }

        public String OldValue { get; set; }

        public String NewValue { get; set; }

        public int EventLogStatusId { get; set; }

        public String RefId { get; set; }

        public String IconColor { get; set; }

        public String Keys { get; set; }

        public String UpdatedColumnName { get; set; }

        public EventTemplateNote EventTemplateNote { get; set; }


        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="NEventLog"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="NEventLog"/> table name</returns>
        public override string __TableName
        {
            get
            {
                return "ellanoautomation_eventlogs";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="NEventLog"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellanoautomation_eventlogs");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="NEventLog"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="NEventLog"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Oldest first, the reverse of the descending order used by the other log objects.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Sort("createddate", SortOrder.Ascending));
            return defaultSort;
        }
        #endregion

    }
}
