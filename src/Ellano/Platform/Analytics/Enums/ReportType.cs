/*
 * Report kinds from None = 0 to JSON = 19. Each value is distinct and consecutive, so a stored
 * number maps to exactly one name.
 */
namespace Ellano.Platform.Analytics.Enums
{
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

        Dynamic = 9,
        SqlQuery = 10,

        DataSource = 11,
        Server = 12,
        Datalist = 13,
        ReportList = 14,
        Listing = 15,

        ListView = 16,
        CustomReport = 17,
        List = 18,
        JSON = 19,
    }
}
