using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;
using Ellano.Platform.Analytics.Requests;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    /// <summary>
    /// Request model for a list widget, including its paging and search settings.
    /// </summary>
    public class ListWidget : BaseRequest
    {
        /// <summary>
        ///     Table unique identity
        /// </summary>
        public long ListWidgetId { get; set; }

        /// <summary>
        ///     Portlet Identification
        /// </summary>
        public long WidgetId { get; set; }
        /// <summary>
        ///     This property is used to get the app integration identification
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// The lowercase names page, rows and searchtext are kept as they are, because renaming
        /// them changes the serialized field names.
        /// </summary>
        public int page { get; set; }
        public int rows { get; set; }
        public long WidgetLayoutId { get; set; }

        public long WidgetDesignId { get; set; }

        /// <summary>
        /// FromDate and ToDate are strings and are not parsed here.
        /// </summary>
        public string FromDate { get; set; }

        public string ToDate { get; set; }

        public long DataListId { get; set; }

        public string Parameters { get; set; }

        public string Title { get; set; }

        public string searchtext { get; set; }

        public bool IsSearchable { get; set; }

        public bool IsPagination { get; set; }

        public bool IsSortable { get; set; }

        public string HeaderText { get; set; }

        public string TemplateText { get; set; }

        public string JS { get; set; }

        public string Icon { get; set; }

        public string LinkUrl { get; set; }

        /// <summary>
        ///     This property is used to get the Unique Id
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        /// Because of the using directive at the top, HiddenParameters resolves to the Analytics
        /// type here.
        /// </summary>
        public List<HiddenParameters> InputParameters { get; set; }
    }
}
