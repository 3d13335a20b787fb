/*
 * Favorite targets App, Report and Dashboard are numbered 1 to 3, and zero is unnamed.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum FavoriteType
    {
        App = 1,
        Report = 2,
        Dashboard = 3
    }
}
