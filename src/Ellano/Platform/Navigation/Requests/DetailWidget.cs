using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Ellano.Platform.Data;
using static Ellano.Core.A;
using Ellano.Platform.Analytics.Requests;

namespace Ellano.Platform.Navigation.Requests
{
    /// <summary>
    /// Request for a details widget. It carries its layout and design in two forms: as ids and as
    /// unique-id strings.
    /// </summary>
    public class DetailWidget : BaseRequest, IRequest
    {
        /// <summary>
        ///     This property is used to populate the Id property of the Comunication DetailsWidgetEntity
        /// </summary>
        public long DetailWidgetId { get; set; }

        /// <summary>
        ///     This property is used to get the designUniqueID
        /// </summary>
        public string DesignUniqueId { get; set; }
        /// <summary>
        ///     This property is used to get the Unique Id
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        ///     This property is used to get the LayoutUniqueId
        /// </summary>
        public string LayoutUniqueId { get; set; }

        /// <summary>
        ///     This property is used to get the widget layout identification
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        ///     This property is used to get the layout design identification
        /// </summary>
        public long WidgetDesignId { get; set; }

        /// <summary>
        ///     This property is used to get method name which has to be called for getting the data.
        /// </summary>
        public string ApiMethod { get; set; }

        /// <summary>
        ///     This property is used to get the html code of the particular widget.
        /// </summary>
        public string HTML { get; set; }

        public long WidgetId { get; set; }

        public string WidgetName { get; set; }

        public string ConfigPageUrl { get; set; }

        public string WidgetUrl { get; set; }

        public string Icon { get; set; }

        /// <summary>
        ///     This property is used to get the app integration identification
        /// </summary>
        public long InstalledAppId { get; set; }

        public long DataListId { get; set; }

        public string Parameters { get; set; }

        public string Title { get; set; }

        public string LinkUrl { get; set; }

        public long ReportId { get; set; }

        /// <summary>
        /// This list uses the HiddenParameters type from the Analytics namespace, which is a
        /// different type from the HiddenParameters declared in this namespace.
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.HiddenParameters> InputParameters { get; set; }

        /// <summary>
        /// Holds the rows of the details widget. Each row's DetailWidgetId should point back to
        /// this widget.
        /// </summary>
        public List<DetailsWidgetProperty> DetailWidgetData { get; set; }

        /// <summary>
        /// Untyped data rows. Their shape depends on ApiMethod.
        /// </summary>
        public List<object> Data { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
