/*
 * Registers GPSLocationManager as the type the container supplies for IGPSLocationManager.
 */
using Ellano.Dependency;
using Ellano.Platform.GPS.Managers;

namespace Ellano.Platform.Geo
{
    public class GeoLocationDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IGPSLocationManager, GPSLocationManager>();
        }
    }
}
