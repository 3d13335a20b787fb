/*
 * Holds one column filter for an instant reminder: a ColumnName with its ColumnValues, linked to
 * an InstantReminderId and a ReportId, stored in EllanoCommunications_ReminderFilters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;

using Ellano.Platform.Data;
using Info = Ellano.Platform.Reminders.Infos.ReminderFilter;
using Entity = Ellano.Platform.Reminders.Entities.ReminderFilterEntity;
using Ellano.Data.Sql;

namespace Ellano.Platform.Reminders.Infos
{
    public class ReminderFilter : BaseInfo, IInfo
    {
        public enum Property
        {
            ReminderFilterId,
            ColumnName,
            InstantReminderId,
            ReportId
        }

        public long ReminderFilterId { get; set; }
        public string ColumnName { get; set; }
        /// <summary>
        /// A single string with no entry in Property, unlike the other four fields.
        /// </summary>
        public string ColumnValues { get; set; }
        public long InstantReminderId { get; set; }
        public long ReportId { get; set; }

        public string __TableName
        {
            get { return "EllanoCommunications_ReminderFilters"; }
        }

        /// <summary>
        /// Returns null rather than a Select, so this info supplies no query of its own.
        /// </summary>
        public override Select GetQuery()
        {
            return null;
        }

        public SortList GetDefaultSort()
        {
            var list = new SortList();
            list.Add(new Sort("CreatedDate", SortOrder.Ascending));
            return list;
        }


    }
}
