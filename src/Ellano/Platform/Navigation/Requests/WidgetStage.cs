/*
 * Pairs a portlet widget with a named stage and a Status flag; WidgetStageId and Widget_StageId
 * are two separate fields.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class WidgetStage : BaseRequest, IRequest
    {
        public long WidgetStageId { get; set; }
        public long PortletWidgetId { get; set; }
        public string WidgetName { get; set; }
        public string StageName { get; set; }
        public long Widget_StageId { get; set; }
        public bool Status { get; set; }
    }
}
