using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Infos
{
    /// <summary>
    /// A user's tracking status as read from ellanogps_gpsusers, one row per UserId.
    /// </summary>
    public class GpsUser : BaseInfo, IInfo
    {
        public long GpsUserId { get; set; }
        public long UserId { get; set; }
        public int GPSStatusId { get; set; }

        public enum Property
        {
            UserId
        }

        public string __TableName { get { return "ellanogps_gpsusers"; } }

        public SortList GetDefaultSort()
        {
            return new SortList
            {
                new Sort("UserId", SortOrder.Ascending),
            };
        }
    }
}
