/*
 * Holds string constants for default roles, role permissions, widget layouts, widget designs,
 * widget keys and tag categories. They are static fields rather than const, so they cannot serve
 * as switch case labels or attribute arguments. An assignment to any of them changes the value for
 * every reader in the process.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Navigation.Resources
{
   public static class Settings
    {
        /// <summary>
        /// The default role keys share the "Ellano_Crm_" prefix with the RoleSettings keys below.
        /// </summary>
        public static string DefaultCustomerRole = "Ellano_Crm_DefaultCustomerRole";
        public static string DefaultVendorRole = "Ellano_Crm_DefaultVendorRole";
        public static string DefaultEmployRole = "Ellano_Crm_DefaultEmployRole";
    }
    public static class RoleSettings
    {
        /// <summary>
        /// Changing one of these values changes the string that every comparison against the field
        /// uses, not just the field name.
        /// </summary>
        public static string CreateLob = "Ellano_Crm_CreateLob";
        public static string UpdateLob = "Ellano_Crm_UpdateLob";
        public static string DeleteLob = "Ellano_Crm_DeleteLob";
        public static string ViewLob = "Ellano_Crm_ViewLob";
        public static string AssignManagerForLob = "Ellano_Crm_AssignManagerForLob";
    }

    /// <summary>
    /// There is one layout name for each widget kind: details, KPI, list and report. Each follows
    /// the form Ellano_&lt;Kind&gt;WidgetLayout.
    /// </summary>
    public static class WidgetLayouts
    {
        public static string Details = "Ellano_DetailsWidgetLayout";
        public static string KPI = "Ellano_KPIWidgetLayout";
        public static string List = "Ellano_ListWidgetLayout";
        public static string Report = "Ellano_ReportWidgetLayout";

    }

    /// <summary>
    /// Design names that are stored or matched as strings. Each usually has a counterpart in
    /// WidgetKeys, but the two strings differ. For example, KPI_TwoValue here is
    /// "Ellano_KPI_TwoValue_WidgetDesign", while the key is "KPI_TwoValue".
    /// </summary>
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
        /// From this entry through Kpi_fulfillment, the values drop the _WidgetDesign suffix, for
        /// example "Ellano_KPI_Icon_Color". Code that recognises designs by that ending would miss
        /// them.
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
        /// This value differs from KPI_Fulfillment above in letter case and suffix
        /// ("Ellano_Kpi_fulfillment" against "Ellano_KPI_Fulfillment_WidgetDesign"), so the two are
        /// distinct strings.
        /// </summary>
        public static string Kpi_fulfillment = "Ellano_Kpi_fulfillment";


        /// <summary>
        /// These are the two list designs. WidgetKeys has no TreeList entry, and its four extra
        /// list keys (GroupBy and the three Horizontal ones) have no design here.
        /// </summary>
        public static string List = "Ellano_ListWidgetDesign";
        public static string TreeList = "Ellano_TreeListWidgetDesign";


        /// <summary>
        /// There are six Details designs plus Description above, and each of them has a WidgetKeys
        /// entry.
        /// </summary>
        public static string Details_SingleColumnNoBorder = "Ellano_Details_SingleColumnNoBorder_WidgetDesign";
        public static string Details_Custom = "Ellano_Details_Custom_WidgetDesign";
        public static string Details_SingleColumn = "Ellano_Details_SingleColumn_WidgetDesign";
        public static string Details_SingleData = "Ellano_Details_SingleData_WidgetDesign";
        public static string Details_DoubleColumn = "Ellano_Details_DoubleColumn_WidgetDesign";
        public static string Details_SplitColumns = "Ellano_Details_SplitColumns_WidgetDesign";
        /// <summary>
        /// The default report design is "Ellano_ReportWidgetDesign", while its key is
        /// "Report_Default", so neither name can be derived from the other.
        /// </summary>
        public static string Report = "Ellano_ReportWidgetDesign";

        /// <summary>
        /// Like the later KPI entries, this value has no _WidgetDesign suffix, so it differs from
        /// its WidgetKeys counterpart only by the Ellano_ prefix.
        /// </summary>
        public static string Report_WithoutHeaderAndFooter = "Ellano_Report_WithoutHeaderAndFooter";
    }

    /// <summary>
    /// Short widget keys grouped as details, KPI, list and report. Most share a field name with a
    /// WidgetDesigns entry, but no single rule turns one string into the other.
    /// </summary>
    public static class WidgetKeys
    {
        //Details Keys
        public static string Details_Custom = "Details_Custom";
        /// <summary>
        /// The values keep underscores that the field names drop, for example
        /// "Details_Single_Column". Details_SplitColumns maps to the singular
        /// "Details_SplitColumn".
        /// </summary>
        public static string Details_SingleColumn = "Details_Single_Column";
        public static string Details_SingleColumnNoBorder = "Details_Single_Column_NoBorder";
        public static string Details_DoubleColumn = "Details_Double_Column";
        public static string Details_SplitColumns = "Details_SplitColumn";
        /// <summary>
        /// Description gets a Details prefix here ("Details_Description"), while its design is
        /// "Ellano_DescriptionWidgetDesign".
        /// </summary>
        public static string Description = "Details_Description";
        public static string Details_SingleData = "Details_SingleData";


        //KPI Keys
        public static string KPI_Default = "KPI_Default";
        public static string KPI_TwoValue = "KPI_TwoValue";
        public static string KPI_Comparison = "KPI_Comparison";
        public static string KPI_KPISingleValueWithPercentage = "KPI_KPISingleValueWithPercentage";
        public static string KPI_DefaultValueWithRatio = "KPI_DefaultValueWithRatio";
        public static string KPI_Carousel = "KPI_Carousel";
        /// <summary>
        /// KPI_Achivement has no matching entry in WidgetDesigns.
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
        /// This value is "KPI_CarouselSliderBgColor", which is not the same as the design name
        /// "Ellano_KPI_CarouselBgColor".
        /// </summary>
        public static string KPI_CarouselSliderBgColor = "KPI_CarouselSliderBgColor";
        public static string KPI_OwlCarouselSlider = "KPI_OwlCarouselSlider";
        /// <summary>
        /// Kpi_fulfillment and KPI_Fulfillment below differ only in letter case, so a
        /// case-insensitive comparison would treat them as the same key.
        /// </summary>
        public static string Kpi_fulfillment = "Kpi_fulfillment";

        public static string KPI_Fulfillment = "KPI_Fulfillment";

        /// <summary>
        /// KPI_CarouselSlider is a separate key from KPI_Carousel and KPI_OwlCarouselSlider, and it
        /// has no design entry of its own.
        /// </summary>
        public static string KPI_CarouselSlider = "KPI_CarouselSlider";


        //List Keys
        public static string List = "List_Default";
        public static string GroupByList = "List_GroupBy";
        public static string List_Horizontal_Double = "List_Horizontal_Double";
        public static string List_Horizontal_Triple = "List_Horizontal_Triple";
        public static string List_Horizontal_Quadruple = "List_Horizontal_Quadruple";

        //Report Keys
        public static string Report_Default = "Report_Default";
        public static string Report_WithoutHeaderAndFooter = "Report_WithoutHeaderAndFooter";

    }

    public class FollowKeys
    {
    }
    public class TagCategories
    {
        /// <summary>
        /// This value uses the "EllanoCrm_" prefix, without the underscore found in the
        /// "Ellano_Crm_" settings keys.
        /// </summary>
        public static string Contacts = "EllanoCrm_Contacts";
    }

    public class PageNames
    {

    } 

    public class ErrorCodes
    {
    }

}
