using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Entities
{
    /// <summary>
    /// Named group of trips in GalmelioGps_TripGroups; key column TripGroupId, set only from within
    /// this class.
    /// </summary>
    public class TripGroupEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; private set; }
        public string TripGroupName { get; set; }
        public int TripGroupStatusId { get; set; }
        public string __PkColumn { get { return "TripGroupId"; } }
        public string __TableName { get { return "GalmelioGps_TripGroups"; } }
    }
}
