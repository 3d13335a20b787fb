namespace Ellano.Platform.Common.Enums
{
    /// <summary>
    /// The types of devices the apis can be interacted in are defines as below
    /// </summary>
    public enum UserDeviceTypes
    {
        /// <summary>
        /// If trhe device is android device.
        /// </summary>
        Android = 1,

        /// <summary>
        /// If teh device is an IOS device like iPhone, iPad etc
        /// </summary>
        IOS = 2,

        /// <summary>
        /// If the device is blackberry
        /// </summary>
        BlackBerry=3,

        /// <summary>
        /// For devices with windows operating systems
        /// </summary>
        Windows=4
    }
}
