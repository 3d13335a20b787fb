/*
 * Maps each user's tracking status to the ellanogps_gpsusers table.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// Per-user tracking status in ellanogps_gpsusers.
    /// </summary>
    public class GPSUserEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        /// <summary>
        /// This key column name is settable rather than constant, so it stays null until assigned.
        /// </summary>
        public string __PkColumn { get; set; }
        public long GpsUserId { get; set; }
        public long UserId { get; set; }
        public int GPSStatusId { get; set; }
        public string __TableName { get { return "ellanogps_gpsusers"; } }
    }
}
