using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Infos
{
    /// <summary>
    /// A track point of a trip as kept in the tenant's document store (galmelioGps_TripTrack);
    /// TripTrackId is the document's ObjectId as text and GpsLocationId that of the position in
    /// ellanogps_gpslocations.
    /// </summary>
    public class TripTrack : NBaseInfo, IInfo
    {
        public string TripTrackId { get; set; }
        public long TripId { get; set; }
        public int TripTrackStatusId { get; set; }
        public DateTime StartDate { get; set; }
        public string GpsLocationId { get; set; }

        public enum Property
        {
            TripId
        }

        public override string __TableName { get { return "galmelioGps_TripTrack"; } }

        public SortList GetDefaultSort()
        {
            return new SortList
            {
                new Sort("StartDate", SortOrder.Ascending),
            };
        }
    }
}
