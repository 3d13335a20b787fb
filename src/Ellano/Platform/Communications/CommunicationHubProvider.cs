/*
 * Exposes NotificationHub at the path /notificationhub to whatever host collects IHubProvider
 * mappings, building a new list on each call to Map.
 */
using System.Collections.Generic;
using Ellano.Dependency;
using Ellano.Platform.Communications.Hubs;

namespace Ellano.Platform.Communications
{
    public class CommunicationHubProvider : IHubProvider
    {
        public List<HubPattern> Map()
        {
            var hubPatterns = new List<HubPattern>();
            // This is the only pattern added, so the hub is reachable only at this path.
            hubPatterns.Add(new HubPattern { Pattern = "/notificationhub", Hub = typeof(NotificationHub) });
            return hubPatterns;
        }
    }
}
