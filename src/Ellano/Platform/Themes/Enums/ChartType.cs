/*
 * Chart roles Xaxis, Yaxis and GroupBy are numbered 1 to 3, so zero has no name.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum ChartType
    {
        Xaxis = 1,
        Yaxis = 2,
        GroupBy = 3
    }



}
