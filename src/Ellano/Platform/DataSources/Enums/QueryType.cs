namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the Query Types
    /// </summary>
    public enum QueryType
    {
        /// <summary>
        /// The Design in QueryType
        /// </summary>
        Design = 1,

        /// <summary>
        /// The Query in QueryType
        /// </summary>
        Query = 2,
        Custom = 3,
        Database = 4,
        DynamicQuery = 5,
        Generated = 6,
        Sql = 7,
        TSqlDynamic = 8,
        Text = 9,
        View = 10
    }
}
