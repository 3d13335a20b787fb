namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the JoinTypes
    /// </summary>
    public enum JoinType
    {
        /// <summary>
        /// Represents the Inner
        /// </summary>
        Inner = 1,

        /// <summary>
        /// Represents the LeftOuter
        /// </summary>
        LeftOuter = 2,
        /// <summary>
        /// Represents the RightOuter
        /// </summary>
        RightOuter = 3,

        /// <summary>
        /// Represents the FullOuter
        /// </summary>
        FullOuter = 4,

        /// <summary>
        /// Represents the Cross
        /// </summary>
        Cross = 5,

        /// <summary>
        /// Represents the Self
        /// </summary>
        Self = 6
    }
}
