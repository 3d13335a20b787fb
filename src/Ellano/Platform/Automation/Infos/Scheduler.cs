/*
 * Holds a named scheduler with a tenure amount and tenure type id, backed by
 * ellanoautomation_schedulers and sorted by name ascending. It declares no GetQuery of its own.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Infos
{
    public class Scheduler : BaseInfo, IInfo
    {
        public int SchedulerId { get; set; }
        public string? SchedulerName { get; set; }
        public int Tenure { get; set; }
        public int TenureTypeId { get; set; }
        public string? SystemName { get; set; }
        /// <summary>
        /// A list of further Scheduler objects nested in a scheduler; it is null until assigned.
        /// </summary>
        public List<Scheduler> SystemNameList { get; set; }

        public enum Property
        {
            SchedulerId,
            SchedulerName,
            Tenure,
            TenureTypeId,
            SystemName
        }

        public string __TableName { get { return "ellanoautomation_schedulers"; } }

        public SortList GetDefaultSort()
        {
            SortList orderby = new SortList();
            orderby.Add(new Sort("SchedulerName", Ellano.Data.Enums.SortOrder.Ascending));
            return orderby;
        }
    }
}
