/*
 * Request carrying a Q&A definition id, question name, the report, widget and portlet ids and a
 * visualization value, with a synchronous Validate and an async ValidateAsync that overrides the
 * base request's.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System.Threading.Tasks;

namespace Ellano.Platform.QandA.Requests
{
    public class QandA : BaseRequest, IRequest
    {
        public long DefinitionId { get; set; }

        public string QuestionName { get; set; }

        public long ReportId { get; set; }

        public long WidgetId { get; set; }

        public long PortletId { get; set; }
        public long Visualization { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }


        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            return null;
        }
    }
}
