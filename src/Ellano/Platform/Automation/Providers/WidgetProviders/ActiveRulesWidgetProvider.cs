/*
 * Declares the Active Rules dashboard widget for the NotificationRule app. Its properties are
 * constants: a three-column width, a component file with its entry expression, and the same widget
 * key under both UniqueId and UniqueKey. The provider supplies no settings and no app
 * configurations of its own.
 */
using System.Collections.Generic;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Automation.Providers.WidgetProviders
{
    using Apps = Ellano.Platform.Automation.Resources.Apps;
    public class ActiveRulesWidgetProvider : IReportWidgetProvider
    {
        /// <summary>
        /// Assembly-qualified name of this class. Keep it in step with the class and namespace.
        /// </summary>
        public string Assembly => "Ellano.Platform.Automation.Providers.WidgetProviders.ActiveRulesWidgetProvider,Ellano.Platform.Automation";

        public string ThumbImageUrl => "";

        public string ImageUrl => "";

        public List<WidgetSetting> WidgetSettings => null;

        public string Description => "";

        public string Icon => null;

        /// <summary>
        /// Holds two parts separated by a comma: the script path, then the expression that obtains
        /// the component instance.
        /// </summary>
        public string FilePath => "platform/automation/components/activerules.widget.js,Ellano.Platform.Automation.Components.ActiveRules.Instance()";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "Active Rules";

        public UniqueKey UniqueId => Widgets.ActiveRulesWidget;

        public string Parameter => "";

        public string LinkUrl => "";

        /// <summary>
        /// A new list is built on each read. It names the NotificationRule app as the only app this
        /// widget belongs to.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Apps.NotificationRule };

        public UniqueKey UniqueKey => Widgets.ActiveRulesWidget;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.ApexChart;

        public WidgetType WidgetType => WidgetType.ImageText;

        public ColumnWidth Width => ColumnWidth.ThreeColumn;

        public string WidgetLayoutUniqueName => null;

        public string WidgetDesignName => null;

        public string Js => "";

        public string TemplateText => "";

        /// <summary>
        /// Returns a new, empty list each time, so this widget adds no app configuration entries.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
