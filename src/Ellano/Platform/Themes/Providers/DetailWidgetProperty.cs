/*
 * A detail row like DetailWidgetProperties without the BaseProvider base. It adds ConverterValue
 * next to ConverterType.
 */
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers
{
    public class DetailWidgetProperty
    {
        public string Label { get; set; }
        public string Value { get; set; }
        public long PropertyIndex { get; set; }
        public string HyperLink { get; set; }
        public string ConverterValue { get; set; }
        public ConverterType ConverterType { get; set; }
    }
}
