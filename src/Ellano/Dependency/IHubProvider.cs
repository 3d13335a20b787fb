using System.Collections.Generic;

namespace Ellano.Dependency
{
    /// <summary>
    /// Gives the SignalR hubs of an area and the paths they are mapped to.
    /// </summary>
    public interface IHubProvider
    {
        List<HubPattern> Map();
    }
}
