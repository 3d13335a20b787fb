/*
 * Data shape for one widget, as exchanged by ILayoutManager.ExportWidgets and ImportWidgets. It
 * holds names, unique keys for the widget, its design, its data list and its report, and lists of
 * included and excluded role names. It also holds the layout kind with detail, KPI and report
 * design objects, grid size and position, and URL, script and parameter text.
 */
using System.Collections.Generic;
using Ellano.Platform.Navigation.Enums;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Navigation.Providers
{
    public class Widget
    {
        public string WidgetName { get; set; }
        public UniqueKey UniqueKey { get; set; }
        /// <summary>
        /// Roles are referred to by name strings rather than numeric ids.
        /// </summary>
        public List<string> IncludedRoles { get; set; }
        public List<string> ExcludedRoles { get; set; }
        public UniqueKey DesignKey { get; set; }
        public UniqueKey DataListKey { get; set; }
        public WidgetLayout Layout { get; set; }
        public DetailWidgetDesign DetailWidgetDesign { get; set; }
        public KpiWidgetDesign KpiWidgetDesign { get; set; }
        public ReportWidgetDesign ReportWidgetDesign { get; set; }
        public int WidgetTypeId { get; set; }
        public int WidgetFormatId { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public bool IsMandatory { get; set; }
        public string WidgetUrl { get; set; }
        public string Js { get; set; }
        public string Parameters { get; set; }
        /// <summary>
        /// Held as a string rather than a bool.
        /// </summary>
        public string IsFilterable { get; set; }
        public List<string> AppProviders { get; set; }
        public List<AppConfiguration> WidgetConfigurations { get; set; }
        /// <summary>
        /// Both the report's key and the report object itself are carried.
        /// </summary>
        public UniqueKey ReportUniqueKey { get; set; }
        public Report Report { get; set; }
        public string OldAppTitle { get; set; }
        public string NewAppTitle { get; set; }
    }
}
