/*
 * Serializable result of generating a series code, naming its series and format.
 */
using System;

namespace Ellano.Platform.Series.Infos
{
    [Serializable()]
    public class GeneratedSeries
    {
        public long SeriesId { get; set; }
        public long SeriesFormatId { get; set; }
        public string SeriesCode { get; set; }
    }
}
