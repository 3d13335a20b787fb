/*
 * Extends the widget provider contract with a report key, a link URL, an icon and a method that
 * returns detail widget properties.
 */
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Providers
{
    public interface IDetailWidgetProvider : IWidgetProvider
    {
        UniqueKey ReportUniqueId { get; }

        string LinkUrl { get; }

        string Icon { get; }
        List<DetailWidgetProperty> DetailWidgetProperties();
    }
}
