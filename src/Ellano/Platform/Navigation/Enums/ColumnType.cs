/*
 * Numbers the column roles X axis, Y axis and GroupBy from 1 to 3.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum ColumnType
    {
        Xaxis = 1,
        Yaxis = 2,
        GroupBy = 3
    }
}
