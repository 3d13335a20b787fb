/*
 * Provider object holding a Q&A definition's ids, question name and visualization value beside the
 * Report, Widget and Portlet objects; it only carries state.
 */
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Providers;
using BasicExp = Ellano.Data.Expressions;

namespace Ellano.Platform.QandA.Providers
{
    public class QandA : BaseProvider
    {
        /// <summary>
        /// These objects are set apart from the matching id fields below; nothing here keeps the
        /// two in step.
        /// </summary>
        public Report Report { get; set; }

        public Widget Widget { get; set; }
        public Portlet Portlets { get; set; }

        public long DefinitionId { get; set; }
        public long ReportId { get; set; }
        public long WidgetId { get; set; }
        public long PortletId { get; set; }

        public string QuestionName { get; set; }
        public long Visualization { get; set; }
    }
}
