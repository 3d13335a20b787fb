/*
 * Bundles layout changes for one save: three lists of PortletWidget requests, named for
 * reindexing, adding and deleting widgets, and one list of Portlet requests for portlet positions.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Managers;
using Ellano.Dependency;
using Ellano.Platform.Navigation.Requests;

namespace Ellano.Platform.Navigation.Requests
{
    public class SaveLayout : BaseRequest
    {
        public List<PortletWidget> PortletWidgetIndex { get; set; }
        public List<PortletWidget> AddWidgetsToPortlet { get; set; }
        public List<PortletWidget> DeletePortletWidgets { get; set; }
        public List<Portlet> PortletIndex { get; set; }
    }
}
