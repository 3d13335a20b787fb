namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the Static Filter Types
    /// </summary>
    public enum StaticFilterType
    {
        /// <summary>
        /// Represents the DB in StaticFilterType
        /// </summary>
        DB = 1,

        /// <summary>
        /// Represents the Static in StaticFilterType
        /// </summary>
        Static = 2
    }
}
