/*
 * Marks a tracking step of a trip, with its status, start date and a location id.
 */
using Ellano.Platform.Data;
using Ellano.Platform.GPS.Enums;
using System;
using MongoDB.Bson;

namespace Ellano.Platform.GPS.Requests
{
    public class TripTrack : BaseRequest
    {
        /// <summary>
        /// A MongoDB ObjectId, kept apart from the numeric TripTrackId.
        /// </summary>
        public ObjectId _id { get; set; }

        public long TripTrackId { get; set; }
        
        public long TripId { get; set; }
        
        public TripTrackStatus TripTrackStatus { get; set; }
        
        public DateTime StartDate { get; set; }
        
        /// <summary>
        /// A string here, while GPSCoordinate keys its location id as a long.
        /// </summary>
        public string GpsLocationId { get; set; }
    }
}
