namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using Ellano.Platform.Data;

    /// <summary>
    /// FavoriteGroup Class
    /// </summary>
    public class FavoriteGroup : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or Sets PortletName
        /// </summary>
        public string PortletName { get; set; }

        /// <summary>
        /// Gets or Sets Widgets
        /// </summary>
        public List<string> Widgets { get; set; }

        /// <summary>
        /// Gets or Sets PortletRoles
        /// </summary>
        public List<string> PortletRoles { get; set; }

        /// <summary>
        /// Gets or Sets PageUniqueId
        /// </summary>
        public string PageUniqueId { get; set; }

        /// <summary>
        /// Gets or Sets InstalledPageId
        /// </summary>
        public long InstalledPageId { get; set; }

        /// <summary>
        /// Gets or Sets PortletIndex
        /// </summary>
        public int PortletIndex { get; set; }

        /// <summary>
        /// Gets or Sets IsMandatory
        /// </summary>
        public bool IsMandatory { get; set; }
    }
}
