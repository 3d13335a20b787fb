using MongoDB.Bson;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// Row of ellanogps_gpssettings holding the tracking interval values; key is the numeric
    /// GpsSettingId column.
    /// </summary>
    public class GpsSettingEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public long GpsSettingId { get; set; }
        public int Distance { get; set; }
        public int TimeInterval { get; set; }
        /// <summary>
        /// Stored as a plain int; the shown code defines no allowed values.
        /// </summary>
        public int IntervalType { get; set; }
		
		public string __PkColumn { get { return "GpsSettingId"; } }
        public string __TableName { get { return "ellanogps_gpssettings"; } }
    }
}
