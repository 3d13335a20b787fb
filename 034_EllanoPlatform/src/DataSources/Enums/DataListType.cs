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

        // Other members 027 names: lists built from a typed query, lists its own code implements, UAC lists.
        CustomQuery = 6,
        InternalImplementation = 7,
        UAC = 8
    }
}
