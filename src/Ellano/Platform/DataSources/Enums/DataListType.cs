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
        CustomQuery = 6,
        Database = 7,
        Default = 8,
        Dynamic = 9,
        FilterView = 10,
        InternalImplementation = 11,
        List = 12,
        Lists = 13,
        Lookup = 14,
        Platform = 15,
        SingleSelect = 16,
        Standard = 17,
        StoreProcedure = 18,
        System = 19,
        Tables = 20,
        UAC = 21
    }
}
