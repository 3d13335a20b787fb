/*
 * Device categories 1 to 4; a default value of 0 names none.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum DeviceTypes
    {
        Desktop = 1,
        Mobile = 2,
        MobileApp = 3,
        Tablet = 4
    }
}
