/*
 * Carries the fields of one portlet in a request: its id, display position, name, owning installed
 * app and group, and flags. Role data appears twice, as the Roles text and as the ViewRoles and
 * ExcludeRoles id lists.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
namespace Ellano.Platform.Navigation.Requests
{
    public class Portlet : BaseRequest
    {
        public long PortletId { get; set; }
        public int PortletIndex { get; set; }
        public string Roles { get; set; }
        public string PortletName { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsMandatory { get; set; }
        public long PortletGroupId { get; set; }
        public bool IsTrackable { get; set; }
        public string Lobs { get; set; }
        public List<long> ViewRoles { get; set; }
        public List<long> ExcludeRoles { get; set; }
    }
}
