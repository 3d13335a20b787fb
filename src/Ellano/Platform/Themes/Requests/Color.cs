namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;

    /// <summary>
    /// Color class
    /// </summary>
    public class Color : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets colorId
        /// </summary>
        public long ColorId { get; set; }

        /// <summary>
        /// Gets or sets colorName
        /// </summary>
        public string ColorName { get; set; }

        /// <summary>
        /// Gets or sets colorCode
        /// </summary>
        public string ColorCode { get; set; }

        /// <summary>
        /// Gets or sets background
        /// </summary>
        public string Background { get; set; }
    }
}
