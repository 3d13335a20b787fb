using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// Trip for a contact within a trip group, stored in GalmelioGps_Trips keyed by TripId.
    /// </summary>
    public class TripEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public long TripId { get; set; }
        public long ContactId { get; set; }
        public long TripGroupId { get; set; }
        public long ToAddressId { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Non-nullable, so an unfinished trip still carries a DateTime value here,
        /// default(DateTime) unless set.
        /// </summary>
        public DateTime EndDate { get; set; }
        public int TripStatusId { get; set; }
        public string RefGuid { get; set; }
        public string __TableName { get { return "GalmelioGps_Trips"; } }

        public string __PkColumn { get { return "TripId"; } }
    }
}
