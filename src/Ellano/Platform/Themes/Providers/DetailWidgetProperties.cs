/*
 * One label/value row of a detail widget, derived from BaseProvider. It carries a hyperlink, an
 * ordering index and a converter type.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers
{
    public class DetailWidgetProperties : BaseProvider
    {
        public string Label { get; set; }
        public string Value { get; set; }
        public long PropertyIndex { get; set; }
        public string HyperLink { get; set; }
        public ConverterType ConverterType { get; set; }
    }
}
