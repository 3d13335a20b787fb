/*
 * Holds one detail widget ready for display. It contains the data rows as dictionaries, the
 * DetailsWidgetProperty entries with their labels and values, the widget name, the app
 * configuration, and the script, icon, link and CSS. It can be built empty and filled through the
 * setters, or filled at once by the eight-argument constructor. ToString serializes it to JSON.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Platform.Apps.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class Detail
    {
        /// <summary>
        /// Each dictionary is one row, mapping a key to its value. Object values let a row mix
        /// strings, numbers and other types.
        /// </summary>
        private List<Dictionary<string, Object>> _data;
        private List<DetailsWidgetProperty> _detailWidgetProperty;
        private string _widgetName;
        private Apps.Infos.AppConfiguration _appconfiguration;
        private string _linkurl;
        private string _js;
        private string _icon;
        private string _cssproperty;

        public Detail()
        {
        }

        /// <summary>
        /// The parameter order differs from the property order: Js, Icon and LinkUrl come in that
        /// order after AppConfiguration. Swapping two string arguments still compiles but stores
        /// them in the wrong fields. The lists are stored as given, not copied.
        /// </summary>
        public Detail(List<Dictionary<string, Object>> data, List<DetailsWidgetProperty> DetailWidgetProperties ,string WidgetName, Apps.Infos.AppConfiguration AppConfiguration, string Js, string Icon, string LinkUrl, string CssProperty)
        {

            this._data = data;
            this._detailWidgetProperty = DetailWidgetProperties;
            this._widgetName = WidgetName;
            this._appconfiguration = AppConfiguration;
            this._linkurl = LinkUrl;
            this._js = Js;
            this._icon = Icon;
            this._cssproperty = CssProperty;
        }

        public List<Dictionary<string, Object>> Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        public string WidgetName
        {
            get
            {
                return _widgetName;
            }
            set
            {
                _widgetName = value;
            }
        }
        public Apps.Infos.AppConfiguration AppConfiguration
        {
            get
            {
                return _appconfiguration;
            }
            set
            {
                _appconfiguration = value;
            }
        }
        public string LinkUrl
        {
            get
            {
                return _linkurl;
            }
            set
            {
                _linkurl = value;
            }
        }
        public string Js
        {
            get
            {
                return _js;
            }
            set
            {
                _js = value;
            }
        }

        public string Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }
        public string CssProperty
        {
            get
            {
                return _cssproperty;
            }
            set
            {
                _cssproperty = value;
            }
        }
        public List<DetailsWidgetProperty> DetailWidgetProperties
        {
            get
            {
                return _detailWidgetProperty;
            }
            set
            {
                _detailWidgetProperty = value;
            }
        }
        /// <summary>
        /// Works like DefaultWidget.ToString. Only public properties are written, and the Object
        /// values in Data are written by their runtime type.
        /// </summary>
        public override string ToString()
        {
            return System.Text.Json.JsonSerializer.Serialize(this);
        }
    }
}
