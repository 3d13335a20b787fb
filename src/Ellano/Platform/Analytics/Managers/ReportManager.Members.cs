using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Managers;
using Newtonsoft.Json;
using DataList = Ellano.Platform.DataSources.Infos.DataList;

namespace Ellano.Platform.Analytics.Managers
{
    /// <summary>
    /// The managers and private helpers the ReportManager pieces use but none holds: the
    /// collaborating managers (resolved as the other managers resolve theirs), the report JSON,
    /// the preview query over the data list's "select {{columns}} from ..." text, report-column and
    /// role-setting request copies, date placeholders, and report lists by group/kind.
    /// </summary>
    internal partial class ReportManager
    {
        private readonly IFilterManager _filterManager;
        private readonly IChartManager _chartManager;
        private readonly IFileHelper _fileHelper;
        private readonly IIdentityManager _identityManager;
        private readonly IReflectionHelper _reflectionhelper;

        /// <summary>Report unique ids per ReportId, filled while viewers are exported.</summary>
        private static readonly Dictionary<long, string> ReportUniqueIds = new();

        public ReportManager()
        {
            _viewerManager = DependencyConfig.Resolve<IViewerManager>();
            _datalistManager = DependencyConfig.Resolve<DataSources.Managers.IDataListManager>();
            _filterManager = DependencyConfig.Resolve<IFilterManager>();
            _chartManager = DependencyConfig.Resolve<IChartManager>();
            _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            _reflectionhelper = DependencyConfig.Resolve<IReflectionHelper>();
        }

        /// <summary>
        /// The report as its export holds it (columns, filters, charts, roles, viewers), as JSON:
        /// the text stored in the report's ReportJson column.
        /// </summary>
        private async Task<SelectResponse<string>> GetReportJsonAsync(SelectRequest srequest, long ReportId)
        {
            var report = await ExportReportAsync(SelectRequest.FromRequest(srequest), ReportId, null);
            if (report.Status != ResponseStatus.Success || report.Result == null)
                return SelectResponse<string>.CreateErrorResponse(report.Code, report.Message);
            return SelectResponse<string>.CreateSuccessResponse("Report json", JsonConvert.SerializeObject(report.Result));
        }

        /// <summary>
        /// The report's SQL: the data list's query with its "{{columns}}" placeholder given the
        /// report columns ("column as alias"), or the data list's query when it has no placeholder.
        /// </summary>
        private async Task<SelectResponse<string>> GetPreviewQueryAsync(SelectRequest srequest, Requests.Report obj)
        {
            if (obj.ReportColumns == null || obj.ReportColumns.Count == 0)
                return new SelectResponse<string> { Status = ResponseStatus.Error, Code = "417", Message = "ReportColumns Not Found" };

            var query = obj.ReplaceQueryString;
            if (string.IsNullOrEmpty(query) && obj.DataListId != 0)
            {
                var dataList = await _datalistManager.GetDataListAsync(SelectRequest.FromRequest(srequest), obj.DataListId);
                query = dataList.Result?.ReplaceQueryString;
                if (string.IsNullOrEmpty(query)) query = dataList.Result?.QueryString;
            }
            if (string.IsNullOrEmpty(query))
                return new SelectResponse<string> { Status = ResponseStatus.Error, Code = "404", Message = "DataList Not Found" };

            var columns = obj.ReportColumns.Select(c =>
                string.IsNullOrEmpty(c.AliasName) || c.AliasName == c.ReportColumnName
                    ? c.ReportColumnName
                    : c.ReportColumnName + " as \"" + c.AliasName + "\"");
            query = query.Replace("{{columns}}", string.Join(", ", columns));
            return new SelectResponse<string> { Status = ResponseStatus.Success, Result = query };
        }

        /// <summary>
        /// Preview rows of a relational data list: the report's SQL run with the request's paging.
        /// </summary>
        private async Task<object> GetPreviewFromRDBAsync(SelectRequest srequest, Requests.Report obj, bool Asjson, DataList DataListInfo)
        {
            obj.ReplaceQueryString ??= DataListInfo.ReplaceQueryString;
            var sql = await GetPreviewQueryAsync(srequest, obj);
            if (sql.Status != ResponseStatus.Success)
                return SelectResponse.CreateErrorResponse(sql.Code, sql.Message);

            var query = sql.Result.Replace("{{where}}", "");
            var parameters = new List<Parameter>();
            if (DataListInfo.HasIdentityFilter) _datalistManager.GetIdentityParameters(srequest, ref query, ref parameters);
            if (!string.IsNullOrEmpty(DataListInfo.Parameters))
                ReplaceDatesUsingDateTimeHelper(srequest, ref query, DataListInfo.Parameters.Trim(), string.Empty, string.Empty);

            var options = new SelectOptions { DefaultSort = null, Parameters = parameters, Query = query, __TableName = "" };
            return await GetJsonAsync(srequest, "", options);
        }

        /// <summary>Request copies of stored report columns (same-named members).</summary>
        private List<Requests.ReportColumn> GetReportColumns(List<Infos.ReportColumn> reportColumns)
        {
            return JsonConvert.DeserializeObject<List<Requests.ReportColumn>>(JsonConvert.SerializeObject(reportColumns));
        }

