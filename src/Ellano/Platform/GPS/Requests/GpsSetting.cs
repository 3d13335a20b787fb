/*
 * Holds one GPS setting record: its id plus integer distance, time interval and interval type
 * values, with no units or checks here.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Requests
{
    public class GpsSetting : BaseRequest
    {
        public long GpsSettingId { get; set; }
        
        public int Distance { get; set; }
        
        public int TimeInterval { get; set; }
        
        public int IntervalType { get; set; }
    }
}
