namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the Clause Types
    /// </summary>
    public enum ClauseType
    {
        /// <summary>
        /// Represents the OrderBy Clause
        /// </summary>
        OrderBy = 1,

        /// <summary>
        /// Represents the GroupBy Clause
        /// </summary>
        GroupBy = 2,

        /// <summary>
        /// Represents the Having Clause
        /// </summary>
        Having = 3
    }
}
