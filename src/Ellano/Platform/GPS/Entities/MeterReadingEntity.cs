/*
 * Describes a row of GalmelioGps_MeterReadings that ties a contact and vehicle type to a trip and
 * trip group, holding start and end odometer readings with their dates.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// Odometer reading for a vehicle over a trip, stored in GalmelioGps_MeterReadings under
    /// MeterReadingId.
    /// </summary>
    public class MeterReadingEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The setter is private, so only this class can assign the key.
        /// </summary>
        public long __Id { get; private set; }
        public long ContactId { get; set; }
        public long VehicleTypeId { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// EndDate may be null, but EndReading is not nullable and reads 0 when unset.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public double StartReading { get; set; }
        public double EndReading { get; set; }
        public long TripId { get; set; }
        public long TripGroupId { get; set; }
        public string __PkColumn { get { return "MeterReadingId"; } }
        public string __TableName { get { return "GalmelioGps_MeterReadings"; } }
    }
}
