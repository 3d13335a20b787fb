/*
 * Names four widget layouts, one each for details, KPI, list and report widgets, each value being
 * Ellano_ plus the family plus WidgetLayout.
 */
namespace Ellano.Platform.Themes.Resources
{
    public static class WidgetLayouts
	{
        public static string Details = "Ellano_DetailsWidgetLayout";
        public static string KPI = "Ellano_KPIWidgetLayout";
        public static string List = "Ellano_ListWidgetLayout";
        public static string Report = "Ellano_ReportWidgetLayout";
    }
}
