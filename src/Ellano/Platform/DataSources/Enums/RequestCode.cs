namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the RequestCodes
    /// </summary>
    public enum RequestCode
    {
        /// <summary>
        /// The None in RequestCode.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Queueable in RequestCode.
        /// </summary>
        Queueable = 1,

        /// <summary>
        /// The Multiple in RequestCode.
        /// </summary>
        Multiple = 2,
        /// <summary>
        /// The Both in RequestCode
        /// </summary>
        Both = 3
    }
}
