using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Infos
{
    /// <summary>
    /// A position a user's device sent, read from the tenant's document store
    /// (ellanogps_userlocations, where UserLocationEntity is saved); UserLocationId is the
    /// document's ObjectId as text.
    /// </summary>
    public class UserLocation : NBaseInfo, IInfo
    {
        public string UserLocationId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public DateTime TrackTime { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
        public string Address { get; set; }
        public double BatteryLevel { get; set; }
        public double Accuracy { get; set; }
        public string LocationProvider { get; set; }

        public enum Property
        {
            UserId,
            TrackTime
        }

        public override string __TableName { get { return "ellanogps_userlocations"; } }

        public SortList GetDefaultSort()
        {
            return new SortList
            {
                new Sort("TrackTime", SortOrder.Ascending),
            };
        }
    }
}
