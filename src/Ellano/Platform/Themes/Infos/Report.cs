/*
 * Bundles a report's data with its widget configurations, script text and icon. The four-argument
 * constructor fills the data, link url, script and configurations, leaving Icon null until it is
 * set through its property.
 */
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Themes.Infos
{
    public class Report
    {
        private object _data = null;
        private string _JS = null;
        private string _Icon = null;
        private AppConfiguration _LinkUrl;
        private WidgetConfigurations _AppConfigurations;

        public Report()
        {
        }

        public Report(object data, AppConfiguration linkUrl, string JS, WidgetConfigurations appConfigurations)
        {
            this._data = data;
            this._LinkUrl = linkUrl;
            this._JS = JS;
            this._AppConfigurations = appConfigurations;
        }

        public object Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public WidgetConfigurations AppConfigurations
        {
            get { return _AppConfigurations; }
            set { _AppConfigurations = value; }
        }

        /// <summary>
        /// System.Text.Json writes the public properties Data, AppConfigurations, JS and Icon,
        /// serializing Data by its runtime type because it is declared as object.
        /// </summary>
        public override string ToString()
        {
            return System.Text.Json.JsonSerializer.Serialize(this);
        }

        public string JS
        {
            get { return _JS; }
            set { _JS = value; }
        }
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }
    }
}
