/*
 * Info record for one dated format of a series in ellano_seriesformats, holding numbering settings
 * (start, size, prefix, nullable last number), a from/to range with an undefined-end flag, and the
 * series name and description.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Series.Infos
{
    
    [Serializable()]
    public class SeriesFormat : BaseInfo, IInfo
    {
        public bool ManualNumbering { get; set; }
        public long SeriesFormatId { get; set; }
        public long SeriesId { get; set; }
        /// <summary>
        /// Format and seriesformat are distinct properties that differ in spelling and case; the
        /// Property enum names only seriesformat.
        /// </summary>
        public string Format { get; set; }
        public int StartingNumber { get; set; }
        public int NumberSize { get; set; }
        public string NumberPrefix { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        /// <summary>
        /// Nullable, so null stays distinct from a last number of zero.
        /// </summary>
        public int? LastNumber { get; set; }
        public string seriesformat { get; set; }
        public string SeriesName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Kept beside the non-nullable ToDate, since ToDate itself cannot be null.
        /// </summary>
        public bool IsToDateUndefined { get; set; }
       
        public new enum Property
        {
            SeriesId,
            SeriesFormatId,
            FromDate,
            ToDate,
            seriesformat,
            IsToDateUndefined 
        }

        public string __TableName
        {
            get { return "ellano_seriesformats"; }
        }

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("SeriesFormat", SortOrder.Ascending));
            return sortList;
        }
    }
}
