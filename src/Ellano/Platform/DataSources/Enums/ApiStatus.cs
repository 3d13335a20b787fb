namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Represents the ApiStatus
    /// </summary>
    public enum ApiStatus
    {
        /// <summary>
        /// The Draft in ApiStatus
        /// </summary>
        Draft = 1,

        /// <summary>
        /// Represents the Inprogress in ApiStatus
        /// </summary>
        Inprogress = 2,

        /// <summary>
        /// Represents the Failed in ApiStatus
        /// </summary>
        Failed = 3,

        /// <summary>
        /// Represents the Completed in ApiStatus
        /// </summary>
        Completed = 4,

        InProgress = Inprogress
    }
}
