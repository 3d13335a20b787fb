/*
 * Groups five AppConfiguration lists by widget and item level, grouped or ungrouped, plus
 * settings. None has a default, so each stays null until assigned.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Data
{
    public class WidgetConfigurations
    {
        public List<AppConfiguration> WidgetGrouped { get; set; }
        public List<AppConfiguration> WidgetUnGrouped { get; set; }
        public List<AppConfiguration> WidgetItemGrouped { get; set; }
        public List<AppConfiguration> WidgetItemUnGrouped { get; set; }
        public List<AppConfiguration> WidgetSettings { get; set; }
    }
}
