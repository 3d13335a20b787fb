/*
 * Exposes analytics report endpoints over HTTP. Each action first obtains a request context from
 * the base controller and returns an unauthorized response when that context is null. Otherwise it
 * hands the work to the report manager, which is resolved from the dependency container when the
 * controller is constructed. Listing, single lookup and export use select requests, while the two
 * viewer actions use action requests.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apis;
using Newtonsoft.Json.Linq;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Report = Ellano.Platform.Analytics.Infos.Report;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Analytics.Apis.Controllers
{
    [ApiController]
    public class ReportController : BaseApiController
    {
        /// <summary>
        /// Set once per controller instance in the constructor and shared by every action.
        /// </summary>
        private readonly IReportManager _reportManager;

        public ReportController()
        {
            _reportManager = DependencyConfig.Resolve<IReportManager>();
        }

        [HttpGet]
        [Route("apis/ellano/platform/analytics/getallreports")]
        [System.ComponentModel.Description("Get the list of all report")]
        public async Task<SelectResponse<System.Collections.Generic.List<Report>>> GetReportsAsync()
        {
            var request = await GetSelectRequestAsync();
            // A null request means the caller could not be authorized, so the manager is not
            // called.
            if (request == null) return GetUnAuthorizeSelectResponse<System.Collections.Generic.List<Report>>();
            return await _reportManager.GetReportsAsync(request);
        }

        [HttpGet]
        [Route("apis/ellano/platform/analytics/report/{ReportId}")]
        [System.ComponentModel.Description("get report by id")]
        public async Task<SelectResponse<Report>> GetReportAsync(long ReportId)
        {
            var request = await GetSelectRequestAsync();
            if (request == null) return GetUnAuthorizeSelectResponse<Report>();
            // The route segment is bound to ReportId by name and passed straight to the manager.
            return await _reportManager.GetReportAsync(request, ReportId);
        }

        [HttpPost]
        [Route("apis/ellano/platform/analytics/reportinfo")]
        [System.ComponentModel.Description("get report by id")]
        public async Task<SelectResponse> GetReportWithDataAsync([FromBody] ReportViewer vObj)
        {
            var request = await GetActionRequestAsync();
            if (request == null) return GetUnAuthorizeSelectResponse();
            // Declared dynamic so that Code, Errors and Result are read at run time from whatever
            // the manager returns; if a member is missing, the failure happens only at run time.
            dynamic response = await _reportManager.GetReportAsync(request, vObj);
            return new SelectResponse()
            {
                Code = response.Code,
                Errors = response.Errors,
                Result = response.Result == null ? "" : _GetSerializedData(response.Result)
            };
        }

        [HttpGet]
        [Route("apis/ellano/platform/analytics/export/userdefinedreports")]
        [System.ComponentModel.Description("Export all user defined reports")]
        public async Task<SelectResponse> ExportUserDefinedReportsAsync()
        {
            var request = await GetSelectRequestAsync();
            if (request == null) return GetUnAuthorizeSelectResponse();
            // Only the reports the manager treats as non-internal are exported.
            return await _reportManager.ExportNonInternalReportsAsync(request);
        }

        [HttpPost]
        [Route("apis/ellano/platform/analytics/reportinfo", Order = 1)]
        [System.ComponentModel.Description("Get the report data along with meta data to show in the viewer")]
        public async Task<object> GetReportApiAsync(ReportViewer vObj)
        {
            var request = await GetActionRequestAsync();
            if (request == null) return GetUnAuthorizeSelectResponse();
            // The manager's result is returned as-is, typed as object rather than wrapped in a
            // SelectResponse.
            return await _reportManager.GetReportAsync(request, vObj);
        }
    }
}
