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

        // Other sources 027's data-list providers name. The API logs and queue (027) and the
        // reminders (016) are document collections, so those lists read from NoSql (2): their
        // QueryString is a collection name, which the data-list save and GetData take as such.
        EllanoDataListProvider = NoSql,
        Logs = NoSql,
        Mysql = 5,
        Druid = 6,
        SqLite = 7,
        Dev = NoSql,
    }
}
