/*
 * Contract for a report's chart columns: async calls read them, save a list and delete a list,
 * each taking a Select or Action request and a report id. The alias Chart names Infos.Chart, the
 * stored shape, while Requests.Chart is the input shape. GetChartColumns is the one synchronous
 * member and turns stored charts into request objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Chart = Ellano.Platform.Analytics.Infos.Chart;

namespace Ellano.Platform.Analytics.Managers
{
    public interface IChartManager : IManager
    {
        Task<SelectResponse<List<Chart>>> GetChartColumnsAsync(SelectRequest request,
            long ReportId);

        Task<ActionResponse<List<Chart>>> SaveChartColumnAsync(ActionRequest request, long ReportId,
            List<Requests.Chart> obj);

        Task<ActionResponse<string>>
            DeleteChartColumnsAsync(ActionRequest request, List<Requests.Chart> obj, long ReportId);

        /// <summary>
        /// Converts stored Infos.Chart items into Requests.Chart items without any request context
        /// or report id.
        /// </summary>
        List<Requests.Chart> GetChartColumns(List<Chart> chartColumns);
    }
}
