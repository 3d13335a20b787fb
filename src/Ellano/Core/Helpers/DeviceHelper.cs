using DeviceDetectorNET;

namespace Ellano.Core.Helpers
{
    /// <summary>
    /// Reads the browser, system and kind of device from a User-Agent header.
    /// </summary>
    public class DeviceHelper : DeviceDetector
    {
        public DeviceHelper(string userAgent) : base(userAgent)
        {
        }
    }
}
