/*
 * Wraps a single report's data with its link configuration, script, icon and widget
 * configurations. WidgetConfigurations here resolves to the class in this same namespace. The
 * constructor does not set Icon, which stays null until assigned. ToString returns the JSON form.
 */
using System.Text.Json;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Data
{
    public class Report
    {
        /// <summary>
        /// Typed object, so the serializer writes whatever runtime type is stored.
        /// </summary>
        private object _data;
        private string _JS;
        private string _Icon;
        private AppConfiguration _LinkUrl;
        private WidgetConfigurations _AppConfigurations;

        public Report()
        {
        }

        public Report(object data, AppConfiguration linkUrl,string JS, WidgetConfigurations appConfigurations)
        {
            _data = data;
            _LinkUrl = linkUrl;
            _JS = JS;
            _AppConfigurations = appConfigurations;
  
        }

        public object Data { get => _data; set => _data = value; }

        public WidgetConfigurations AppConfigurations { get => _AppConfigurations; set => _AppConfigurations = value; }

        public override string ToString()
        {
            return JsonSerializer.Serialize(this);
        }

        public string JS { get => _JS; set => _JS = value; }
        public string Icon { get => _Icon; set => _Icon = value; }
        public AppConfiguration LinkUrl { get => _LinkUrl; set => _LinkUrl = value; }
    }



}
