using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Infos
{
    /// <summary>
    /// The tenant's tracking settings as read from ellanogps_gpssettings; the newest row first.
    /// </summary>
    public class GpsSetting : BaseInfo, IInfo
    {
        public long GpsSettingId { get; set; }
        public int Distance { get; set; }
        public int TimeInterval { get; set; }
        public int IntervalType { get; set; }

        public string __TableName { get { return "ellanogps_gpssettings"; } }

        public SortList GetDefaultSort()
        {
            return new SortList
            {
                new Sort("GpsSettingId", SortOrder.Descending),
            };
        }
    }
}
