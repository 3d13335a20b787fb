/*
 * Names a trip group and holds its status; Trip and MeterReading refer to it by TripGroupId.
 */
using Ellano.Platform.Data;
using Ellano.Platform.GPS.Enums;

namespace Ellano.Platform.GPS.Requests
{
    public class TripGroup : BaseRequest
    {
        public long TripGroupId { get; set; }
        
        public string TripGroupName { get; set; }
        
        public TripGroupStatus TripGroupStatus { get; set; }
    }
}
