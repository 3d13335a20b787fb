/*
 * Names the design identifiers for dashboard widgets, grouped into description, KPI, list, details
 * and report designs. Most values are Ellano_ followed by the field name, with _WidgetDesign
 * appended for the base designs. Description, List, TreeList and Report instead append
 * WidgetDesign without an underscore. The KPI variant entries and Report_WithoutHeaderAndFooter
 * carry no suffix at all.
 */
namespace Ellano.Platform.Themes.Resources
{
	public static class WidgetDesigns
	{
        public static string Description = "Ellano_DescriptionWidgetDesign";

        public static string KPI_Carousel = "Ellano_KPI_Carousel_WidgetDesign";
        public static string KPI_Comparison = "Ellano_KPI_Comparison_WidgetDesign";
        public static string KPI_KPISingleValueWithPercentage = "Ellano_KPI_KPISingleValueWithPercentage_WidgetDesign";
        public static string KPI_DefaultValueWithRatio = "Ellano_KPI_DefaultValueWithRatio_WidgetDesign";
        public static string KPI_TwoValue = "Ellano_KPI_TwoValue_WidgetDesign";
        public static string KPI_Default = "Ellano_KPI_Default_WidgetDesign";
        public static string KPI_Icon = "Ellano_KPI_Icon_WidgetDesign";
        public static string KPI_Fulfillment = "Ellano_KPI_Fulfillment_WidgetDesign";
        /// <summary>
        /// From here to KPI_OwlCarouselSlider the values have no _WidgetDesign suffix; their names
        /// describe colours, bars, icons, borders and carousel sliders for the KPI designs above.
        /// </summary>
        public static string KPI_Icon_Color = "Ellano_KPI_Icon_Color";
        public static string KPI_Icon_Bg_Color = "Ellano_KPI_Icon_Bg_Color";
        public static string KPI_Left_Bar_color_Icon = "Ellano_KPI_Left_Bar_color_Icon";
        public static string KPI_KPISingleValueWithborder = "Ellano_KPI_KPISingleValueWithborder";
        public static string KPI_TwoValue_BottomBar_color = "Ellano_KPI_TwoValue_BottomBar_color";
        public static string KPI_TwoValue_BgColor = "Ellano_KPI_TwoValue_BgColor";
        public static string KPI_TwoValue_LineCenter = "Ellano_KPI_TwoValue_LineCenter";
        public static string KPI_TwoValue_PieIcon = "Ellano_KPI_TwoValue_PieIcon";
        public static string KPI_ComparisonRightBar_color = "Ellano_KPI_ComparisonRightBar_color";
        public static string KPI_ComparisonBottomBar_Color = "Ellano_KPI_ComparisonBottomBar_Color";
        public static string KPI_KPISingleValueWithPie_Icon = "Ellano_KPI_KPISingleValueWithPie_Icon";
        public static string KPI_KPISingleValueWithPercentage_ProgressBar = "Ellano_KPI_KPISingleValueWithPercentage_ProgressBar";
        public static string KPI_KPISingleValueWithPercentage_BgColor = "Ellano_KPI_KPISingleValueWithPercentage_BgColor";
        public static string KPI_CarouselBgColor = "Ellano_KPI_CarouselBgColor";
        public static string KPI_OwlCarouselSlider = "Ellano_KPI_OwlCarouselSlider";
        /// <summary>
        /// Kpi_fulfillment and KPI_Fulfillment differ only in case and hold different strings, so
        /// code must pick the field whose exact value it expects.
        /// </summary>
        public static string Kpi_fulfillment = "Ellano_Kpi_fulfillment";

        /// <summary>
        /// List and TreeList name the list designs; TreeList has no key of its own in WidgetKeys.
        /// </summary>
        public static string List = "Ellano_ListWidgetDesign";
        public static string TreeList = "Ellano_TreeListWidgetDesign";

        /// <summary>
        /// Each details value is Ellano_Details_ plus the variant plus _WidgetDesign, and each
        /// field has a WidgetKeys field of the same name, though some key values differ from it.
        /// </summary>
        public static string Details_SingleColumnNoBorder = "Ellano_Details_SingleColumnNoBorder_WidgetDesign";
        public static string Details_Custom = "Ellano_Details_Custom_WidgetDesign";
        public static string Details_SingleColumn = "Ellano_Details_SingleColumn_WidgetDesign";
        public static string Details_SingleData = "Ellano_Details_SingleData_WidgetDesign";
        public static string Details_DoubleColumn = "Ellano_Details_DoubleColumn_WidgetDesign";
        public static string Details_SplitColumns = "Ellano_Details_SplitColumns_WidgetDesign";

        /// <summary>
        /// Report_WithoutHeaderAndFooter carries no WidgetDesign suffix, unlike Report.
        /// </summary>
        public static string Report = "Ellano_ReportWidgetDesign";
        public static string Report_WithoutHeaderAndFooter = "Ellano_Report_WithoutHeaderAndFooter";
    }
}
