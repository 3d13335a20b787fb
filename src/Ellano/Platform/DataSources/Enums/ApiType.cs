namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the ApiType
    /// </summary>
    public enum ApiType
    {
        /// <summary>
        /// The Data Api in Api Type
        /// </summary>
        DataApi = 1,

        /// <summary>
        /// Represents the Integration Api
        /// </summary>
        Integration = 2,

        /// <summary>
        /// Represents the Portability Api
        /// </summary>
        Portability = 3
    }
}
