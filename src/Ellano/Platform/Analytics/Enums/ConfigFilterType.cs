/*
 * Filter configuration kinds: link to a sub-report, link to itself, or plain filter.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum ConfigFilterType
    {
        LinkSubReport = 1,
        LinkItSelf = 2,
        Filter = 3
    }
}
