namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Data.Enums;
    using Ellano.Platform.Data;
    using Ellano.Platform.Themes.Providers;
    using System.Collections.Generic;
    using Ellano.Platform.Data.Enums;

    /// <summary>
    /// Layout class
    /// </summary>
    public class Layout : BaseRequest
    {
           /// <summary>
        /// Gets or sets portletWidgetIndex
        /// </summary>
        public List<PortletWidget> PortletWidgetIndex { get; set; }

        /// <summary>
        /// Gets or sets AddWidgetsToPortlet
        /// </summary>
        public List<PortletWidget> AddWidgetsToPortlet { get; set; }

        /// <summary>
        /// Gets or sets DeletePortletWidgets
        /// </summary>
        public List<PortletWidget> DeletePortletWidgets { get; set; }

        /// <summary>
        /// Gets or sets PortletIndex
        /// </summary>
        public List<Portlet> PortletIndex { get; set; }

        /// <summary>
        /// Gets or sets StructureDesign
        /// </summary>
        public List<StructureDesign> StructureDesign { get; set; }
        
        /// <summary>
        /// Gets or sets StructureDesignDelete
        /// </summary>
        public List<StructureDesign> StructureDesignDelete { get; set; }
     
    }
}
