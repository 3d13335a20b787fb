/*
 * Report kinds are numbered from 0, so an unset value is Table.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum ReportType
    {
        Table = 0,
        Chart = 1,
        Rdlc = 2,
        Widget = 3,
        View = 4
    }
}
