using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager
    {
        public async Task<SelectResponse<Infos.Report>> GetReportAsync(SelectRequest request, long ReportId) { throw new System.NotImplementedException(); }
        public async Task<SelectResponse<Infos.Report>> GetReportAsync(SelectRequest request, string UniqueId) { throw new System.NotImplementedException(); }
        public async Task<SelectResponse<List<Infos.Report>>> GetReportsAsync(SelectRequest request) { throw new System.NotImplementedException(); }
        public async Task<SelectResponse<List<Infos.Report>>> GetReportsByDataListIdAsync(SelectRequest request, long DataListId) { throw new System.NotImplementedException(); }
        public async Task<SelectResponse<Infos.ReportColumn>> GetReportColumnAsync(SelectRequest request, long ReportColumnId) { throw new System.NotImplementedException(); }
        public async Task<object> GetTableDataAsync(ActionRequest request, ReportViewer obj) { throw new System.NotImplementedException(); }
        public async Task<ActionResponse<Infos.ReportResponse>> GetReportDataAsync(ActionRequest request, ReportViewer rvObj) { throw new System.NotImplementedException(); }
        public async Task<object> _GetReportDataFromRDBAsync(SelectRequest srequest, ReportViewer obj, Infos.Report info, bool IsJson) { throw new System.NotImplementedException(); }
        public List<Requests.DynamicFilter> GetDynamicFilters(List<Infos.DynamicFilter> dynamicFilters) { throw new System.NotImplementedException(); }
    }
}
