/*
 * Sorts app configuration entries into separate lists for grouped and ungrouped widgets, grouped
 * and ungrouped widget items, and widget settings; each list stays null until it is assigned.
 */
using Ellano.Platform.Apps.Infos;
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Infos
{
    public class WidgetConfigurations
    {
        public WidgetConfigurations()
        {
        }

        public List<AppConfiguration> WidgetGrouped { get; set; }

        public List<AppConfiguration> WidgetUnGrouped { get; set; }

        public List<AppConfiguration> WidgetItemGrouped { get; set; }

        public List<AppConfiguration> WidgetItemUnGrouped { get; set; }

        public List<AppConfiguration> WidgetSettings { get; set; }
    }
}
