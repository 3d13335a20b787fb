/*
 * Refreshes stored conflict checks and keeps the data lists, reports, log rows and scheduling
 * fields that belong to each conflict up to date. A bulk refresh is handed to the reminder
 * manager's task runner, which calls RefreshConflictsAsync. That method walks the conflicts with
 * statusid 1 and sends each one down one of two paths. RefreshConflictInAllDistributorsAsync runs
 * a stored procedure and builds lists and reports over tables named by the conflict's
 * ConflictLogId. RefreshConflictAsync builds lists and reports around the conflict's own query,
 * counts that query's rows and records the count through UpdateConflictsDataAsync. On both paths
 * data lists are saved before reports, because a report is built from the columns of the data list
 * that carries the matching unique id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Utilities.Conflicts.Infos;
using Ellano.Utilities.Conflicts.Entities;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Tenants.Managers;
using System.Linq;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Analytics.Infos;
using DataListColumn = Ellano.Platform.DataSources.Infos.DataListColumn;

namespace Ellano.Utilities.Conflicts.Managers
{
    internal class ConflictManager : BaseManager, IConflictManager
    {
        #region GetMethods
        /// <summary>
        /// Narrows the caller's request to one ConflictId and fetches a single row; every caller in
        /// this class treats a null Result as "Conflict not found" or skips its work.
        /// </summary>
        public async Task<SelectResponse<Conflict>> GetConflictAsync(SelectRequest request, long ConflictId)
        {
            request.Filter(Exp.Eq(Conflict.Property.ConflictId.ToString(), ConflictId));
            return await GetSingleAsync<Conflict>(request);
        }

        /// <summary>
        /// Fetches one log row by id; UpdateConflictsDataAsync uses it to read back the CreatedDate
        /// of the log row it has just saved.
        /// </summary>
        public async Task<SelectResponse<ConflictLog>> GetConflictLogAsync(SelectRequest request, long ConflictLogId)
        {
            Exp exp = Exp.Eq(ConflictLog.Property.ConflictLogId.ToString(), ConflictLogId);
            request.Filter(exp);
            return await GetSingleAsync<ConflictLog>(request);
        }

        /// <summary>
        /// Returns whatever the request's own filters select; RefreshConflictsAsync adds the
        /// statusid filter before calling it.
        /// </summary>
        public async Task<SelectResponse<List<Conflict>>> GetAllConflictsAsync(SelectRequest request)
        {
            return await GetListAsync<Conflict>(request);
        }
        #endregion

        #region SaveMethods
        /// <summary>
        /// Entry point for refreshing every conflict. It does not refresh anything itself; it hands
        /// RefreshConflictsAsync to the reminder manager's task runner, tagged with the conflicts
        /// app's installed id.
        /// </summary>
        [ActionMethod(ApiName = "refreshallconflicts", AppName = "platform", Description = "refreshallconflicts", UniqueName = "ellano_utilities_conflicts_refreshallconflicts", MethodName = "refreshallconflicts", ModuleName = "conflicts", PackageName = "ellano")]
        public async Task<ActionResponse<Conflict>> RefreshAllConflictsAsync(ActionRequest arequest, Requests.Conflict obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            var _appManager = Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IAppManager>();
            var _reminderManager = Dependency.DependencyConfig.Resolve<Ellano.Platform.Reminders.Managers.IReminderManager>();
            // Stays 0 when the app lookup finds nothing, and the task is still handed over with
            // that 0.
            long InstalledAppId = 0;

            string appUniqueName = "Ellano_Utilities_Conflicts_Conflicts_App_Conflicts";
            SelectResponse<Ellano.Platform.Apps.Infos.InstalledApp> InstalledAppInfo = await _appManager.GetInstalledAppAsync(srequest, appUniqueName);
            if (InstalledAppInfo.Result != null) InstalledAppId = InstalledAppInfo.Result.InstalledAppId;

            // The lambda captures arequest and obj, so the task refreshes with the caller's
            // identity and reuses the same obj, whose ConflictId is overwritten for each conflict.
            await _reminderManager.RunEllanoTaskAsync(arequest, "Refresh All Conflicts", () => RefreshConflictsAsync(arequest, obj), true, InstalledAppId);

            // This reply is always success, whatever RefreshConflictsAsync returns; any
            // per-conflict errors appear only in the response handed to the task runner.
            return ActionResponse<Conflict>.CreateSuccessResponse("You will notification once all conflicts refreshed.");
        }

        /// <summary>
        /// Refreshes each active conflict in turn and gathers failures instead of stopping at the
        /// first one, so one bad conflict does not block the rest.
        /// </summary>
        public async Task<ActionResponse<Conflict>> RefreshConflictsAsync(ActionRequest arequest, Requests.Conflict obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            // Only statusid 1 rows are refreshed. A conflict that UpdateConflictsDataAsync sets to
            // 2, or that DeleteConflictAsync sets to 3, is left out of later bulk runs.
            srequest.Filter(Exp.Eq("statusid", 1));
            // An empty or null result gives no iterations, and the method then returns "Refresh
            // Successful".
            SelectResponse<List<Conflict>> AllConflictsInfo = await GetAllConflictsAsync(srequest);

            List<Conflict> AllConflicts = AllConflictsInfo.Result;
            List<string> errors = new List<string>();
            if (AllConflicts != null)
            {
                for (int i = 0; i < AllConflicts.Count; i++)
                {
                    // Each conflict gets a fresh ActionRequest that carries only the caller's
                    // Identity, so nothing set on one conflict's request carries over to the next.
                    var request = new ActionRequest { Identity = arequest.Identity };
                    Conflict ConflictInfo = AllConflicts[i];
                    if (ConflictInfo != null)
                    {
                        // The refresh methods read the id from obj, so it must be set before each
                        // call.
                        obj.ConflictId = ConflictInfo.ConflictId;
                        try
                        {
                            // A conflict flagged for all distributors, or as a comparison
                            // conflict, takes the stored-procedure path. That path does not call
                            // UpdateConflictsDataAsync, so it writes no ConflictLog row from this
                            // class.
                            if (ConflictInfo.IsExecuteInAllDistributors || ConflictInfo.IsComparisonConflict)
                            {
                                var res = await RefreshConflictInAllDistributorsAsync(request, obj);
                                if (res.Status == ResponseStatus.Error)
                                {
                                    // Failures are recorded as "name - message"; for example, a
                                    // conflict named Stock whose data list save fails gives "Stock
                                    // - " followed by that save's message.
                                    errors.Add(ConflictInfo.ConflictName + " - " + res.Message);
                                    continue;
                                }
                            }
                            else
                            {
                                var res = await RefreshConflictAsync(request, obj);
                                if (res.Status == ResponseStatus.Error)
                                {
                                    errors.Add(ConflictInfo.ConflictName + " - " + res.Message);
                                    continue;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception is recorded with its full ex.ToString() text, stack
                            // trace included, and the loop goes on to the next conflict.
                            errors.Add(ConflictInfo.ConflictName + " - " + ex.ToString());
                        }
                    }
                }
            }

            // One or more failures turn the whole run into a single error response that carries
            // every collected message.
            if (errors.Count > 0)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("Refresh Failed", errors);
            }

            return ActionResponse<Conflict>.CreateSuccessResponse("Refresh Successful");
        }

        /// <summary>
        /// Refreshes one conflict against the current database. The order matters: data lists
        /// first, then reports built from those lists' columns, then a row count of the conflict's
        /// query, which is logged and sets status and next run date.
        /// </summary>
        [ActionMethod(ApiName = "refreshconflict", AppName = "platform", Description = "refreshconflict", UniqueName = "ellano_utilities_conflicts_refreshconflict", MethodName = "refreshconflict", ModuleName = "conflicts", PackageName = "ellano")]
        public async Task<ActionResponse<Conflict>> RefreshConflictAsync(ActionRequest arequest, Requests.Conflict obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            // true selects the single-distributor queries, which wrap the conflict's Query and add
            // tenantname and dbname columns.
            ActionResponse datalists_result = await SaveConflictDataListsAsync(arequest, obj.ConflictId, true);
            if (datalists_result.Status == ResponseStatus.Error)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("1", datalists_result.Message);
            }

            ActionResponse reports_result = await SaveConflictReportsAsync(arequest, obj.ConflictId);
            if (reports_result.Status == ResponseStatus.Error)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("1", reports_result.Message);
            }
            // When the conflict can't be read here, no count is taken and no log row is written,
            // yet the method still reports success.
            SelectResponse<Conflict> ConflictInfo = await GetConflictAsync(srequest, obj.ConflictId);
            if (ConflictInfo.Result != null)
            {
                // Wraps the conflict's stored Query as a subquery and selects its row count, so
                // ErrorCount is the number of rows the query returns.
                Select MastersSelect = new Select().FromQuery(ConflictInfo.Result.Query).SelectCount();
                // The count runs on the connection chosen for this request and uses the default
                // SQL dialect's parameters.
                int ErrorCount = await _dbContext.ExecuteScalarAsync<int>(GetConnectionAsync(srequest), MastersSelect.ToString(), InstructionType.Sql, MastersSelect.GetParameters(SqlDialect.Default()));

                ActionResponse<Conflict> conflictlog_result = await UpdateConflictsDataAsync(arequest, obj.ConflictId, ErrorCount);
                if (conflictlog_result.Status == ResponseStatus.Error)
                {
                    return ActionResponse<Conflict>.CreateErrorResponse("1", conflictlog_result.Message);
                }
            }
            return ActionResponse<Conflict>.CreateSuccessResponse("Refresh Conflict Successful");
        }


        /// <summary>
        /// Writes a new ConflictLog row for a refresh with the given Count, then updates the
        /// conflict row's OverallCount, ConflictLogId, NextRunDate and StatusId.
        /// </summary>
        public async Task<ActionResponse<Conflict>> UpdateConflictsDataAsync(ActionRequest arequest, long ConflictId, int Count)
        {
            SelectRequest request = SelectRequest.FromRequest(arequest);
            string Conflicttype = "";
            SelectResponse<Conflict> ConflictInfo = await GetConflictAsync(request, ConflictId);
            ConflictLogEntity conflictLogEntity = new ConflictLogEntity();
            // The log's ConflictType comes from the entity loaded through the repository, while
            // the threshold check on the conflict row below uses ConflictInfo.Result.ConflictType.
            ConflictEntity ConflictDetails = await _repository.GetAsync<ConflictEntity>(request, ConflictId);
            if (ConflictDetails != null)
            {
                Conflicttype = ConflictDetails.ConflictType;
            }
            conflictLogEntity.ConflictId = ConflictId;
            conflictLogEntity.Count = Count;
            conflictLogEntity.ConflictType = Conflicttype;
            // Id 0 with the new-entity flag set asks SaveAsync to insert a row rather than update
            // an existing one.
            conflictLogEntity.__Id = 0;
            conflictLogEntity.__IsNewEntity = true;
            if (ConflictInfo.Result != null)
            {
                conflictLogEntity.ThresoldLevel = ConflictInfo.Result.ThresoldLevel;
                conflictLogEntity.ReportId = ConflictInfo.Result.ReportId;
                // Only "Error" conflicts are checked against the threshold. With ThresoldLevel 10,
                // a Count of 11 sets statusid 2, while a Count of 10 leaves it at whatever the
                // entity starts with.
                if (conflictLogEntity.ConflictType == "Error" && conflictLogEntity.Count > ConflictInfo.Result.ThresoldLevel)
                {
                    conflictLogEntity.statusid = 2;
                }
                conflictLogEntity.IsExecuteInAllDistributors = ConflictInfo.Result.IsExecuteInAllDistributors;
                conflictLogEntity.CountReportId = ConflictInfo.Result.CountReportId;
                conflictLogEntity.DataReportId = ConflictInfo.Result.DataReportId;
                conflictLogEntity.IsComparison = ConflictInfo.Result.IsComparison;
            }
            var ConflictLog_Response = await _repository.SaveAsync<ConflictLogEntity>(arequest, conflictLogEntity);

            // The saved row is read back by the id in the save response so its CreatedDate can be
            // used as the base for NextRunDate.
            SelectResponse<ConflictLog> ConflictLogInfo = await GetConflictLogAsync(request, ConflictLog_Response.Result.__Id);
            // DateTime.Now is only a fallback for when that read-back finds no row.
            DateTime CreatedDate = DateTime.Now;
            if (ConflictLogInfo.Result != null)
            {
                CreatedDate = ConflictLogInfo.Result.CreatedDate;
            }
            // The conflict row is updated only for a nonzero id whose conflict could be read;
            // otherwise only the log row is written.
            if (ConflictId != 0)
            {
                if (ConflictInfo.Result != null)
                {
                    long ConflictLogId = conflictLogEntity.__Id;
                    int StatusId = 1;
                    // The conflict's status is judged on the new Count stored with it below, as
                    // the log row above is.
                    if (ConflictInfo.Result.ConflictType == "Error" && Count > ConflictInfo.Result.ThresoldLevel)
                    {
                        StatusId = 2;
                    }
                    // NextRunDate starts at CreatedDate, and the first TenureType that matches
                    // exactly, case included, moves it forward. For example, with "Hours" and
                    // TenureValue 6, a CreatedDate of 10:00 gives 16:00. "Daily" ignores
                    // TenureValue and adds one day, and an unknown type leaves NextRunDate equal
                    // to CreatedDate.
                    DateTime NextRunDate = CreatedDate;

                    if (ConflictInfo.Result.TenureType == "Daily")
                    {
                        NextRunDate = CreatedDate.AddDays(1);
                    }
                    if (ConflictInfo.Result.TenureType == "Years")
                    {
                        NextRunDate = CreatedDate.AddYears(ConflictInfo.Result.TenureValue);
                    }
                    if (ConflictInfo.Result.TenureType == "Months")
                    {
                        NextRunDate = CreatedDate.AddMonths(ConflictInfo.Result.TenureValue);
                    }
                    if (ConflictInfo.Result.TenureType == "Days")
                    {
                        NextRunDate = CreatedDate.AddDays(ConflictInfo.Result.TenureValue);
                    }
                    if (ConflictInfo.Result.TenureType == "Hours")
                    {
                        NextRunDate = CreatedDate.AddHours(ConflictInfo.Result.TenureValue);
                    }
                    if (ConflictInfo.Result.TenureType == "Minutes")
                    {
                        NextRunDate = CreatedDate.AddMinutes(ConflictInfo.Result.TenureValue);
                    }
                    if (ConflictInfo.Result.TenureType == "Seconds")
                    {
                        NextRunDate = CreatedDate.AddSeconds(ConflictInfo.Result.TenureValue);
                    }

                    // A single update writes all four values together, so the conflict points at
                    // the log row just created.
                    Update UpdateQry = new Update("EllanoUtilities_Conflicts").Value("OverallCount", Count).Value("ConflictLogId", ConflictLogId).Value("NextRunDate", NextRunDate).Value("StatusId", StatusId).Where(Exp.Eq("ConflictId", ConflictId));
                    await _repository.ExecuteAsync(arequest, UpdateQry);
                }
            }
            return ActionResponse<Conflict>.CreateSuccessResponse("Refresh Successful");
        }

        /// <summary>
        /// Refreshes a conflict across distributors. A stored procedure is run first, then data
        /// lists are built over the ft_cnf_count_ and ft_cnf_data_ tables for the conflict's
        /// ConflictLogId, then reports are built on those lists.
        /// </summary>
        [ActionMethod(ApiName = "refreshconflictinalldistributors", AppName = "platform", Description = "refreshconflictinalldistributors", UniqueName = "ellano_utilities_conflicts_refreshconflictinalldistributors", MethodName = "refreshconflictinalldistributors", ModuleName = "conflicts", PackageName = "ellano")]
        public async Task<ActionResponse<Conflict>> RefreshConflictInAllDistributorsAsync(ActionRequest arequest, Requests.Conflict obj)
        {
            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("p_conflictid", obj.ConflictId));
            // A failing procedure stops the refresh before any data list or report is touched.
            ActionResponse proc_result = await _repository.ExecuteProcedureAsync(arequest, "sp_refreshconflict", parameters);
            if (proc_result.Status == ResponseStatus.Error)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("1", proc_result.Message);
            }

            // false switches the data list queries to the ft_cnf_ tables named by ConflictLogId
            // instead of wrapping the conflict's own Query.
            ActionResponse datalists_result = await SaveConflictDataListsAsync(arequest, obj.ConflictId, false);
            if (datalists_result.Status == ResponseStatus.Error)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("1", datalists_result.Message);
            }

            ActionResponse reports_result = await SaveConflictReportsAsync(arequest, obj.ConflictId);
            if (reports_result.Status == ResponseStatus.Error)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("1", reports_result.Message);
            }
            return ActionResponse<Conflict>.CreateSuccessResponse("Refresh Conflict Successful");
        }

        /// <summary>
        /// Creates the count and data lists for a conflict, but only for the kinds whose id on the
        /// conflict is still 0. A list whose id is already set is neither created nor resaved here.
        /// </summary>
        public async Task<ActionResponse> SaveConflictDataListsAsync(ActionRequest arequest, long ConflictId, bool IsSingleDistributor)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            SelectResponse<Conflict> ConflictInfo = await GetConflictAsync(srequest, ConflictId);
            if (ConflictInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "Conflict not found");
            }
            if (ConflictInfo.Result.CountDataListId == 0)
            {
                // The count list is saved before the data list, and a failure on it returns at
                // once, so the data list is then not attempted.
                ActionResponse count_Datalist_res = await SaveConflictDataListAsync(arequest, ConflictId, true, IsSingleDistributor);
                if (count_Datalist_res.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("1", count_Datalist_res.Message);
                }
            }
            if (ConflictInfo.Result.DataDataListId == 0)
            {
                ActionResponse data_Datalist_res = await SaveConflictDataListAsync(arequest, ConflictId, false, IsSingleDistributor);
                if (data_Datalist_res.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("1", data_Datalist_res.Message);
                }
            }
            return ActionResponse.CreateSuccessResponse("Conflict DataLists Created Successfully", null);
        }

        /// <summary>
        /// Builds or updates one data list for a conflict. IsCount chooses between a row-count list
        /// and a full-rows list, and IsSingleDistributor chooses between wrapping the conflict's
        /// Query and reading the ft_cnf_ tables.
        /// </summary>
        public async Task<ActionResponse> SaveConflictDataListAsync(ActionRequest arequest, long ConflictId, bool IsCount, bool IsSingleDistributor)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);

            IDataListManager _datalistManager = Dependency.DependencyConfig.Resolve<IDataListManager>();
            string queryString = "";
            string DLType = "";
            long dataListId = 0;
            string dataList_UniqueId = "";
            string dataListName = "";
            SelectResponse<Conflict> ConflictInfo = await GetConflictAsync(srequest, ConflictId);
            if (ConflictInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "Conflict not found");
            }

            if (IsSingleDistributor)
            {
                if (IsCount)
                {
                    DLType = "Count";
                    // The query text is built by string concatenation with the conflict's Query as
                    // subquery q. It adds the first tenant's name (lowest tenantid), the database
                    // name from current_database() and the row count as cnt, which gives one row
                    // per database.
                    queryString = "select * from ( select (select tenantname from ellano_tenants order by tenantid asc limit 1) as tenantname, current_database() as dbname, count(*) as cnt  from (" + ConflictInfo.Result.Query + ")q ) as d";
                }
                else
                {
                    DLType = "Data";
                    // Same wrapper without the count, so every row of the conflict's query is
                    // returned with tenantname and dbname in front of its own columns.
                    queryString = "select  * from (  select (select tenantname from ellano_tenants order by tenantid asc limit 1) as tenantname, current_database() as dbname, * from (" + ConflictInfo.Result.Query + ")q ) as d";
                }
            }
            else
            {
                if (IsCount)
                {
                    DLType = "Count";
                    // Only rows whose errorscount is above 0 are listed from the ft_cnf_count_
                    // table for the conflict's ConflictLogId. For example, ConflictLogId 42 reads
                    // ft_cnf_count_42.
                    queryString = "Select * from ft_cnf_count_" + ConflictInfo.Result.ConflictLogId.ToString() + " where errorscount > 0";
                }
                else
                {
                    DLType = "Data";
                    queryString = "Select * from ft_cnf_data_" + ConflictInfo.Result.ConflictLogId.ToString();
                }
            }

            dataListName = ConflictInfo.Result.ConflictName + " " + DLType + " DataList";
            // This unique id, for example "..._Count_15" for conflict 15, is also how
            // SaveConflictReportAsync finds the list its report should be built on.
            dataList_UniqueId = "Ellano_DataList_Conflict_" + DLType + "_" + ConflictId.ToString();

            SelectResponse<Ellano.Platform.DataSources.Infos.DataList> dataListInfo = await _datalistManager.GetDataListAsync(srequest, dataList_UniqueId);
            if (dataListInfo.Result != null)
            {
                // An existing list with this unique id keeps its DataListId, so the save below
                // targets that list; otherwise the id stays 0.
                dataListId = dataListInfo.Result.DataListId;
            }

            // DataListTypeId 1 and DataSourceId 1 are fixed for every conflict list; the query,
            // name and unique id are the parts that vary per conflict.
            Ellano.Platform.DataSources.Requests.DataList datalist_req = new Ellano.Platform.DataSources.Requests.DataList()
            {
                DataListTypeId = 1,
                DataSourceId = 1,
                IsAutoData = true,
                DataListName = dataListName,
                QueryString = queryString,
                IsWhere = true,
                DataListId = dataListId,
                UniqueId = dataList_UniqueId
            };

            ActionResponse<Ellano.Platform.DataSources.Infos.DataList> datalist_res = await _datalistManager.SaveDataListAsync(arequest, datalist_req, false);
            if (datalist_res.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse("1", datalist_res.Message);
            }
            return ActionResponse.CreateSuccessResponse("Conflict " + DLType + " DataList Created Successfully", null);
        }

        /// <summary>
        /// Creates the count and data reports for a conflict, but only for the kinds whose report
        /// id on the conflict is still 0. The data lists should already exist, because each report
        /// is built from its list.
        /// </summary>
        public async Task<ActionResponse> SaveConflictReportsAsync(ActionRequest arequest, long ConflictId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            SelectResponse<Conflict> ConflictInfo = await GetConflictAsync(srequest, ConflictId);
            if (ConflictInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "Conflict not found");
            }
            if (ConflictInfo.Result.CountReportId == 0)
            {
                ActionResponse count_Report_res = await SaveConflictReportAsync(arequest, ConflictId, true);
                if (count_Report_res.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("1", count_Report_res.Message);
                }
            }
            if (ConflictInfo.Result.DataReportId == 0)
            {
                ActionResponse data_Report_res = await SaveConflictReportAsync(arequest, ConflictId, false);
                if (data_Report_res.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("1", data_Report_res.Message);
                }
            }
            return ActionResponse.CreateSuccessResponse("Conflict Reports Created Successfully", null);
        }

        /// <summary>
        /// Builds or updates one report on the data list whose unique id matches the conflict and
        /// the kind, with one report column per data list column.
        /// </summary>
        public async Task<ActionResponse> SaveConflictReportAsync(ActionRequest arequest, long ConflictId, bool IsCount)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);

            IDataListManager _datalistManager = Dependency.DependencyConfig.Resolve<IDataListManager>();
            IReportManager _reportManager = Dependency.DependencyConfig.Resolve<IReportManager>();
            string RprtType = "";
            long dataListId = 0;
            long reportId = 0;
            long reportGroupId = 0;
            SelectResponse<Conflict> ConflictInfo = await GetConflictAsync(srequest, ConflictId);
            if (ConflictInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "Conflict not found");
            }
            if (IsCount)
            {
                RprtType = "Count";
            }
            else
            {
                RprtType = "Data";
            }
            string dataList_UniqueId = "Ellano_DataList_Conflict_" + RprtType + "_" + ConflictId.ToString();
            // The report's unique id uses a prefix of its own, and the same "Count_15" or
            // "Data_15" style suffix as the data list.
            string rpt_UniqueId = "Galmelio_Platform_Analytics_Reports_" + RprtType + "_" + ConflictId.ToString();
            string reportName = ConflictInfo.Result.ConflictName + " " + RprtType + " Report";

            SelectResponse<Ellano.Platform.DataSources.Infos.DataList> dataListInfo = await _datalistManager.GetDataListAsync(srequest, dataList_UniqueId);
            // When no data list with the matching unique id exists, no report is saved, yet the
            // method still returns success.
            if (dataListInfo.Result != null)
            {
                dataListId = dataListInfo.Result.DataListId;

                SelectResponse<Report> reportInfo = await _reportManager.GetReportAsync(srequest, rpt_UniqueId);
                if (reportInfo.Result != null)
                {
                    // An existing report keeps its ReportId so the save updates it; otherwise
                    // reportId stays 0 and each column is sent with ReportId 0.
                    reportId = reportInfo.Result.ReportId;
                }
                List<Ellano.Platform.Analytics.Requests.ReportColumn> reportcols_req = new List<Ellano.Platform.Analytics.Requests.ReportColumn>();
                SelectResponse<List<DataListColumn>> dataListColsInfo = await _datalistManager.GetDataListColumnsAsync(srequest, dataListId);
                SelectResponse<ReportGroup> reportGroupInfo = await _reportManager.GetReportGroupAsync(srequest, "IsInternalGroup");
                if (reportGroupInfo.Result != null)
                {
                    // reportGroupId stays 0 when no group is found under that name.
                    reportGroupId = reportGroupInfo.Result.ReportGroupId;
                }
                if (dataListColsInfo.Result != null)
                {
                    // Columns keep the data list's order, with ColumnIndex running 0, 1, 2 and so
                    // on, and each column is tied back to its list column through
                    // DataListColumnId.
                    for (int i = 0; i < dataListColsInfo.Result.Count; i++)
                    {
                        DataListColumn dlc = dataListColsInfo.Result[i];
                        Ellano.Platform.Analytics.Requests.ReportColumn reportcol_req = new Ellano.Platform.Analytics.Requests.ReportColumn()
                        {
                            ReportColumnId = 0,
                            ReportColumnName = dlc.ColumnName,
                            DisplayText = dlc.ColumnName,
                            ColumnIndex = i,
                            ReportId = reportId,
                            Width = 0,
                            WidthUnit = "px",
                            AggrFuncId = 7,
                            Isvisible = true,
                            SortType = "none",
                            DataType = dlc.DataTypeId,
                            ColumnValue = dlc.DataListColumnId,
                            DlColumnName = dlc.ColumnName,
                            AliasName = dlc.AliasName,
                            IsDownload = true,
                        };
                        reportcols_req.Add(reportcol_req);
                    }
                }
                // Search and sort use tenantname and dbname, which are the columns the
                // single-distributor queries add, and rows sort by tenantname ascending.
                Ellano.Platform.Analytics.Requests.Report report_req = new Ellano.Platform.Analytics.Requests.Report()
                {
                    DataListId = dataListId,
                    ReportName = reportName,
                    ReportGroupId = reportGroupId,
                    ReportTypeId = 1,
                    SearchColumns = "dbname|tenantname",
                    SortColumns = "[{\"Name\":\"tenantname\",\"Order\":\"Asc\"}]",
                    ReportId = reportId,
                    DisplayName = reportName,
                    IsInternalReport = true,
                    ViewerTypeId = 1,
                    UniqueId = rpt_UniqueId,
                    ReportColumns = reportcols_req,
                };

                ActionResponse<Report> report_res = await _reportManager.SaveReportAsync(arequest, report_req, false);
                if (report_res.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("1", report_res.Message);
                }
            }
            return ActionResponse.CreateSuccessResponse("Conflict " + RprtType + " Report Created Successfully", null);
        }
        #endregion

        /// <summary>
        /// Does not remove the conflict row; it sets the row's statusid to 3, which keeps the
        /// conflict out of the statusid 1 filter used by bulk refresh.
        /// </summary>
        [ActionMethod(ApiName = "deleteconflict", AppName = "platform", Description = "delete conflict", UniqueName = "ellano_utilities_conflicts_deleteconflict", MethodName = "deleteconflict", ModuleName = "conflicts", PackageName = "ellano", ParamName1 = "conflictid")]
        public async Task<ActionResponse<Conflict>> DeleteConflictAsync(ActionRequest arequest, long ConflictId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            // An id of 0 is rejected before any database read.
            if (ConflictId == 0) return ActionResponse<Conflict>.CreateErrorResponse("1", "Invalid Conflict.");
            SelectResponse<Conflict> ConflictInfo = await GetConflictAsync(srequest, ConflictId);
            if (ConflictInfo.Result == null)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("1", "Conflict not found");
            }
            Dictionary<string, object> _values = new Dictionary<string, object>();
            _values.Add("statusid", 3);
            // The update touches only the statusid column of the row with this conflictid.
            Ellano.Data.Sql.Update result = new Ellano.Data.Sql.Update("ellanoutilities_conflicts").Values(_values).Where(Exp.Eq("conflictid", ConflictId));
            var update_res = await _repository.ExecuteAsync(arequest, result);
            if (update_res.Status == ResponseStatus.Error)
            {
                return ActionResponse<Conflict>.CreateErrorResponse("1", update_res.Message);
            }
            return ActionResponse<Conflict>.CreateSuccessResponse("Conflict Deleted Successfully");
        }
    }
}
