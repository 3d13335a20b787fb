/*
 * Holds one random series record as a request: its code, status, applied date, length and type,
 * with no validation of its own.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Enums;

namespace Ellano.Platform.Series.Requests
{
    /// <summary>
    /// One random series code and its length.
    /// </summary>
    [Serializable]
    public class RandomSeries : BaseRequest
    {
        public long RandomSeriesId { get; set; }

        public string RandomSeriesCode { get; set; }

        public bool SeriesStatus { get; set; }

        public DateTime AppliedDate { get; set; }

        public int SeriesLength { get; set; }

        /// <summary>
        /// An enum here, unlike the int SeriesType on CreateSeries.
        /// </summary>
        public SeriesType SeriesType { get; set; }
    }
}
