namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;

    /// <summary>
    /// HiddenParameters class
    /// </summary>
    public class HiddenParameters
    {
        /// <summary>
        /// Gets or sets Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets DataType
        /// </summary>
        public string DataType { get; set; }
    }
}
