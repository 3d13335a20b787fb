/*
 * Widget designs are grouped by their name prefix (Details, KPI, List) and numbered 1 to 11, so 0
 * names no member.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum WidgetDesignType
    {
        Details_SingleColumn = 1,
        Details_SingleColumnNoBorder = 2,
        Details_DoubleColumn = 3,
        Details_DoubleColumnNoBorder = 4,
        KPI_Default = 5,
        KPI_Comparison = 6,
        KPI_Achivement = 7,
        List = 8,
        List_Horizontal_Double = 9,
        List_Horizontal_Triple = 10,
        List_Horizontal_Quadruple = 11

    }
}
