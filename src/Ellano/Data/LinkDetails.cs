/*
 * Describes a linked KPI or report tile: its data and CSS class as strings, a link URL, two report
 * ids, colour, icon, maximize flag, selected columns with their labels, height and app
 * configurations. Everything is a settable property with no checks. Five extra auto-properties
 * cover the KPI setting, script, static script path, custom HTML and date-filter flag. These are
 * never set by a constructor. ToString serializes the whole object, the extra properties included,
 * to JSON.
 */
using System.Collections.Generic;
using System.Text.Json;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Data
{
    public class LinkDetails
    {
        private string _data;

        private string _class;

        private string _linkUrl;

        /// <summary>
        /// Id of the report this tile shows, kept apart from _LinkReportId, which names the report
        /// the tile links to.
        /// </summary>
        private long _reportid;

        private string _reportname;
        private string _color;

        private string _icon;
        private bool _IsMaximize;
        private long _LinkReportId;
        private string _selected_columns;

        private string _cssproperty;
        private string _kpiheight;
        private string _selected_columns_labels;

        private List<AppConfiguration> _AppConfigurations;
        public LinkDetails()
        {
        }

        /// <summary>
        /// Takes fourteen positional arguments in an order that does not follow the fields:
        /// appConfigurations sits between Selected_Columns and CssProperty, and KpiHeight comes
        /// after Selected_Columns_Labels. Several are adjacent strings, so a misordered call still
        /// compiles. KpiSetting, Js, StaticJsPath and CustomHtml stay null and DateFilterApplied
        /// stays false until a caller sets them.
        /// </summary>
        public LinkDetails(string data, string className, string linkurl, long reportid, string reportname, string color, string icon, bool IsMaximize, long LinkReportId, string Selected_Columns, List<AppConfiguration> appConfigurations, string CssProperty, string Selected_Columns_Labels,string KpiHeight)
        {
            _data = data;
            _class = className;
            _linkUrl = linkurl;
            _reportid = reportid;
            _reportname = reportname;
            _color = color;
            _icon = icon;
            _IsMaximize = IsMaximize;
            _AppConfigurations = appConfigurations;
            _LinkReportId = LinkReportId;
            _selected_columns = Selected_Columns;
            _selected_columns_labels = Selected_Columns_Labels;
            _cssproperty = CssProperty;
            _kpiheight = KpiHeight;
        }

        public string Data { get => _data; set => _data = value; }

        public string Class { get => _class; set => _class = value; }

        public string LinkUrl { get => _linkUrl; set => _linkUrl = value; }

        public long ReportId { get => _reportid; set => _reportid = value; }

        public string ReportName { get => _reportname; set => _reportname = value; }
        public string Color { get => _color; set => _color = value; }

        public string Icon { get => _icon; set => _icon = value; }
        public bool IsMaximize { get => _IsMaximize; set => _IsMaximize = value; }
        public long LinkReportId { get => _LinkReportId; set => _LinkReportId = value; }

        /// <summary>
        /// The column selection and its labels are single strings, so any splitting into separate
        /// columns happens outside this class.
        /// </summary>
        public string Selected_Columns { get => _selected_columns; set => _selected_columns = value; }

        public string CssProperty { get => _cssproperty; set => _cssproperty = value; }
        public string Selected_Columns_Labels { get => _selected_columns_labels; set => _selected_columns_labels = value; }
        public string KpiHeight { get => _kpiheight; set => _kpiheight = value; }

        public List<AppConfiguration> AppConfigurations { get => _AppConfigurations; set => _AppConfigurations = value; }

        // The KPI widget's setting, script, static script path, custom html and date-filter flag.
        public string KpiSetting { get; set; }
        public string Js { get; set; }
        public string StaticJsPath { get; set; }
        public string CustomHtml { get; set; }
        public bool DateFilterApplied { get; set; }

        public override string ToString()
        {
            // The JSON keeps the underscore names, Selected_Columns and Selected_Columns_Labels,
            // so consumers must read them under those keys.
            return JsonSerializer.Serialize(this);
        }
    }
}
