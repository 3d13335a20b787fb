using System;

namespace Ellano.Platform.GPS.Infos
{
    /// <summary>
    /// One point of the route an employee travelled on a trip, in the order the track was
    /// recorded. Distance is the kilometres covered from the route's first point to this one.
    /// </summary>
    public class EmployeeRoute
    {
        public long TripId { get; set; }
        public string GpsLocationId { get; set; }
        public long UserId { get; set; }
        public DateTime TrackTime { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Address { get; set; }
        public double Distance { get; set; }
    }
}
