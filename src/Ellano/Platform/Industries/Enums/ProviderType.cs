/*
 * Kinds of provider, numbered from 1 with All first, so the default value 0 names no member.
 */
namespace Ellano.Platform.Industries.Enums
{
    public enum ProviderType
    {
        All = 1,
        Apps = 2,
        DataLists = 3,
        Roles = 4,
        Forms = 5,
        Reports = 6,
        Widgets = 7,
        Portlets = 8,
        DashBoardPortlets = 9
    }
}
