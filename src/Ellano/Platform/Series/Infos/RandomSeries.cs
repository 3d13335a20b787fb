/*
 * Info record for a random series code in Ellano_RandomSeries, with a status flag and an applied
 * date.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Series.Infos
{
    
    [Serializable()]
    public class RandomSeries: BaseInfo, IInfo
    {
        public RandomSeries()
        { }

        public long RandomSeriesId { get; set; }
        public string RandomSeriesCode { get; set; }
        public bool SeriesStatus { get; set; }
        public DateTime AppliedDate { get; set; }

        /// <summary>
        /// Hides the base enum and lists only RandomSeriesId and RandomSeriesCode, not SeriesStatus
        /// or AppliedDate.
        /// </summary>
        public new enum Property
        {
            RandomSeriesId,
            RandomSeriesCode,
        }

        public string __TableName
        {
            get { return "Ellano_RandomSeries"; }
        }

        /// <summary>
        /// Ascending by id, so ids 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("RandomSeriesId", SortOrder.Ascending));
            return sortList;
        }
    }
}
