/*
 * Carries one location sample for a user, with position, time, battery level, accuracy, distance,
 * address and provider. It is also the element type of the Locations list in UserGPSCoordinates.
 */
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.GPS.Requests
{
    public class GPSCoordinate : BaseRequest
    {
        public long GpsLocationId { get; set; }

        public long UserId { get; set; }
        
        public double BatteryLevel { get; set; }
        
        public DateTime TrackTime { get; set; }
        
        public double Latitude { get; set; }
        
        public double Longitude { get; set; }
        
        /// <summary>
        /// Holds the track time as text next to the DateTime TrackTime; nothing here keeps the two
        /// in step.
        /// </summary>
        public string TrackingTime { get; set; }
        
        public string Status { get; set; }
        
        public double Distance { get; set; }

        public string Address { get; set; }
        
        public double Accuracy { get; set; }

        public string LocationProvider { get; set; }

        public string UserName { get; set; }
    }
}
