/*
 * Carries one portlet together with its contents for a layout request: the nested PortletWidget
 * entries, provider Widget objects, and role and stage lists, plus its app, group, position and
 * flags. OldAppTitle and NewAppTitle hold a pair of titles in the same request.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class PortletLayout : BaseRequest, IRequest
    {
        public string PortletName { get; set; }
        public List<PortletWidget> PortletWidgets { get; set; }
        public List<Providers.Widget> Widgets { get; set; }
        public string AppUniqueId { get; set; }
        public long InstalledAppId { get; set; }
        public int PortletIndex {get;set;}
        public bool IsMandatory { get; set; }
        public bool IsTrackable { get; set; }
        public long PortletGroupId { get; set; }
        public List<PortletRole> PortletRoles { get; set; }
        public List<PortletStage> PortletStages { get; set; }
        public string OldAppTitle { get; set; }
        public string NewAppTitle { get; set; }
    }
}
