/*
 * Design variants are grouped by the prefixes Details, KPI and List and numbered 1 to 11, so zero
 * has no name.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum WidgetDesignType
    {
        Details_SingleColumn = 1,
        Details_SingleColumnNoBorder= 2,
        Details_DoubleColumn = 3,
        Details_DoubleColumnNoBorder = 4,
        KPI_Default=5,
        KPI_Comparison=6,
        KPI_Achivement=7,
        List =8,
        List_Horizontal_Double =9,
        List_Horizontal_Triple =10,
       List_Horizontal_Quadruple =11
    }
}
