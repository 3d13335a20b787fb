/*
 * Info row for one import log entry, with counts, notes, a line number and a log type id. It
 * declares no GetQuery override, only the view name in __TableName and an ascending ImportLogId
 * default sort.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Portability.Infos
{
    public class ImportLog : BaseInfo, IInfo
    {

        public enum Property
        {
            ImportLogId,
            ImportId,
            ImportDefinitionId,
            Count,
            ErrorCount,
            Notes,
            LineNumber,
            LogTypeId

        }
        public long ImportLogId { get; set; }
        public long ImportId { get; set; }
        public long ImportDefinitionId { get; set; }
        /// <summary>
        /// Count, LineNumber and LogTypeId are int here, while the Import info declares its fields
        /// of the same names as long.
        /// </summary>
        public int Count { get; set; }
        public int ErrorCount { get; set; }
        public string Notes { get; set; }
        public int LineNumber { get; set; }
        public int LogTypeId { get; set; }

        public string __TableName => "vw_EllanoPortability_ImportLogsInfo";
        public SortList GetDefaultSort()
        {
            SortList funcSort = new SortList();
            funcSort.Add(new Sort("ImportLogId", SortOrder.Ascending));
            return funcSort;
        }

    }
}
