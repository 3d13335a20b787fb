/*
 * Describes one trip for a contact within a trip group, with a destination address id, start and
 * end dates, a status and a reference string.
 */
using Ellano.Platform.Data;
using Ellano.Platform.GPS.Enums;
using System;

namespace Ellano.Platform.GPS.Requests
{
    public class Trip : BaseRequest
    {
        public long TripId { get; set; }
        
        public long TripGroupId { get; set; }
        
        public long ContactId { get; set; }
        
        public long ToAddressId { get; set; }
        
        public DateTime StartDate { get; set; }
        
        /// <summary>
        /// Unlike MeterReading, EndDate here is not nullable, so an unset end reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime EndDate { get; set; }
        
        public TripStatus TripStatus { get; set; }
        
        public string RefGuid { get; set; }
    }
}
