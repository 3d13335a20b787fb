using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
namespace Ellano.Platform.Themes.Requests
{
    using System.Linq.Expressions;

    /// <summary>
    /// PortletStage class
    /// </summary>
    public class PortletStage : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets PortletStageId
        /// </summary>
        public long PortletStageId { get; set; }

        /// <summary>
        /// Gets or sets Portlet_StageId
        /// </summary>
        public long Portlet_StageId { get; set; }

        /// <summary>
        /// Gets or sets PortletId
        /// </summary>
        public long PortletId { get; set; }

        /// <summary>
        /// Gets or sets StageName
        /// </summary>
        public string StageName { get; set; }

        /// <summary>
        /// Gets or sets PortletName
        /// </summary>
        public string PortletName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Status
        /// </summary>
        public bool Status { get; set; }
    }
}
