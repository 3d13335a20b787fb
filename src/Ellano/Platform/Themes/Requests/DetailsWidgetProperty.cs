namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;
    using Ellano.Platform.Themes.Enums;

    /// <summary>
    /// DetailsWidgetProperty  Class
    /// </summary>
    public class DetailsWidgetProperty : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets DetailsWidgetPropertyId
        /// </summary>
        public long DetailsWidgetPropertyId { get; set; }

        /// <summary>
        /// Gets or sets DetailWidgetId
        /// </summary>
        public long DetailWidgetId { get; set; }

        /// <summary>
        /// Gets or sets Label
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets DetailsWidgetValue
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets HyperLink
        /// </summary>
        public string HyperLink { get; set; }

        /// <summary>
        /// Gets or sets PropertyIndex
        /// </summary>
        public long PropertyIndex { get; set; }

        /// <summary>
        /// Gets or sets ConvertType
        /// </summary>
        public ConverterType ConverterType { get; set; }

        /// <summary>
        /// Gets or sets ConvertValue
        /// </summary>
        public string ConverterValue { get; set; }
    }
}
