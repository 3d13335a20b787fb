/*
 * A request linking a portlet widget to a stage by id, with the widget and stage names and a true
 * or false status.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Themes.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Requests
{
    public class WidgetStage : BaseRequest, IRequest
    {
        #region "Constructors"

        public WidgetStage()
        {


        }
        #endregion

        #region "Properties"
        public long WidgetStageId { get; set; }

        public long PortletWidgetId { get; set; }

        public string WidgetName { get; set; }

        public string StageName { get; set; }

        /// <summary>
        /// Widget_StageId is a separate long next to WidgetStageId; neither is set from the other
        /// in this class.
        /// </summary>
        public long Widget_StageId { get; set; }

        public bool Status { get; set; }
        #endregion
    }
}
