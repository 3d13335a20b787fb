/*
 * Layouts start at zero, so UserDesigned is the default value.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum WidgetLayout
    {
        UserDesigned = 0,
        Detail = 1,
        Kpi = 2,
        List = 3,
        Report = 4,
        Map=5,
        TwoColumn = 6
    }
}
