namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the OrderBy values
    /// </summary>
    public enum OrderBy
    {
        /// <summary>
        /// Represents the Asc
        /// </summary>
        Asc = 1,

        /// <summary>
        /// Represents the Desc
        /// </summary>
        Desc = 2
    }
}
