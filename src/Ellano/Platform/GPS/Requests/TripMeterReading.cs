/*
 * Combines meter reading fields with the related trip, route and trip group fields in one flat
 * record. The trip-related fields repeat those of Trip and TripGroup, so a single object can carry
 * a reading together with its trip's status and group name.
 */
using Ellano.Platform.Data;
using Ellano.Platform.GPS.Enums;
using System;

namespace Ellano.Platform.GPS.Requests
{
    public class TripMeterReading : BaseRequest
    {
        public long MeterReadingId { get; set; }
        
        public long ContactId { get; set; }
        
        public long VehicleTypeId { get; set; }
        
        public DateTime StartDate { get; set; }
        
        public DateTime? EndDate { get; set; }
        
        public double StartReading { get; set; }
        
        public double EndReading { get; set; }
        
        public long TripId { get; set; }

        public long RouteId { get; set; }

        public long TripGroupId { get; set; }

        public string TripGroupName { get; set; }

        public long ToAddressId { get; set; }
        
        public string RefGuid { get; set; }

        public TripStatus TripStatus { get; set; }
        
        /// <summary>
        /// An int here, while TripTrack holds the same kind of value as the TripTrackStatus enum.
        /// </summary>
        public int TripTrackStatus { get; set; }

        public TripGroupStatus TripGroupStatus { get; set; }
    }
}
