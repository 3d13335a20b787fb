/*
 * Widget layout kinds are numbered from 0, so an unset value is UserDesigned.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum WidgetLayout
    {
        UserDesigned = 0,
        Detail = 1,
        Kpi = 2,
        List = 3,
        Report=4,
        Map=5
    }
}
