/*
 * Carries one location sample for a user, with the same position, time, battery, accuracy,
 * distance, address and provider fields as GPSCoordinate. Its record id is UserLocationId, not
 * GpsLocationId.
 */
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.GPS.Requests
{
    public class UserCordinate : BaseRequest
    {
        public long UserLocationId { get; set; }
        
        public long UserId { get; set; }
        
        public string UserName { get; set; }
        
        public double BatteryLevel { get; set; }
        
        public DateTime TrackTime { get; set; }
        
        public double Latitude { get; set; }
        
        public double Longitude { get; set; }
        
        /// <summary>
        /// Text form of the time beside TrackTime; nothing here keeps the two values consistent.
        /// </summary>
        public string TrackingTime { get; set; }
        
        public string Status { get; set; }
        
        public double Distance { get; set; }

        public string Address { get; set; }
        
        public double Accuracy { get; set; }

        public string LocationProvider { get; set; }
    }
}