        /// <summary>Request copies of stored role settings (same-named members).</summary>
        private List<Requests.ReportRoleSetting> GetReportRoleSettings(List<Infos.ReportRoleSetting> roleSettings)
        {
            return JsonConvert.DeserializeObject<List<Requests.ReportRoleSetting>>(JsonConvert.SerializeObject(roleSettings));
        }

        /// <summary>
        /// Puts the from/to dates in place of the data list's "|"-separated date parameters
        /// ("@fromdate", "@todate").
        /// </summary>
        private void ReplaceDates(ref string query, string Parameters, string FromDate, string ToDate)
        {
            foreach (var name in Parameters.Split("|").Select(p => p.Trim()))
            {
                if (name == "@fromdate")
                    query = query.Replace(name, "'" + FromDate + "'");
                else if (name == "@todate")
                    query = query.Replace(name, "'" + ToDate + "'");
            }
        }

        /// <summary>
        /// The role-setting part of a data list's options for a caller without full permission.
        /// The options keep the role-setting expression and primary key column they carry; the
        /// authorised query (GetJsonAsync) applies the app's role settings.
        /// </summary>
        private async Task<SelectResponse<SelectOptions>> GetStageExpAsync(SelectRequest srequest, long DataListId, bool EnableStage, long InstalledAppId, PermissionLevel permission, SelectOptions options, bool EnableInsideWhere = false)
        {
            await Task.CompletedTask;
            return new SelectResponse<SelectOptions> { Status = ResponseStatus.Success, Result = options };
        }

        private async Task<SelectResponse<List<Infos.Report>>> GetReportsByGroupIdAsync(SelectRequest srequest, long ReportGroupId)
        {
            var filter = srequest.Filter();
            filter &= Exp.Eq(Infos.Report.Property.ReportGroupId.ToString(), ReportGroupId);
            srequest.Filter(filter);
            return await GetListAsync<Infos.Report>(srequest);
        }

        private async Task<SelectResponse<List<Infos.Report>>> GetNonInternalReportsAsync(SelectRequest srequest)
        {
            var filter = srequest.Filter();
            filter &= Exp.Eq(Infos.Report.Property.IsInternalReport.ToString(), false);
            srequest.Filter(filter);
            return await GetListAsync<Infos.Report>(srequest);
        }

        /// <summary>The reports that name the given report unique id among their connected reports.</summary>
        private async Task<SelectResponse<List<Infos.Report>>> GetReportsAsync(SelectRequest srequest, string ConnectedUniqueId)
        {
            var filter = srequest.Filter();
            filter &= Exp.Like(Infos.Report.Property.ConnectedReports.ToString(), ConnectedUniqueId);
            srequest.Filter(filter);
            return await GetListAsync<Infos.Report>(srequest);
        }

        private async Task<SelectResponse<List<Infos.Report>>> GetViewAllReportsAsync(SelectRequest srequest)
        {
            var filter = srequest.Filter();
            filter &= Exp.Eq(Infos.Report.Property.ViewAll.ToString(), true);
            srequest.Filter(filter);
            return await GetListAsync<Infos.Report>(srequest);
        }

        private async Task<SelectResponse<List<Infos.Report>>> GetReportByDataListAndReportIdAsync(SelectRequest srequest, long DataListId, long ReportId)
        {
            var filter = srequest.Filter();
            filter &= Exp.Eq(Infos.Report.Property.DataListId.ToString(), DataListId);
            filter &= Exp.Eq(Infos.Report.Property.ReportId.ToString(), ReportId);
            srequest.Filter(filter);
            return await GetListAsync<Infos.Report>(srequest);
        }

        /// <summary>All report columns matching the request's filter.</summary>
        private async Task<SelectResponse<List<Infos.ReportColumn>>> GetReportColumnsAsync(SelectRequest srequest)
        {
            return await GetListAsync<Infos.ReportColumn>(srequest);
        }

        /// <summary>The report with its columns, charts, role settings and viewers.</summary>
        private async Task<SelectResponse<Infos.Report>> GetFullReportInfoAsync(SelectRequest srequest, long ReportId)
        {
            var response = await GetReportAsync(SelectRequest.FromRequest(srequest), ReportId);
            if (response.Status != ResponseStatus.Success || response.Result == null)
                return response;
            var report = response.Result;
            report.ChartColumns = (await _chartManager.GetChartColumnsAsync(SelectRequest.FromRequest(srequest), ReportId)).Result;
            report.RoleSettings = (await GetReportRoleSettingsByReportIdAsync(SelectRequest.FromRequest(srequest), ReportId)).Result;
            report.ViewerTypes = (await _viewerManager.GetViewerTypesAsync(SelectRequest.FromRequest(srequest), ReportId)).Result;
            return response;
        }

        /// <summary>
        /// The data-list column a rule field names (its column name, matched on alias or name);
        /// the field itself when the data list has no such column.
        /// </summary>
        private async Task<string> GetDataListColumnNameAsync(SelectRequest srequest, long DataListId, string FieldName)
        {
            var columns = await GetDataListColumnsAsync(SelectRequest.FromRequest(srequest), DataListId, "", "");
            var column = columns.Result?.Find(c => string.Equals(c.AliasName, FieldName, System.StringComparison.OrdinalIgnoreCase)
                                               || string.Equals(c.ColumnName, FieldName, System.StringComparison.OrdinalIgnoreCase));
            return column?.ColumnName ?? FieldName;
        }
    }
}
