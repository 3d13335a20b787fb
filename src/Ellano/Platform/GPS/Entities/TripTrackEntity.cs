using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// Links a trip to one captured position, stored in galmelioGps_TripTrack under TripTrackId.
    /// </summary>
    public class TripTrackEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; private set; }
        public long TripId { get; set; }
        public int TripTrackStatusId { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Typed long, while the location record's own key is a string.
        /// </summary>
        public long GpsLocationId { get; set; }
        public string __PkColumn { get { return "TripTrackId"; } }

        /// <summary>
        /// Table name casing differs from the other GalmelioGps_ tables; it is passed as written.
        /// </summary>
        public string __TableName { get { return "galmelioGps_TripTrack"; } }
    }
}
