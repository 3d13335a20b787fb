/*
 * Serves report groups for the report manager: listing the groups a caller may view, saving,
 * deleting and changing the status of groups, checking one parent link, and importing reports from
 * an XML file. The list and single lookups work by adding conditions to the request's filter with
 * Filter(exp) and then calling the shared GetListAsync or GetSingleAsync. A request reused across
 * these calls keeps every condition added so far. Non-admin callers get a subquery built from
 * their role ids, while admins only have inactive and internal reports removed. Save and delete
 * run inside a transaction that they commit or roll back only when they started it themselves.
 */
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Common;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Entities;
using Ellano.Platform.Membership.Entities;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Tenants;
using Ellano.Platform.Tenants.Localization;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Microsoft.Extensions.Caching.Distributed;
using File = Ellano.Core.Helpers.Files.Infos.File;
using TA = Ellano.Platform.Analytics.Infos;
using TT = Ellano.Platform.Tenants.Infos;
using Ellano.Core;
using System.Xml.Serialization;
using System.IO;
using Ellano.Core.Helpers;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager
    {

        #region Report Group Async

        /// <summary>
        /// Views the reportgroups.
        /// </summary>
        /// <param name="srequest">The request.</param>
        /// <param name="parentGroupId">The parent group id.</param>
        /// <returns></returns>
        [SelectMethod(
        ApiName = "get viewable report groups with parents",
        MethodName = "viewablereportgroupswithparent",
        UniqueName = "ellano_analytics_reports_getviewablereportgroupswithparent",
        HasIdValue = true,
        Description = "Get the list of all viewable report groups",
        AppName = "platform",
        ModuleName = "analytics",
        PackageName = "ellano")]
        public async Task<SelectResponse<List<TA.ReportWithGroup>>> ViewableReportGroupsApiAsync(SelectRequest srequest, long parentGroupId)
        {
            // Narrows the caller's existing filter to groups directly under parentGroupId. The
            // condition is ANDed on, so any conditions the caller already set still apply.
            Exp exp = srequest.Filter();

            exp &= Exp.Eq(TA.ReportWithGroup.Property.ParentGroupId.ToString(), parentGroupId);

            srequest.Filter(exp);

            // The list itself, including the permission check, comes from
            // ViewableReportGroupsAsync.
            return await ViewableReportGroupsAsync(srequest);
        }

        /// <summary>
        /// gets reportgroup with parents
        /// </summary>
        /// <param name="srequest">The request.</param>
        /// <returns></returns>
        public async Task<SelectResponse<List<TA.ReportWithGroup>>> ViewableReportGroupsAsync(SelectRequest srequest)
        {
            Exp expCol = srequest.Filter();

            // Non-admins are limited to reports their roles may see. Admins skip the role check
            // but still see only active reports that are not internal.
            if (!srequest.Identity.IsAdmin)
            {
                // The filter is cleared before the permission lookup because GetReportPermissions
                // passes this same request to GetUserRolesAsync. Without the clear, the caller's
                // report-group conditions would also be applied to the user-role query. The saved
                // expression is put back, with the permission condition added, right after.
                srequest.Filter(null);

                expCol &= await GetReportPermissions(srequest);

                srequest.Filter(expCol);
            }
            else
            {
                // For admins the row's report must be non-internal and have status 1. These are
                // the same two status rules the non-admin subquery applies.
                Exp rptExp = Exp.Eq(TA.Report.Property.IsInternalReport.ToString(), false);
                rptExp &= Exp.Eq(TA.Report.Property.StatusId.ToString(), 1);

                Select sql = new Select("ellanoAnalytics_reports")
                                .Columns("reportid")
                                .Where(rptExp)
                                .Distinct();

                // Keeps only rows whose report id appears in the distinct id list from the
                // subquery above.
                expCol &= Exp.In(TA.ReportWithGroup.Property.ReportId.ToString(), sql);

                srequest.Filter(expCol);
            }

            return await GetListAsync<ReportWithGroup>(srequest);
        }

        /// <summary>
        /// private method for report group permissions
        /// </summary>
        /// <param name="srequest"></param>
        /// <returns></returns>
        private async Task<Exp> GetReportPermissions(SelectRequest srequest)
        {
            // Builds an IN condition on ReportWithGroup.ReportId against a two-level query. The
            // inner query left-joins reports to their role rows and groups them by report id and
            // exclude flag. The outer query applies the exclude rule and returns distinct report
            // ids.
            Exp rExp = null;
            IIdentityManager _identityManager = Dependency.DependencyConfig.Resolve<IIdentityManager>();
            // The role ids collected here drive both the role match and the exclude subquery
            // further down.
            SelectResponse<List<UserRole>> UserRoles = await _identityManager.GetUserRolesAsync(srequest, srequest.Identity.UserId);
            List<long> RoleIds = new List<long>();

            // When the user has roles, a report must either have ViewAll true, or have ViewAll
            // false and a joined role row for one of the user's roles. For example, with roles 3
            // and 7, a report with ViewAll false passes through its role-3 row but not through a
            // row for role 9. With no roles this block is skipped, and only the conditions that
            // follow apply.
            if (UserRoles.Result != null && UserRoles.Result.Count > 0)
            {
                for (int ur = 0; ur < UserRoles.Result.Count; ur++)
                {
                    RoleIds.Add(UserRoles.Result[ur].RoleId);
                }

                // The third argument of each ViewAll comparison is different ("ReportViewAll0",
                // "ReportViewAll1", "ReportViewAll2"). This keeps the repeated comparisons on the
                // same column apart.
                rExp &= Exp.Or(
                            Exp.And(
                                Exp.Eq(TA.Report.Property.ViewAll.ToString(), false, "ReportViewAll0"),
                                Exp.In(TA.ReportRole.Property.RoleId.ToString(), RoleIds)
                            ),
                            Exp.Eq(TA.Report.Property.ViewAll.ToString(), true, "ReportViewAll1")
                        );
            }

            // Applied in every case: the report's ViewAll is true, or the joined role row's
            // ViewAll is true, or it is null. Null is what the left join gives a report that has
            // no role rows at all.
            rExp &= Exp.Or(
                        // view all roles is true
                        Exp.Eq(TA.Report.Property.ViewAll.ToString(), true, "ReportViewAll2"),

                        // or role entity's view all roles is true
                        // if all roles is false next check if role is null
                        Exp.Or(
                            Exp.Eq(TA.ReportRole.Property.ViewAll.ToString(), true),
                            Exp.Null(TA.ReportRole.Property.ViewAll.ToString())
                        )
                    );

            // Report.IsInternal should be false always
            rExp &= Exp.Eq(TA.Report.Property.IsInternalReport.ToString(), false);

            // Report status only active
            rExp &= Exp.Eq("ellanoanalytics_reports.statusid", 1);

            // Grouping on both the report id and the exclude flag gives one row per report and
            // flag value. The outer filter then tests each flag value separately.
            string[] groupedColumns = { "ellanoanalytics_reports.reportid", "excludeviewreport" };

            // The HAVING clause keeps only groups with at least one report id counted. string_agg
            // gathers the role ids of each group into one comma-separated column.
            Exp havingExp = Exp.Gt("count(ellanoanalytics_reports.reportid)", 0, "Count");

            Select sqlQuery = new Select("ellanoanalytics_reports")
                                        .Columns(
                                            "ellanoanalytics_reports.reportid",
                                            "excludeviewreport",
                                            "string_agg(roleid::text,',') as roleids"
                                        )
                                        .LeftOuterJoin(
                                            "ellanoanalytics_reportroles",
                                            Exp.EqColumns("ellanoanalytics_reports.reportid", "ellanoanalytics_reportroles.reportid")
                                        )
                                        .Where(rExp)
                                        .GroupBy(groupedColumns)
                                        .Having(havingExp);

            // Outer filter on the grouped rows. A report whose exclude flag is true is kept only
            // when none of the user's role ids has an exclude row for it. Rows whose flag is false
            // or null (no role row) always pass.
            Exp sExp = Exp.Or(
                            Exp.And(
                                // exclude report view true
                                Exp.Eq(TA.ReportRole.Property.ExcludeViewReport.ToString(), true, "ExcludeViewReport0"),

                                // but the user is not part of the list of roles
                                !Exp.In("reportid", new Select("ellanoanalytics_reportroles").Columns("reportid")
                                    .Where(Exp.Eq(TA.ReportRole.Property.ExcludeViewReport.ToString(), true, "ExcludeViewReport2") & Exp.In(TA.ReportRole.Property.RoleId.ToString(), RoleIds)))
                            ),
                            Exp.Or(
                                // or if exclude report view is false
                                Exp.Eq(TA.ReportRole.Property.ExcludeViewReport.ToString(), false, "ExcludeViewReport1"),

                                // or check if it is null
                                Exp.Null(TA.ReportRole.Property.ExcludeViewReport.ToString())
                           )
                        );

            // Selects from the grouped query under the alias "q". Distinct makes each report id
            // appear once even when a report had rows for both flag values.
            Select selectQuery = new Select()
                                        .From(sqlQuery, "q")
                                        .Columns("reportid")
                                        .Where(sExp)
                                        .Distinct();

            return Exp.In(ReportWithGroup.Property.ReportId.ToString(), selectQuery);
        }

        #region ReportGroup
        /// <summary>
        /// Save Report Group
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        [ActionMethod(
        ApiName = "Save report group",
        MethodName = "savereportgroup",
        UniqueName = "ellano_analytics_reportgroups_save",
        Description = "save report group",
        AppName = "platform",
        ModuleName = "analytics",
        PackageName = "ellano"
        )]
        public async Task<ActionResponse<ReportGroup>> SaveReportGroupApiAsync(ActionRequest request, Requests.ReportGroup obj)
        {
            // Thin API wrapper. All lookup, validation and persistence happen in
            // SaveReportGroupAsync.
            return await SaveReportGroupAsync(request, obj);
        }

        /// <summary>
        /// Delete Report Group
        /// </summary>
        /// <param name="arequest"></param>
        /// <param name="ReportGroupId"></param>
        /// <returns></returns>
        [ActionMethod(
        ApiName = "deletereportgroup",
        MethodName = "deletereportgroupasync",
        UniqueName = "ellano_analytics_reports_deletereportgroup",
        ParamName1 = "reportgroupid",
        Description = "deletereportgroup",
        AppName = "platform",
        ModuleName = "analytics",
        PackageName = "ellano")]
        public async Task<ActionResponse> DeleteReportGroupAsync(ActionRequest arequest, long ReportGroupId)
        {
            // An id of 0 is refused before any database access.
            if (ReportGroupId == 0)
            {
                return ActionResponse.CreateErrorResponse("1","Invalid group details to delete");
            }

            SelectRequest srequest = SelectRequest.FromRequest(arequest);

            // The error checks that follow distinguish a successful lookup that found nothing from
            // a failed lookup. A failed lookup passes its own code and message back.
            SelectResponse<ReportGroup> rptGroupInfo = await GetReportGroupAsync(srequest, ReportGroupId);

            if(rptGroupInfo.Result == null && rptGroupInfo.Status == ResponseStatus.Success)
                return ActionResponse.CreateErrorResponse("1", "ReportGroup does'nt exist");

            if (rptGroupInfo.Status == ResponseStatus.Error)
                return ActionResponse.CreateErrorResponse(rptGroupInfo.Code, rptGroupInfo.Message);

            // The reports lookup uses the same srequest, so its filter already contains the
            // group-id condition added by GetReportGroupAsync.
            SelectResponse<List<TA.Report>> reports = await GetReportsByGroupIdAsync(srequest, ReportGroupId);

            // Deletion is refused whenever the reports response passes IsNotNullAndSuccess.
            if (IsNotNullAndSuccess(reports))
                return ActionResponse.CreateErrorResponse("1", "ReportGroup has one or more reports linked to report group.");

            using (var requestTrans = await arequest.BeginTransactionAsync())
            {
                await _repository.DeleteAsync<ReportGroupEntity>(arequest, ReportGroupId);

                // The commit happens only when this call opened the transaction. When a caller's
                // transaction is already open, that caller commits or rolls back.
                if (requestTrans.StartedLocal) await arequest.CommitTransactionAsync();

                return new ActionResponse()
                {
                    Status = ResponseStatus.Success
                }; 
            }
        }

        /// <summary>
        /// Update Report Group Status
        /// </summary>
        /// <param name="arequest"></param>
        /// <param name="reportGroupId"></param>
        /// <param name="statusId"></param>
        /// <returns></returns>
        [ActionMethod(
        ApiName = "updatereportgroupstatus",
        MethodName = "updatereportgroupstatus",
        UniqueName = "ellano_analytics_reports_updatereportgroupstatus",
        ParamName1 = "reportgroupid",
        ParamName2 = "statusid",
        Description = "updatereportgroupstatus",
        AppName = "platform",
        ModuleName = "analytics",
        PackageName = "ellano")]
        public async Task<ActionResponse> UpdateReportGroupStatus(ActionRequest arequest, long reportGroupId, int statusId)
        {
            // Changes one group's status without a transaction or validation. The status id is
            // stored exactly as given, with no range check.
            SelectRequest srequest = SelectRequest.FromRequest(arequest);

            // Both the zero id and the missing group are reported with code "404".
            if (reportGroupId == 0)
                return ActionResponse.CreateErrorResponse("404", "Invalid report group details");

            ReportGroupEntity reportGroup = await _repository.GetAsync<ReportGroupEntity>(srequest, reportGroupId);

            if (reportGroup == null)
                return ActionResponse.CreateErrorResponse("404", "Invalid report group does not exists");

            reportGroup.statusid = statusId;

            // A save error passes the repository's code and message back. On success a fixed
            // message is returned.
            ActionResponse<ReportGroupEntity> saveRes = await _repository.SaveAsync(arequest, reportGroup);

            if (saveRes.Status == ResponseStatus.Error)
                return ActionResponse.CreateErrorResponse(saveRes.Code, saveRes.Message);

            return ActionResponse.CreateSuccessResponse("Status changed successfully.");
        }

        /// <summary>
        /// Gets all reportgroups
        /// </summary>
        /// <param name="srequest">The request.</param>
        /// <returns></returns>
        private async Task<SelectResponse<List<ReportGroup>>> GetReportGroupsAsync(SelectRequest srequest)
        {
            // The filter is read and written back unchanged, so the list is whatever the caller's
            // filter already selects.
            Exp exp = srequest.Filter();

            srequest.Filter(exp);

            return await GetListAsync<ReportGroup>(srequest);
        }

        /// <summary>
        /// Gets report group
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private async Task<SelectResponse<ReportGroup>> GetReportGroupAsync(SelectRequest request, long ReportGroupId)
        {
            // Adds a ReportGroupId condition to the request's current filter and returns a single
            // group, or a success response with a null Result when nothing matches.
            Exp exp = request.Filter();

            exp &= Exp.Eq(TA.ReportGroup.Property.ReportGroupId.ToString(), ReportGroupId);

            request.Filter(exp);

            return await GetSingleAsync<ReportGroup>(request);
        }

        /// <summary>
        /// Gets report group using group name
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public async Task<SelectResponse<ReportGroup>> GetReportGroupAsync(SelectRequest request, string ReportGroupName)
        {
            // Same as the id lookup but matched on GroupName. SaveReportGroupAsync uses it to find
            // an existing group with the same name.
            Exp exp = request.Filter();

            exp &= Exp.Eq(TA.ReportGroup.Property.GroupName.ToString(), ReportGroupName);

            request.Filter(exp);

            return await GetSingleAsync<ReportGroup>(request);
        }

        /// <summary>
        /// Saves report group asynnc
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="obj">The report group.</param>
        /// <returns></returns>

        public async Task<ActionResponse<ReportGroup>> SaveReportGroupAsync(ActionRequest request, Requests.ReportGroup obj)
        {
            // Saves by upsert. With an id of 0, a group with the same name is looked up first. If
            // one is found its id is taken over, so the save becomes an update of that group. If
            // the lookup found nothing and did not fail, a new group is inserted.
            SelectRequest srequest = SelectRequest.FromRequest(request);

            if (obj.ReportGroupId == 0)
            {
                SelectResponse<ReportGroup> repgrpinfo = await GetReportGroupAsync(srequest, obj.GroupName);
                if (repgrpinfo.Result != null)
                {
                    obj.ReportGroupId = repgrpinfo.Result.ReportGroupId;
                }
                else if (repgrpinfo.Status == ResponseStatus.Error)
                {
                    return ActionResponse<ReportGroup>.CreateErrorResponse(repgrpinfo.Code, repgrpinfo.Message);
                }
            }
            
            // Everything after this point runs inside a transaction that is committed or rolled
            // back here only if this call started it.
            using (var requestReportGroup = await request.BeginTransactionAsync())
            {
                if (request.Identity == null)
                {
                    return ActionResponse<ReportGroup>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }

                // Validation is done by the request object itself. Its message is returned with
                // code "1" after a local rollback.
                ActionResponse validateResult = await obj.ValidateAsync(request);

                if (validateResult.Status == ResponseStatus.Error)
                {
                   if (requestReportGroup.StartedLocal) await request.RollbackTransactionAsync();

                    return new ActionResponse<ReportGroup> { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Error };
                }

                ReportGroupEntity reportgroupEntity = null;

                // A non-zero id that matches no stored group falls through to creating a new
                // entity, so the save inserts a new group rather than failing.
                if (obj.ReportGroupId != 0)
                    reportgroupEntity = await _repository.GetAsync<ReportGroupEntity>(srequest, obj.ReportGroupId);

                if (reportgroupEntity == null)
                {
                    reportgroupEntity = new ReportGroupEntity() { __IsNewEntity = true };
                }
                else
                {
                    reportgroupEntity.__IsNewEntity = false;
                    reportgroupEntity.__Id = obj.ReportGroupId;
                }

                // Computed before the fields are copied. It only depends on the parent id, not on
                // the group being saved.
                string parentName = await GetReportGroupParentName(srequest, obj.ParentGroupId);

                reportgroupEntity.GroupName = obj.GroupName;
                reportgroupEntity.IsInternalGroup = obj.IsInternalGroup;
                reportgroupEntity.ReportGroupIndex = obj.ReportGroupIndex;
                reportgroupEntity.ParentGroupId = obj.ParentGroupId;
                // An empty display name falls back to the group name. RecursiveParentName is then
                // the parent path joined to this display name with "_". For example, saving
                // display name "C" under parent "B", whose parent is "A", gives parent name "A_B"
                // and stores "A_B_C". A group with no parent found stores just "C".
                reportgroupEntity.DisplayName = string.IsNullOrEmpty(obj.DisplayName) ? obj.GroupName : obj.DisplayName;
                reportgroupEntity.RecursiveParentName = string.IsNullOrEmpty(parentName) ? reportgroupEntity.DisplayName : parentName + "_" + reportgroupEntity.DisplayName;
                reportgroupEntity.EnableFolder = obj.EnableFolder;

                // On success the new or existing id is read back from the saved entity's __Id and
                // returned in a new ReportGroup. A failed save rolls back locally and returns code
                // "417".
                ActionResponse<ReportGroupEntity> _result = await _repository.SaveAsync<ReportGroupEntity>(request, reportgroupEntity);

                if (_result.Status == ResponseStatus.Success)
                {
                    if (requestReportGroup.StartedLocal) await request.CommitTransactionAsync();
                    
                    return ActionResponse<ReportGroup>.CreateSuccessResponse("Report Group Saved Successfully", new ReportGroup() { ReportGroupId = _result.Result.__Id});
                }
                else
                {
                    if (requestReportGroup.StartedLocal) await request.RollbackTransactionAsync();

                    return ActionResponse<ReportGroup>.CreateErrorResponse("417", "Report Group Save failed");
                }
            }
        }

        /// <summary>
        /// Gets the report group parent name.
        /// </summary>
        /// <param name="selectRequest">The request.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <returns></returns>
        private async Task<string> GetReportGroupParentName(SelectRequest selectRequest, long parentId)
        {
            // Recursive. It looks up the group with id parentId and, if that group has a non-zero
            // parent, first builds that parent's name the same way. Names are joined root-first
            // with "_". When each lookup succeeds, a chain A ← B gives "A_B" for parentId B. When
            // a lookup finds nothing, an empty string is returned.
            string parentName = string.Empty;

            SelectResponse<ReportGroup> res = await GetReportGroupAsync(selectRequest, parentId);

            // Recursion stops at a group whose ParentGroupId is 0, or at a lookup that does not
            // pass IsNotNullAndSuccess.
            if (IsNotNullAndSuccess(res))
            {
                if (res.Result.ParentGroupId != 0)
                {
                    parentName = await GetReportGroupParentName(selectRequest, res.Result.ParentGroupId);
                }

                if (string.IsNullOrEmpty(parentName))
                {
                    parentName = res.Result.GroupName;
                }
                else
                {
                    parentName = parentName + "_" + res.Result.GroupName;
                }
            }

            return parentName;
        }

        /// <summary>
        /// Gets the report group as a request
        /// </summary>
        /// <param name="selectRequest">The request.</param>
        /// <param name="reportGroup">The report group.</param>
        /// <returns></returns>
        private Requests.ReportGroup GetReportGroupRequest(SelectRequest selectRequest, ReportGroup reportGroup)
        { 
            // Copies a stored group into a save request. DisplayName is not copied, so saving this
            // request sets the display name back to GroupName through the fallback in
            // SaveReportGroupAsync.
            return new Requests.ReportGroup
            {
                GroupName = reportGroup.GroupName,
                ReportGroupIndex = reportGroup.ReportGroupIndex,
                IsInternalGroup = reportGroup.IsInternalGroup,
                ParentGroupId = reportGroup.ParentGroupId,
                ReportGroupId = reportGroup.ReportGroupId,
                EnableFolder = reportGroup.EnableFolder
            };
        }

        /// <summary>
        /// report group dependency check
        /// </summary>
        /// <param name="selectRequest"></param>
        /// <param name="groupId"></param>
        /// <param name="parentGroupId"></param>
        /// <returns></returns>
        [SelectMethod(
                        ApiName = "checkreportgroupdependency",
                        MethodName = "checkreportgroupdependency",
                        UniqueName = "ellano_analytics_reports_checkreportgroupdependency",
                        ParamName1 = "groupid",
                        ParamName2 = "parentgroupid",
                        Description = "checkreportgroupdependency",
                        AppName = "platform",
                        ModuleName = "analytics",
                        PackageName = "ellano"
                    )]
        public async Task<SelectResponse<ReportGroup>> CheckReportGroupDependency(SelectRequest selectRequest, long groupId, long parentGroupId)
        {
            // Finds the group whose id is parentGroupId and whose own parent is groupId. A
            // non-null result means the proposed parent is a direct child of groupId. Only that
            // one level is checked; deeper descendants are not.
            Exp exp = selectRequest.Filter();

            exp &= (Exp.Eq(ReportGroup.Property.ParentGroupId.ToString(), groupId)
                & Exp.Eq(ReportGroup.Property.ReportGroupId.ToString(), parentGroupId)
            );

            selectRequest.Filter(exp);

            return await GetSingleAsync<ReportGroup>(selectRequest);
        }
        #endregion
        #endregion

        #region Report Async

        /// <summary>
        /// Import all reports
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FilePath"></param>
        /// <param name="IsOverride"></param>
        /// <returns></returns>
        [ActionMethod(
        ApiName = "import all reports",
        MethodName = "importreports",
        UniqueName = "ellano_reportnavigation_importallreports",
        ParamName1 = "isoverride",
        Description = "Import All Reports",
        AppName = "platform",
        ModuleName = "analytics",
        PackageName = "ellano")]

        public async Task<ActionResponse<TA.Report>> ImportAllReportsApiAsync(ActionRequest request, File FilePath, bool IsOverride)
        {
            // API entry point. It passes the override flag straight through to the full import
            // overload.
            return await ImportAllReportsAsync(request, FilePath, IsOverride);
        }

        public async Task<ActionResponse<TA.Report>> ImportAllReportsAsync(ActionRequest request, File FilePath)
        {
            // Convenience overload that imports without overriding.
            return await ImportAllReportsAsync(request, FilePath, false);
        }

        public async Task<ActionResponse<TA.Report>> ImportAllReportsAsync(ActionRequest request, File FilePath, bool IsOverride)
        {
            ActionResponse<TA.Report> result = new ActionResponse<TA.Report>();

            List<Providers.Report> objList = new();

            // The serializer is built for List<Providers.Report>, so the file must hold that list
            // as XML.
            XmlSerializer serializer = new (objList.GetType());

            using (var sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                // An empty file returns an error before deserializing. A non-empty file replaces
                // the initially empty list with its contents.
                if (sr.BaseStream.Length > 0)
                 objList = (List<Providers.Report>)serializer.Deserialize(sr); 
                else
                    return ActionResponse<TA.Report>.CreateErrorResponse("1", "Please try again");
            }

            // Each report is imported in turn. The first failure is returned if any import
            // failed, otherwise the last result, and an empty list returns the blank response
            // made at the start.
            ActionResponse<TA.Report> firstFailure = null;
            foreach (var item in objList)
            {
                // Each report is imported with IsAppDuplicate set to false, and the caller's
                // override flag is passed along.
                result = await ImportReportAsync(request, item, false, IsOverride);
                if (firstFailure == null && result.Status == ResponseStatus.Error)
                    firstFailure = result;
            }
            return firstFailure ?? result;
        }

        /// <summary>
        /// Imports one report with IsOverride false.
        /// </summary>
        public async Task<ActionResponse<TA.Report>> ImportReportAsync(ActionRequest request, Providers.Report report, bool IsAppDuplicate)
        {
            return await ImportReportAsync(request, report, IsAppDuplicate, false);
        }

        #endregion
    }
}
