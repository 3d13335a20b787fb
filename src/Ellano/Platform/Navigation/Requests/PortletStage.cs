/*
 * Pairs a portlet with a named stage and a Status flag; PortletStageId and Portlet_StageId are two
 * separate fields.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class PortletStage : BaseRequest, IRequest
    {
        public long PortletStageId { get; set; }
        public long Portlet_StageId { get; set; }
        public long PortletId { get; set; }
        public string StageName { get; set; }
        public string PortletName { get; set; }
        public bool Status { get; set; }
    }
}
