namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// Property indexes of the report builder's detail widget, in the order it shows them.
    /// </summary>
    public enum ReportDetailIndex
    {
        OnClick = 1,
        DynamicParameters = 2,
        InstalledApp = 3,
        SearchColumns = 4,
        IsNotification = 5,
        IsInternalReport = 6,
        StaticFilter = 7,
        NoOfRecords = 8
    }
}
