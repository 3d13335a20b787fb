/*
 * Tags apps as internal or external; values start at one, so the default zero matches neither.
 */
namespace Ellano.Platform.Apps.Managers
{
    internal enum AppDynamicStatus
    {
        Internal = 1,
        External = 2
    }
}
