using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// Per-user position row in ellanogps_userlocations, keyed by the string UserLocationId,
    /// carrying the same fields as a captured location.
    /// </summary>
    public class UserLocationEntity : BaseEntity,IEntity<string>
    {
        public string __Id { get; set; }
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
        /// <summary>
        /// Separate table from ellanogps_gpslocations, so writes to one do not appear in the
        /// other.
        /// </summary>
        public string __TableName { get { return "ellanogps_userlocations"; } }
        public string __PkColumn { get { return "UserLocationId"; } }
    }
}
