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

        EllanoDataListProvider = NoSql,
        Logs = NoSql,
        Mysql = 5,
        Druid = 6,
        SqLite = 7,
        Dev = NoSql,
    }
}
