namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the DataListProvider
    /// </summary>
    public enum DataProvider
    {
        /// <summary>
        /// The Sql in DataListProvider
        /// </summary>
        Sql = 1,

        /// <summary>
        /// The NoSql in DataListProvider
        /// </summary>
        NoSql = 2,

        // Other sources 027's data-list providers name.
        EllanoDataListProvider = 3,
        Logs = 4,
        Mysql = 5,
        Druid = 6,
        SqLite = 7,

        // The source 016's reminder data lists name.
        Dev = 8,
    }
}
