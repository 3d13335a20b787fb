/*
 * Report lifecycle states from Draft = 1 to Void = 4.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum ReportStatus
    {
        Draft = 1,
        Active = 2,
        Published = 3,
        Void = 4
    }
}
