/*
 * A request for saving a portlet: name, index, group, installed app, and flags for mandatory,
 * trackable, all stages, pinned filters, structure and import. Roles come both as a string and as
 * lists of role ids to view or exclude. Unlike most requests here it derives from BaseRequest
 * without IRequest.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Requests
{
    public class Portlet : BaseRequest
    {
        #region "Constructors"

        #endregion

        #region "Properties"
        public long PortletId { get; set; }

        public int PortletIndex { get; set; }

        /// <summary>
        /// Roles is text, while ViewRoles and ExcludeRoles hold role ids as longs; nothing here
        /// keeps the two forms in step.
        /// </summary>
        public string Roles { get; set; }
        public string PortletName { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsMandatory { get; set; }
        public long PortletGroupId { get; set; }
        public bool IsTrackable { get; set; }
        public string Lobs { get; set; }
        public List<long> ViewRoles { get; set; }
        public List<long> ExcludeRoles { get; set; }
        public bool ViewAllStages { get; set; }
        public bool PinCommonFilters { get; set; }
        public bool IsStructureEnabled { get; set; }
        public bool IsFromImport { get; set; }

        #endregion
    }
}
