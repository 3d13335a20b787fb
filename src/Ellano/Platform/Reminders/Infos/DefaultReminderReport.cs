/*
 * Pairs a UserId with a ReportId and an IsDefault flag, stored in
 * EllanoCommunications_DefaultReminderReports.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;

using Ellano.Platform.Data;
using Info = Ellano.Platform.Reminders.Infos.DefaultReminderReport;
using Entity = Ellano.Platform.Reminders.Entities.DefaultReminderReportEntity;

namespace Ellano.Platform.Reminders.Infos
{
    public class DefaultReminderReport : BaseInfo, IInfo
    {
        public enum Property
        {
            DefaultReportId,
            UserId,
            IsDefault,
            ReportId,
        }

        public long DefaultReportId { get; set; }
        public long UserId { get; set; }
        public long ReportId { get; set; }
        public bool IsDefault { get; set; }

        public string __TableName
        {
            get { return "EllanoCommunications_DefaultReminderReports"; }
        }

        /// <summary>
        /// Returns null rather than a Select, so this info supplies no query of its own.
        /// </summary>
        public override Select GetQuery()
        {
            return null;
        }

        /// <summary>
        /// Sorts on CreatedDate ascending, a column not declared among the properties here.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var list = new SortList();
            list.Add(new Sort("CreatedDate", SortOrder.Ascending));
            return list;
        }


    }
}
