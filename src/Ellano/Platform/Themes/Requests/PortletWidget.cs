namespace Ellano.Platform.Themes.Requests
{
    using System.Linq.Expressions;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;
    using System.Collections.Generic;

    /// <summary>
    /// PortletWidget class
    /// </summary>
    public class PortletWidget : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets PortletWidgetId
        /// </summary>
        public long PortletWidgetId { get; set; }

        /// <summary>
        /// Gets or sets PortletId
        /// </summary>
        public long PortletId { get; set; }

        /// <summary>
        /// Gets or sets WidgetId
        /// </summary>
        public long WidgetId { get; set; }

        /// <summary>
        /// Gets or sets widgetUniqueId
        /// </summary>
        public string WidgetUniqueId { get; set; }

        /// <summary>
        /// Gets or sets index
        /// </summary>
        public int index { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ViewAll
        /// </summary>
        public bool ViewAll { get; set; }

        /// <summary>
        /// Gets or sets DisplayText
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether portlet Roles
        /// </summary>
        public List<PortletRole> PortletRoles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether portlet Stage
        /// </summary>
        public List<PortletStage> PortletStages { get; set; }

        /// <summary>
        /// Gets or sets WidgetRoles
        /// </summary>
        public List<WidgetRole> WidgetRoles { get; set; }

        /// <summary>
        /// Gets or sets WidgetStages
        /// </summary>
        public List<WidgetStage> WidgetStages { get; set; }

        /// <summary>
        /// Gets or sets StructureDesignId
        /// </summary>
        public long StructureDesignId { get; set; }

        /// <summary>
        /// Gets or sets DropOrderIndex
        /// </summary>
        public long DropOrderIndex { get; set; }

        /// <summary>
        /// Gets or sets StrctWidgetIndex
        /// </summary>
        public long StrctWidgetIndex { get; set; }

        /// <summary>
        /// Gets or sets PortletWidgetHeight
        /// </summary>
        public long PortletWidgetHeight {get;set;} 

        /// <summary>
        /// Gets or sets a value indicating whether IsCollapse
        /// </summary>
        public bool IsCollapse {get;set;} 

        /// <summary>
        /// Gets or sets PortletWidgetCss
        /// </summary>
        public string PortletWidgetCss { get; set; }
    }
}
