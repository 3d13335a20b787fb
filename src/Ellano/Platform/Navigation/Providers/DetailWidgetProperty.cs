/*
 * Data holder for one property shown in a detail widget: its label, value, position index,
 * optional hyperlink and a converter with its argument. ConverterType defaults to None, which is
 * 0, unless it is set.
 */
using Ellano.Data;
using Ellano.Platform;
using Ellano.Platform.Navigation.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.DataList.Records;
using Ellano.Platform.Navigation.Enums;
using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Navigation.Providers
{
    public class DetailWidgetProperty
    {
        public string Label { get; set; }
        public string Value { get; set; }
        public long PropertyIndex { get; set; }
        public string HyperLink { get; set; }
        public ConverterType ConverterType { get; set; }
        public string ConverterValue { get; set; }
    }
}
