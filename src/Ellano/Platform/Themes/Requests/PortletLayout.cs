namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Data.Enums;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Themes.Providers;
    using System.Collections.Generic;
    using Ellano.Platform.Data.Enums;

    /// <summary>
    /// PortletLayout class
    /// </summary>
    public class PortletLayout : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets PortletName
        /// </summary>
        public string PortletName { get; set; }

        /// <summary>
        /// Gets or sets PortletWidget
        /// </summary>
        public List<PortletWidget> PortletWidgets { get; set; }

        /// <summary>
        /// Gets or sets Widgets
        /// </summary>
        public List<Ellano.Platform.Themes.Providers.Widget> Widgets { get; set; }

        /// <summary>
        /// Gets or sets AppUniqueId
        /// </summary>
        public string AppUniqueId { get; set; }

        /// <summary>
        /// Gets or sets InstalledAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets PortletIndex
        /// </summary>
        public int PortletIndex { get; set; }

        /// <summary>
        /// Gets or sets IsMandatory
        /// </summary>
        public bool IsMandatory { get; set; }
        
        /// <summary>
        /// Gets or sets IsTrackable
        /// </summary>
        public bool IsTrackable { get; set; }

        /// <summary>
        /// Gets or sets PortletGroupId
        /// </summary>
        public long PortletGroupId { get; set; }

        /// <summary>
        /// Gets or sets PortletRoles
        /// </summary>
        public List<PortletRole> PortletRoles { get; set; }

        /// <summary>
        /// Gets or sets PortletStages
        /// </summary>
        public List<PortletStage> PortletStages { get; set; }

        /// <summary>
        /// Gets or sets OldAppTitle
        /// </summary>
        public string OldAppTitle { get; set; }

        /// <summary>
        /// Gets or sets NewAppTitle
        /// </summary>
        public string NewAppTitle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether display all stages or not
        /// </summary>
        public bool ViewAllStages { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ignore filter or not
        /// </summary>
        public bool PinCommonFilters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Structure DesignIds
        /// </summary>
        public List<StructureDesign> StructureDesigns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Common filter definitions
        /// </summary>
        public List<CommonFilter> CommonFilters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsStructureEnabled
        /// </summary>
        public bool IsStructureEnabled { get; set; }
    }
}
