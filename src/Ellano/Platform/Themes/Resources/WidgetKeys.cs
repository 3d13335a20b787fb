/*
 * Names the short widget keys for details, KPI, list and report widgets, without the Ellano_
 * prefix that WidgetDesigns values carry. Many field names match a WidgetDesigns field. The key
 * strings do not always match the field name, though, so a stored key holds the value rather than
 * the field name.
 */
namespace Ellano.Platform.Themes.Resources
{
	public static class WidgetKeys
	{
        public static string Details_Custom = "Details_Custom";
        /// <summary>
        /// Values differ from the field names here: Details_SingleColumn is Details_Single_Column,
        /// Details_SingleColumnNoBorder is Details_Single_Column_NoBorder, Details_SplitColumns is
        /// Details_SplitColumn and Description is Details_Description.
        /// </summary>
        public static string Details_SingleColumn = "Details_Single_Column";
        public static string Details_SingleColumnNoBorder = "Details_Single_Column_NoBorder";
        public static string Details_DoubleColumn = "Details_Double_Column";
        public static string Details_SplitColumns = "Details_SplitColumn";
        public static string Description = "Details_Description";
        public static string Details_SingleData = "Details_SingleData";

        public static string KPI_Default = "KPI_Default";
        public static string KPI_TwoValue = "KPI_TwoValue";
        public static string KPI_Comparison = "KPI_Comparison";
        public static string KPI_KPISingleValueWithPercentage = "KPI_KPISingleValueWithPercentage";
        public static string KPI_DefaultValueWithRatio = "KPI_DefaultValueWithRatio";
        public static string KPI_Carousel = "KPI_Carousel";
        /// <summary>
        /// KPI_Achivement has no field of the same name in WidgetDesigns.
        /// </summary>
        public static string KPI_Achivement = "KPI_Achivement";
        public static string KPI_Icon = "KPI_Icon";

        public static string KPI_Icon_Color = "KPI_Icon_Color";
        public static string KPI_Icon_Bg_Color = "KPI_Icon_Bg_Color";
        public static string KPI_Left_Bar_color_Icon = "KPI_Left_Bar_color_Icon";
        public static string KPI_KPISingleValueWithborder = "KPI_KPISingleValueWithborder";
        public static string KPI_TwoValue_BottomBar_color = "KPI_TwoValue_BottomBar_color";
        public static string KPI_TwoValue_BgColor = "KPI_TwoValue_BgColor";
        public static string KPI_TwoValue_LineCenter = "KPI_TwoValue_LineCenter";
        public static string KPI_TwoValue_PieIcon = "KPI_TwoValue_PieIcon";
        public static string KPI_KPISingleValueWithPercentage_ProgressBar = "KPI_KPISingleValueWithPercentage_ProgressBar";
        public static string KPI_KPISingleValueWithPercentage_BgColor = "KPI_KPISingleValueWithPercentage_BgColor";
        public static string KPI_ComparisonRightBar_color = "KPI_ComparisonRightBar_color";
        public static string KPI_ComparisonBottomBar_Color = "KPI_ComparisonBottomBar_Color";
        public static string KPI_KPISingleValueWithPie_Icon = "KPI_KPISingleValueWithPie_Icon";

        /// <summary>
        /// KPI_CarouselSliderBgColor and KPI_CarouselSlider have no field of the same name in
        /// WidgetDesigns, which has KPI_CarouselBgColor.
        /// </summary>
        public static string KPI_CarouselSliderBgColor = "KPI_CarouselSliderBgColor";
        public static string KPI_OwlCarouselSlider = "KPI_OwlCarouselSlider";
        /// <summary>
        /// Kpi_fulfillment and KPI_Fulfillment are distinct fields differing only in case, each
        /// holding its own name as value.
        /// </summary>
        public static string Kpi_fulfillment = "Kpi_fulfillment";
        public static string KPI_Fulfillment = "KPI_Fulfillment";
        public static string KPI_CarouselSlider = "KPI_CarouselSlider";

        /// <summary>
        /// List maps to List_Default and GroupByList to List_GroupBy; the horizontal variants have
        /// no WidgetDesigns entry.
        /// </summary>
        public static string List = "List_Default";
        public static string GroupByList = "List_GroupBy";
        public static string List_Horizontal_Double = "List_Horizontal_Double";
        public static string List_Horizontal_Triple = "List_Horizontal_Triple";
        public static string List_Horizontal_Quadruple = "List_Horizontal_Quadruple";

        public static string Report_Default = "Report_Default";
        public static string Report_WithoutHeaderAndFooter = "Report_WithoutHeaderAndFooter";
    }
}
