using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// One captured position per row in ellanogps_gpslocations, keyed by the string GpsLocationId;
    /// __PkColumn names that column, so renaming the property means changing the string too.
    /// </summary>
    public class GPSLocationEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
        public string GpsLocationId { get; set; }
        public long UserId { get; set; }
        public DateTime TrackTime { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Battery level and accuracy travel with each fix, so a reading can be judged by device
        /// state at capture time.
        /// </summary>
        public double BatteryLevel { get; set; }
        public double Accuracy { get; set; }
        public string LocationProvider { get; set; }
        public string UserName { get; set; }

        public string __TableName { get { return "ellanogps_gpslocations"; } }
        public string __PkColumn { get { return "GpsLocationId"; } }
    }
}
