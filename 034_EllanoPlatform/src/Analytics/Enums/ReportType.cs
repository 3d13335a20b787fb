namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// None is 0 and so is the default report type.
    /// </summary>
    public enum ReportType
    {
        None = 0,
        Table = 1,
        Chart = 2,
        KPI = 3,
        API = 4,
        Rdlc =5,
        View = 6,
        Report = 7,
        Pivot = 8,

        // Other names 027's providers use.
        Dynamic = 9,
        SqlQuery = 10,

        // Names the 030 app report providers use.
        DataSource = 11,
        Server = 12,
        Datalist = 13,
        ReportList = 14,
        Listing = 15,

        // Names the 031 and 037 report providers use.
        ListView = 16,
        CustomReport = 17,
        // Other names 016's providers use: list reports with row templates, JSON-read reports.
        List = 18,
        JSON = 19,
    }
}
