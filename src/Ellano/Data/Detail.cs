/*
 * Carries one detail widget's rows, its property definitions, name, app configuration, link URL,
 * script, icon and CSS text. Each row is a string-keyed dictionary. Callers can fill it through
 * the full constructor or through the setters, and ToString gives the JSON form.
 */
using System.Collections.Generic;
using System.Text.Json;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Navigation.Infos;

namespace Ellano.Data
{
    public class Detail
    {
        private List<Dictionary<string, object>> _data;

        private List<DetailsWidgetProperty> _detailWidgetProperty;
        private string _widgetName;
        private AppConfiguration _appconfiguration;

        private string _linkurl;

        private string _js;
        private string _icon;

        private string _cssproperty;

        public Detail()
        {
        }

        /// <summary>
        /// Arguments are positional and the order differs from the fields: Js and Icon come before
        /// LinkUrl, and CssProperty is last, so swapping two strings would compile but fill the
        /// wrong values.
        /// </summary>
        public Detail(List<Dictionary<string, object>> data, List<DetailsWidgetProperty> DetailWidgetProperties, string WidgetName, AppConfiguration AppConfiguration, string Js, string Icon, string LinkUrl, string CssProperty)
        {
            _data = data;
            _detailWidgetProperty = DetailWidgetProperties;
            _widgetName = WidgetName;
            _appconfiguration = AppConfiguration;
            _linkurl = LinkUrl;
            _js = Js;
            _icon = Icon;
            _cssproperty = CssProperty;
        }


        public List<Dictionary<string, object>> Data { get => _data; set => _data = value; }

        public string WidgetName { get => _widgetName; set => _widgetName = value; }

        public AppConfiguration AppConfiguration { get => _appconfiguration; set => _appconfiguration = value; }

        public string LinkUrl { get => _linkurl; set => _linkurl = value; }

        public string Js { get => _js; set => _js = value; }
        public string Icon { get => _icon; set => _icon = value; }
        public string CssProperty { get => _cssproperty; set => _cssproperty = value; }

        /// <summary>
        /// The JSON name comes from this property, DetailWidgetProperties, not from the singular
        /// field name.
        /// </summary>
        public List<DetailsWidgetProperty> DetailWidgetProperties
        {
            get => _detailWidgetProperty;
            set => _detailWidgetProperty = value;
        }

        public override string ToString()
        {
            // Null members are still written, as JSON null, under the default options.
            return JsonSerializer.Serialize(this);
        }
    }
}
