/*
 * Sub-report kinds; None = 0 is the default value of the enum.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum SubReportType
    {
        None = 0,
        Report = 1,
        Detail = 2
    }
}
