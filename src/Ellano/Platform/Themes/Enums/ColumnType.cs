/*
 * Uses the same names and numbers as ChartType, with zero unnamed.
 */
namespace Ellano.Platform.Themes.Enums
{

    public enum ColumnType
    {
        Xaxis = 1,
        Yaxis = 2,
        GroupBy = 3
    }



}
