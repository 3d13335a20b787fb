/*
 * Report kinds start at zero, so Table is the default value.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum ReportType
    {
        Table = 0,
        Chart = 1,
        Rdlc = 2,
        Widget = 3,
        View = 4
    }
}
