/*
 * Carries the editable fields of a series, identified by SeriesId, as a serializable request
 * derived from BaseRequest; it holds data only.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Platform.Series.Infos;

namespace Ellano.Platform.Series.Requests
{
    [Serializable]
    public class UpdateSeries : BaseRequest
    {
        public long SeriesId { get; set; }
        public string SeriesName { get; set; }
        public string Description { get; set; }
        public long InstalledAppId { get; set; }
        public bool ManualNumbering { get; set; }
        public string Companies { get; set; }
        public string Branches { get; set; }        
    }
}
