/*
 * Groups one user's id and name with a list of GPSCoordinate samples; marked Serializable.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.GPS.Requests
{
    [System.Serializable]
    public class UserGPSCoordinates : BaseRequest
    {
        public long UserId { get; set; }
        
        public string UserName { get; set; }
        
        public List<GPSCoordinate> Locations { get; set; }
    }
}
