/*
 * Reads, saves and deletes report columns, and a few methods also reach installed apps through an
 * IAppManager resolved from DependencyConfig. Most readers take the caller's SelectRequest filter,
 * AND in report id, alias, name or display-text conditions, write the result back with
 * request.Filter and run GetListAsync or GetSingleAsync. The methods tagged with SelectMethod or
 * ActionMethodAttribute carry API metadata, and the Api variants only forward to a plain method.
 * SaveReportColumnAsync upserts a batch inside one named transaction, and
 * UpdateReportColumnToPrimaryKey chains a column lookup, a report-wide check and that save.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Ellano.Platform;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Core.Helpers;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager
    {
        [SelectMethod(ApiName = "get reportcolumns autocomplete", AppName = "platform", Description = "get reportcolumns by reportid autocomplete", UniqueName = "ellano_analytics_reports_getreportcolumnsautocomplete", MethodName = "reportcolumnsautocomplete", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportid", ParamName2 = "term", ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> GetReportColumnsAutoCompleteAsync(SelectRequest request, long reportid, string term, string authtoken)
        {
            // Feeds an autocomplete box, always returning at least one option so the caller never
            // gets an empty list.
            var options = new List<Option>();
            var filter = request.Filter();
            // The report id is ANDed onto whatever filter the caller already put on the request,
            // so caller conditions still apply.
            filter &= Exp.Eq(ReportColumn.Property.ReportId.ToString(), reportid);

            // The literal "undefined" counts as no term, the same as null or empty. Without a term
            // the only condition is the report id, so the request is paged with SetPaging(0, 10)
            // instead of being narrowed by a name match.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
                filter &= Exp.Like(ReportColumn.Property.ReportColumnName.ToString(), term);
            else
                request.SetPaging(0, 10);

            request.Filter(filter);
            var result = await GetListAsync<ReportColumn>(request);
            // Each column becomes an Option with its column name second and its id as text third.
            if (result.Result.Count() > 0)
                options = result.Result.Select(obj => new Option(obj.ReportColumnId.ToString() + " (" + obj.ReportColumnId.ToString() + ")", obj.ReportColumnName, obj.ReportColumnId.ToString())).ToList();
            else
            {
                // A placeholder with empty name and value stands in when nothing matches, so
                // callers must not treat this entry as a real column.
                options.Add(new Option("No item found", "", ""));
            }
            var autoCompleteoption = new SelectResponse<List<Option>>()
            {
                Result = options
            };
            return autoCompleteoption;
        }


        [SelectMethod(ApiName = "get reports columns", ParamName1 = "reportid", AppName = "platform", Description = "Get the list of all report columns", UniqueName = "ellano_analytics_reports_getreportcolumns", MethodName = "reportcolumns", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<ReportColumn>>> GetReportColumnsApiAsync(SelectRequest request, long ReportId)
        {
            // Only forwards, so changes to the query belong in GetReportColumnsAsync.
            return await GetReportColumnsAsync(request, ReportId);
        }

        public async Task<SelectResponse<List<ReportColumn>>> GetReportColumnsAsync(SelectRequest request, long ReportId)
        {
            // A zero report id short-circuits to a 417 "No Data Found" error without touching the
            // repository.
            if (ReportId != 0)
            {
                var filter = request.Filter();
                filter &= Exp.Eq(ReportColumn.Property.ReportId.ToString(), ReportId);
                request.Filter(filter);
                return await GetListAsync<ReportColumn>(request);
            }
            else
            {
                return SelectResponse<List<ReportColumn>>.CreateErrorResponse("417", "No Data Found");
            }
        }
        [SelectMethod(ApiName = "get reports columns by installedappid", ParamName1 = "installedappid", AppName = "platform", Description = "get the list of all report columns by installedapp", UniqueName = "ellano_analytics_reports_getreportcolumnsbyinstalledappid", MethodName = "getreportcolumnsbyappid", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<ReportColumn>>> GetReportColumnsByAppIdAsync(SelectRequest request, long InstalledAppId)
        {

            var filter = request.Filter();
            // Resolves the app manager at call time; the installed app record supplies the report
            // id, so the caller does not need to know it.
            IAppManager appmanager = DependencyConfig.Resolve<IAppManager>();
            var appinfo = await appmanager.GetInstalledAppAsync(request, InstalledAppId);
            // A missing response or a missing app both give the same 417 error used for a zero
            // report id.
            if (appinfo != null && appinfo.Result != null)
            {
                filter &= Exp.Eq(ReportColumn.Property.ReportId.ToString(), appinfo.Result.ReportId);
                request.Filter(filter);
                return await GetListAsync<ReportColumn>(request);
            }
            else
            {
                return SelectResponse<List<ReportColumn>>.CreateErrorResponse("417", "No Data Found");
            }
        }

        [SelectMethod(ApiName = "get iscontact reports columns by reportid", ParamName1 = "reportid", AppName = "platform", Description = "get the list of all iscontact report columns by reportid", UniqueName = "ellano_analytics_reports_getiscontactreportcolumns", MethodName = "getiscontactreportcolumns", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<ReportColumn>>> GetReportContactColumnsApiAsync(SelectRequest request, long ReportId)
        {
            return await GetReportContactColumnsAsync(request, ReportId);
        }

        public async Task<SelectResponse<List<ReportColumn>>> GetReportContactColumnsAsync(SelectRequest request, long ReportId)
        {

            // Unlike GetReportColumnsAsync there is no zero check here, so a zero report id is
            // passed straight to the query.
            var filter = request.Filter();
            filter &= Exp.Eq(ReportColumn.Property.ReportId.ToString(), ReportId);
            // Keeps only columns flagged as contact columns within the report.
            filter &= Exp.Eq(ReportColumn.Property.IsContactColumn.ToString(), true);
            request.Filter(filter);
            return await GetListAsync<ReportColumn>(request);

        }

        public async Task<SelectResponse<ReportColumn>> GetReportColumnAsync(SelectRequest request, long ReportId, string ReportColumnName)
        {
            // Matches a single column by exact name within one report; GetSingleAsync returns one
            // ReportColumn rather than a list.
            var filter = request.Filter();
            filter &= Exp.Eq(ReportColumn.Property.ReportId.ToString(), ReportId);
            filter &= Exp.Eq(ReportColumn.Property.ReportColumnName.ToString(), ReportColumnName);
            request.Filter(filter);
            return await GetSingleAsync<ReportColumn>(request);
        }

        public async Task<SelectResponse<ReportColumn>> GetReportColumnByDisplayTextAsync(SelectRequest request, long ReportId, string DisplayText)
        {
            // Same lookup as the name-based one, but keyed on the user-facing display text.
            var filter = request.Filter();
            filter &= Exp.Eq(ReportColumn.Property.ReportId.ToString(), ReportId);
            filter &= Exp.Eq(ReportColumn.Property.DisplayText.ToString(), DisplayText);
            request.Filter(filter);
            return await GetSingleAsync<ReportColumn>(request);
        }

        [SelectMethod(ApiName = "get report column by alias name", ParamName1 = "reportid", ParamName2 = "aliasname", AppName = "platform", Description = "get the list of all iscontact report columns by reportid", UniqueName = "ellano_analytics_reports_getreportcolumnbyaliasname", MethodName = "getreportcolumnbyaliasname", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<ReportColumn>> GetReportColumnByAliasNameApiAsync(SelectRequest request, long ReportId, string AliasName)
        {
            return await GetReportColumnByAliasNameAsync(request, ReportId, AliasName);
        }
        public async Task<SelectResponse<ReportColumn>> GetReportColumnByAliasNameAsync(SelectRequest request, long ReportId, string AliasName)
        {
            // Alias name is the key SaveReportColumnAsync uses to decide whether an incoming
            // column already exists in the report.
            var filter = request.Filter();
            filter &= Exp.Eq(ReportColumn.Property.ReportId.ToString(), ReportId);
            filter &= Exp.Eq(ReportColumn.Property.AliasName.ToString(), AliasName);
            request.Filter(filter);
            return await GetSingleAsync<ReportColumn>(request);
        }

        public async Task<ActionResponse<List<ReportColumn>>> SaveReportColumnAsync(ActionRequest request, long ReportId, List<Requests.ReportColumn> obj)
        {
            // Every save in the batch shares this transaction. StartedLocal is true only when this
            // call opened it, so commit and rollback happen here only then, and an outer
            // transaction stays under its caller's control.
            using (var requestReportColumn = await request.BeginTransactionAsync("SaveReportColumnAsync"))
            {
                // One select request, built once from the action request, is reused for every
                // lookup in the loop.
                var srequest = SelectRequest.FromRequest(request);
                for (int rc = 0; rc < obj.Count; rc++)
                {
                    var rcmodel = obj[rc];
                    ReportColumnEntity rcEntity = null;
                    // Pivot rows that are not selected are skipped entirely: they are neither
                    // saved nor removed.
                    if (rcmodel.IsPivotRow && !rcmodel.IsPivotRowSelected)
                        continue;
                    // Existing columns are found by alias first. For example, if the report
                    // already holds alias "amount" with id 15, the entity with id 15 is loaded and
                    // the model's id is set to 15, whatever id the model arrived with.
                    var rcolinfo = await GetReportColumnByAliasNameAsync(srequest, ReportId, rcmodel.AliasName);
                    if (rcolinfo.Result != null)
                    {
                        if (rcolinfo.Result.ReportColumnId != 0)
                            rcEntity = await _repository.GetAsync<ReportColumnEntity>(srequest, rcolinfo.Result.ReportColumnId);

                        rcmodel.ReportColumnId = rcolinfo.Result.ReportColumnId;
                    }
                    else if (rcmodel.ReportColumnId != 0 && rcolinfo.Result == null)
                    {
                        rcEntity = await _repository.GetAsync<ReportColumnEntity>(srequest, rcmodel.ReportColumnId);
                        if (rcEntity != null)
                            rcmodel.ReportColumnId = rcEntity.__Id;

                    }
                    // No match by alias or id means a new row. A loaded entity is marked as
                    // existing and keeps the resolved id so SaveAsync updates it.
                    if (rcEntity == null)
                    {
                        rcEntity = new ReportColumnEntity() { __IsNewEntity = true };
                    }
                    else
                    {
                        rcEntity.__IsNewEntity = false;
                        rcEntity.__Id = rcmodel.ReportColumnId;
                    }
                    rcEntity.ColumnIndex = rcmodel.ColumnIndex;
                    rcEntity.ColumnValue = rcmodel.ColumnValue;
                    rcEntity.WidthUnit = rcmodel.WidthUnit;
                    rcEntity.ReportColumnName = rcmodel.ReportColumnName;
                    rcEntity.AliasName = rcmodel.AliasName;
                    rcEntity.DlColumnName = rcmodel.DlColumnName;
                    rcEntity.DisplayText = rcmodel.DisplayText;
                    // The report id always comes from the parameter, not the model, so every saved
                    // column belongs to the report being saved.
                    rcEntity.ReportId = ReportId;
                    rcEntity.DataListId = rcmodel.DataListId;
                    rcEntity.DataType = rcmodel.DataType;
                    rcEntity.IsFilterable = rcmodel.IsFilterable;
                    rcEntity.IsVisible = rcmodel.Isvisible;
                    rcEntity.GroupBy = rcmodel.GroupBy;
                    rcEntity.IsPrimaryKey = rcmodel.IsPrimaryKey;
                    rcEntity.IsContactColumn = rcmodel.IsContactColumn;
                    rcEntity.RoleId = rcmodel.RoleId;
                    rcEntity.SortType = rcmodel.SortType;
                    rcEntity.SortIndex = rcmodel.SortIndex;
                    rcEntity.Width = rcmodel.Width;
                    rcEntity.ColumnFormat = rcmodel.ColumnFormat;
                    rcEntity.AggrFuncId = rcmodel.AggrFuncId;
                    rcEntity.GroupBy = rcmodel.GroupBy;
                    rcEntity.DependencyColumnId = rcmodel.DependencyColumnId;
                    rcEntity.IsPivotColumn = rcmodel.IsPivotColumn;
                    rcEntity.IsPivotRow = rcmodel.IsPivotRow;
                    rcEntity.IsPivotAggrColumn = rcmodel.IsPivotAggrColumn;
                    rcEntity.IsPivotChildColumn = rcmodel.IsPivotChildColumn;
                    rcEntity.IsPivotParentColumn = rcmodel.IsPivotParentColumn;
                    rcEntity.PivotValue = rcmodel.PivotValue;
                    rcEntity.PivotDateType = rcmodel.PivotDateType;
                    rcEntity.IsTenureApplied = rcmodel.IsTenureApplied;
                    rcEntity.TimeInterval = rcmodel.TimeInterval;
                    rcEntity.GroupByCategory = rcmodel.GroupByCategory;
                    rcEntity.IsDistinct = rcmodel.IsDistinct;
                    rcEntity.IsPivotTableCol = rcmodel.IsPivotTableCol;
                    rcEntity.remoteid = rcmodel.RemoteId;
                    rcEntity.IsDownload = rcmodel.IsDownload;
                    rcEntity.TableAggrTypeId = rcmodel.TableAggrTypeId;
                    rcEntity.IsNumFormatting = rcmodel.IsNumFormatting;
                    rcEntity.IsRowTotal = rcmodel.IsRowTotal;
                    rcEntity.IsImageUrl = rcmodel.IsImageUrl;
                    rcEntity.PivotTableAggrTypeId = rcmodel.PivotTableAggrTypeId;
                    // Saved with the action request, within the transaction opened above.
                    var _ReportColumnresult = await _repository.SaveAsync<ReportColumnEntity>(request, rcEntity);
                    // The first failed save stops the batch. If this call owns the transaction,
                    // the rollback also undoes the columns already saved in earlier iterations.
                    if (_ReportColumnresult.Status != ResponseStatus.Success)
                    {
                        if (requestReportColumn.StartedLocal)
                            await request.RollbackTransactionAsync("SaveReportColumnAsync");
                        return ActionResponse<List<ReportColumn>>.CreateErrorResponse("417", "Failed");
                    }
                    rcEntity = null;

                }

                // An empty list skips the loop and still commits and reports success. The success
                // response carries no column list.
                if (requestReportColumn.StartedLocal)
                    await request.CommitTransactionAsync("SaveReportColumnAsync");
                return ActionResponse<List<ReportColumn>>.CreateSuccessResponse("Saved", null);
            }
        }

        public async Task<ActionResponse<ReportColumn>> DeleteReportColumnAsync(ActionRequest request, long Id)
        {
            using (var requestDelReport = await request.BeginTransactionAsync("DeleteReportColumnAsync"))
            {
                // A zero id is rejected; any other id is deleted and committed when this call owns
                // the transaction.
                if (Id != 0)
                {
                    await _repository.DeleteAsync<ReportColumnEntity>(request, Id);
                    if (requestDelReport.StartedLocal)
                        await request.CommitTransactionAsync("DeleteReportColumnAsync");
                    return ActionResponse<ReportColumn>.CreateSuccessResponse("Deleted", null);
                }
                // The local transaction is rolled back before the error is returned, so nothing is
                // left open.
                if (requestDelReport.StartedLocal)
                    await request.RollbackTransactionAsync("DeleteReportColumnAsync");
                return ActionResponse<ReportColumn>.CreateErrorResponse("417", "ReportColumnId does'nt exist");
            }
        }

        /// <summary>
        /// Unlike the column delete, this opens no transaction of its own and runs in whatever
        /// transaction the request already carries.
        /// </summary>
        public async Task<ActionResponse<ReportRole>> DeleteReportRoleAsync(ActionRequest request, long Id)
        {
            if (Id != 0)
            {
                await _repository.DeleteAsync<ReportRoleEntity>(request, Id);
                return ActionResponse<ReportRole>.CreateSuccessResponse("Deleted", null);
            }
            return ActionResponse<ReportRole>.CreateErrorResponse("417", "ReportId does'nt exist");
        }

        [ActionMethodAttribute(ApiName = "Get ReportColumns", AppName = "platform", Description = "Get ReportColumns By InstalledAppIs", UniqueName = "ellano_analytics_reports_getreportcolumnsbyinstalledappids", MethodName = "reportcolumns", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<List<ReportColumn>>> GetReportColumnsByInstalledAppIdAsync(ActionRequest request, List<Apps.Requests.InstalledApp> installedappids)
        {
            // With an empty id list, no matching apps or no columns, the response comes back with
            // Result left at its default instead of an error.
            ActionResponse<List<ReportColumn>> result = new ActionResponse<List<ReportColumn>>();
            if (installedappids.Count > 0)
            {
                // A fresh select request shares the action request's transaction and identity, so
                // the lookups see the same data and user.
                var srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };


                var filter = srequest.Filter();
                var installedappidss = installedappids.Select(x => x.InstalledAppId).ToList().ToArray();
                // All installed app ids go into a single IN condition, so one query fetches every
                // app.
                filter &= Exp.In(Apps.Infos.InstalledApp.Property.InstalledAppId.ToString(), installedappidss);
                IAppManager appmanager = DependencyConfig.Resolve<IAppManager>();
                srequest.Filter(filter);
                var installedapps = await appmanager.GetInstalledAppsAsync(srequest, 0);

                if (installedapps.Result.Count > 0)
                {
                    // Each installed app maps to a report; their report ids drive the column query
                    // in one IN condition.
                    long[] Reportids = installedapps.Result.Select(x => x.ReportId).ToList().ToArray();

                    var reportfilter = srequest.Filter();
                    reportfilter &= Exp.In(ReportColumn.Property.ReportId.ToString(), Reportids);

                    srequest.Filter(reportfilter);
                    // Uses the overload that takes only the request, so the report filter set just
                    // above is the whole selection.
                    var reportcolumns = await GetReportColumnsAsync(srequest);
                    if (reportcolumns.Result.Count > 0)
                        result.Result = reportcolumns.Result;
                }
            }

            return result;
        }

        public async Task<object> GetReportColumnDataTypeAsync(SelectRequest srequest, long ReportId, string ColumnName)
        {

            // This replaces any filter already on the request with an alias match;
            // GetReportColumnsAsync then ANDs in the report id.
            var filter = new EqualExp("AliasName", ColumnName);
            srequest.Filter(filter);

            var rptColinfo = await GetReportColumnsAsync(srequest, ReportId);

            int dataTypeId = 0;

            if (rptColinfo.Result != null && rptColinfo.Result.Count > 0)
            {
                // A second, case-insensitive match on alias picks the column from the results. For
                // example, "Amount" and "amount" are treated as equal here.
                var cols = rptColinfo.Result.Find(x => x.AliasName.ToLower() == ColumnName.ToLower());
                if (cols != null)
                    dataTypeId = cols.DataType;

            }
            // Returns the data type id boxed as object, or 0 when no column matches.
            return dataTypeId;
        }

        public async Task<ActionResponse> UpdateReportColumnToPrimaryKey(ActionRequest request, long reportId, long reportColumnId)
        {
            // Both ids must be non-zero; either zero returns an error before any lookup.
            if (reportId == 0 || reportColumnId == 0)
                return ActionResponse.CreateErrorResponse("404", "Given arguments are invalid.");

            var srequest = SelectRequest.FromRequest(request);
            // Loads the target column by its id alone, through an overload that takes just the
            // column id.
            var rpcolResponse = await GetReportColumnAsync(srequest, reportColumnId);

            if (!IsNotNullAndSuccess<ReportColumn>(rpcolResponse))
                return ActionResponse.CreateErrorResponse("404", "Report column does not exists for given report.");

            var rpColumsRespone = await GetReportColumnsAsync(srequest, reportId);

            if (!IsNotNullAndSuccess<ReportColumn>(rpColumsRespone))
                return ActionResponse.CreateErrorResponse("404", "Report columns does not exists for given report.");

            // A report may hold at most one primary-key column here; if one already exists, even
            // the target itself, a Warning with code 404 is returned and nothing is saved.
            var primaryCol = rpColumsRespone.Result.Find(x => x.IsPrimaryKey == true);

            if (primaryCol != null)
                return new ActionResponse()
                {
                    Code = "404",
                    Status = ResponseStatus.Warning,
                    Message = "Report column " + primaryCol.ColumnName + "exists as the primary column."
                };

            // The flag is set on the loaded column, which is then turned into request models and
            // saved through the batch upsert, where it is matched by alias within reportId.
            rpcolResponse.Result.IsPrimaryKey = true;
            var requestColumns = GetReportColumns(new List<ReportColumn>() { rpcolResponse.Result });
            var response = await SaveReportColumnAsync(request, reportId, requestColumns);

            // Only an Error status is passed back as failure; any other status from the save is
            // reported as success.
            if (response.Status == ResponseStatus.Error)
                return ActionResponse.CreateErrorResponse(response.Code, response.Message);

            return ActionResponse.CreateSuccessResponse("sucessfully updated to primary column");
        }
    }
}
