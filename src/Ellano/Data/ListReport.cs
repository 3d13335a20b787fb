/*
 * Carries one page of a list report: rows as string-keyed dictionaries, the total record count,
 * page index and size, titles, template and header text, script, icon and grouping column. It also
 * holds switches for search, paging and sorting. The class does no paging arithmetic; it only
 * stores what a caller computed. ToString serializes every public property to JSON, including
 * those declared after it.
 */
using System.Collections.Generic;
using System.Text.Json;
using Ellano.Platform.Apps.Infos;
using WidgetConfigurations = Ellano.Platform.Themes.Infos.WidgetConfigurations;

namespace Ellano.Data
{
    public class ListReport
    {
        private List<Dictionary<string, object>> _data;

        /// <summary>
        /// Declared long while the page fields are int, so the total may be larger than any single
        /// page position.
        /// </summary>
        private long _totalRecords;

        private int _pageIndex;

        private int _pageSize;

        private string _JS;


        private bool _IsSearchable;
        private bool _IsPagination;
        private bool _IsSortable;


        private string _Icon;
        private string _title;
        private string _templateText;
        private string _headerText;

        private string _groupBy;

        /// <summary>
        /// Although the property is named LinkUrl, it holds a whole AppConfiguration object, not a
        /// URL string.
        /// </summary>
        private AppConfiguration _LinkUrl;

        private WidgetConfigurations _AppConfigurations;

        public ListReport()
        {
        }

        /// <summary>
        /// Positional order is templateText and headerText first, then data and paging, with Icon
        /// and GroupBy last. The three bool flags are adjacent, so their order has to match
        /// exactly.
        /// </summary>
        public ListReport(string templateText, string headerText, List<Dictionary<string, object>> data, long totalRecords, int pageIndex, int pageSize, string title, AppConfiguration linkUrl, string JS, WidgetConfigurations appConfigurations, bool IsSearchable, bool IsPagination, bool IsSortable,string Icon,string GroupBy)
        {
            _data = data;
            _totalRecords = totalRecords;
            _pageIndex = pageIndex;
            _pageSize = pageSize;
            _templateText = templateText;
            _headerText = headerText;
            _title = title;
            _LinkUrl = linkUrl;
            _JS = JS;
            _AppConfigurations = appConfigurations;
            _IsSearchable = IsSearchable;
            _IsPagination = IsPagination;
            _IsSortable = IsSortable;
            _Icon = Icon;
            _groupBy = GroupBy;
        }


        /// <summary>
        /// Only stored, never checked against PageSize or TotalRecords; whether counting starts at
        /// zero or one is up to the caller.
        /// </summary>
        public int PageIndex { get => _pageIndex; set => _pageIndex = value; }

        public int PageSize { get => _pageSize; set => _pageSize = value; }

        public long TotalRecords { get => _totalRecords; set => _totalRecords = value; }
        public string TemplateText { get => _templateText; set => _templateText = value; }

        public string HeaderText { get => _headerText; set => _headerText = value; }
        public string Title { get => _title; set => _title = value; }

        public AppConfiguration LinkUrl { get => _LinkUrl; set => _LinkUrl = value; }

        public List<Dictionary<string, object>> Data { get => _data; set => _data = value; }

        /// <summary>
        /// Holds a single WidgetConfigurations object grouping several lists, not a list of
        /// AppConfiguration as the name suggests.
        /// </summary>
        public WidgetConfigurations AppConfigurations { get => _AppConfigurations; set => _AppConfigurations = value; }

        public override string ToString()
        {
            // Property order in the JSON follows declaration order, so JS and the flags declared
            // below come after Data and AppConfigurations.
            return JsonSerializer.Serialize(this);
        }

        public string JS { get => _JS; set => _JS = value; }

        public bool IsSearchable { get => _IsSearchable; set => _IsSearchable = value; }
        public bool IsPagination { get => _IsPagination; set => _IsPagination = value; }
        public string Icon { get => _Icon; set => _Icon = value; }
        public bool IsSortable { get => _IsSortable; set => _IsSortable = value; }
        public string GroupBy { get => _groupBy; set => _groupBy = value; }
    }
}
