namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the UnionTypes
    /// </summary>
    public enum UnionType
    {
        /// <summary>
        /// Represents the Union
        /// </summary>
        Union = 1,

        /// <summary>
        /// Represents the UnionAll
        /// </summary>
        UnionAll = 2
    }
}
