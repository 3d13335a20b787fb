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

        // Other kinds 027's data-list providers name.
        Sql = 3,
        View = 4
    }
}
