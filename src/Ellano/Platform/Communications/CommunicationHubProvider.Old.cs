/*
 * Registers one SignalR route, sending /notificationhub to NotificationHub, as a new single-item
 * list on each Map call.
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
            return new List<HubPattern>
            {
                new HubPattern{ Pattern="/notificationhub",Hub=typeof(NotificationHub)}
            };
        }
    }
}
