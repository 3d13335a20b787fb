namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the DataListType
    /// </summary>
    public enum DataListType
    {
        /// <summary>
        /// This List Returns data with the help of a Query.
        /// </summary>
        Query = 1,

        /// <summary>
        /// This List Returns data with the help of a Provider.
        /// </summary>
        Provider = 2,

        /// <summary>
        /// This List Returns data with the help of a Object.
        /// </summary>
        Object = 3,

        /// <summary>
        /// This List Returns data with the help of a Function.
        /// </summary>
        Function = 4,

        /// <summary>
        /// This List Returns data with the help of Api.
        /// </summary>
        ExternalApi = 5,
        Database = 6
    }
}
