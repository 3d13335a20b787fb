/*
 * Links a user id to an integer GPS status code under its own record id.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Requests
{
    public class GpsUser : BaseRequest
    {
        public long GpsUserId { get; set; }

        public long UserId { get; set; }

        public int GPSStatusId { get; set; }
    }
}
