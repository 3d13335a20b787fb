/*
 * Records an odometer-style start and end reading for a contact's vehicle type, tied to a trip and
 * trip group.
 */
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.GPS.Requests
{
    public class MeterReading : BaseRequest
    {
        public long MeterReadingId { get; set; }
        
        public long ContactId { get; set; }
        
        public long VehicleTypeId { get; set; }
        
        public DateTime StartDate { get; set; }
        
        /// <summary>
        /// EndDate is nullable, so a reading can exist without an end; EndReading has no such
        /// marker and stays 0 until set.
        /// </summary>
        public DateTime? EndDate { get; set; }
        
        public double StartReading { get; set; }
        
        public double EndReading { get; set; }
        
        public long TripId { get; set; }
        
        public long TripGroupId { get; set; }
    }
}
