/*
 * Carries the full definition of a report: query and data source, chart, pivot and legend
 * settings, sort and date options, and nested lists of columns, dynamic filters, sub-reports,
 * chart properties, filters and role entries. AssignAliasName fills blank names on the nested
 * ReportColumns. ValidateAsync checks the name and asks IReportManager, resolved from
 * DependencyConfig, whether a report with this UniqueId is already stored.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class Report : BaseRequest, IRequest
    {
        public long ReportId { get; set; }

        public string ReportName { get; set; }

        public string DependencyApps { get; set; }

        public string ConnectedApps { get; set; }

        public int ReportIndex { get; set; }

        public string Description { get; set; }

        public long TenantId { get; set; }

        public int ReportTypeId { get; set; }

        public long ReportproviderId { get; set; }

        public long LinkReportId { get; set; }

        public string LinkFilter { get; set; }

        public long DataListId { get; set; }
        
        public string ReportQuery { get; set; }

        public long ReportGroupId { get; set; }

        public int ChartTypeId { get; set; }

        public long StageId { get; set; }

        public int ConfigFilterType { get; set; }

        public string HierarchyColName { get; set; }

        public string ParentColName { get; set; }

        public string DisplayColName { get; set; }

        public string StaticFilter { get; set; }

        public bool EnableDefaultFilter { get; set; }

        public long WidgetId { get; set; }

        public int TopRecords { get; set; }

        public string ToolTip { get; set; }

        public string DateColumn { get; set; }

        public string SortColumns { get; set; }

        public string RoleSetting { get; set; }

        /// <summary>
        /// AssignAliasName changes entries of this list and of no other list in the class.
        /// </summary>
        public List<ReportColumn> ReportColumns { get; set; }

        public List<DynamicFilter> DynamicFilters { get; set; }

        public List<SubReport> SubReports { get; set; }
       
        public string ReportRole { get; set; }

        /// <summary>
        /// Holds Chart entries, each describing a single chart column.
        /// </summary>
        public List<Chart> ChartColumns { get; set; }

        public List<ReportRoleSetting> RoleSettings { get; set; }

        public List<ReportRole> ReportRoles { get; set; }

        public List<ViewerRole> ViewerRoles { get; set; }

        public int WidgetTypeId { get; set; }

        public string WidgetName { get; set; }

        public string UniqueId { get; set; }

        public string SortColumnName { get; set; }

        public string SortBy { get; set; }

        public int SortIndex { get; set; }

        /// <summary>
        /// ChartProperties, ChartRows and ChartGroups all use ChartProperty, so rows and groups
        /// carry the same fields as value columns.
        /// </summary>
        public List<ChartProperty> ChartProperties { get; set; }

        public List<ChartProperty> ChartRows { get; set; }

        public List<ChartProperty> ChartGroups { get; set; }

        public bool UpdateDefautViewer { get; set; }

        public long ViewerTypeId { get; set; }

        public long ViewerId { get; set; }

        public string OnClick { get; set; }

        public string Interval { get; set; }

        public long InstalledAppId { get; set; }

        public List<Filter> Filters { get; set; }

        /// <summary>
        /// Entries are SubReportFilters objects, defined at the end of this file, each holding a
        /// parameter name, a value and an int operator.
        /// </summary>
        public List<SubReportFilters> SubReportFilters { get; set; }
        
        public bool LinkSubReport { get; set; }
        
        public bool IsNotification { get; set; }

        public long PivotValue { get; set; }

        public bool IsPivotTree { get; set; }

        public string Parameters { get; set; }

        public string AppUniqueId { get; set; }

        public string SearchColumns { get; set; }

        public string IdentityColumns { get; set; }

        public bool IsInternalReport { get; set; }

        public int TableTypeId { get; set; }

        public string DisplayName { get; set; }

        public bool IsLegend { get; set; }

        public int LegendTypeId { get; set; }

        public bool IsEnableCount { get; set; }

        public string ReplaceQueryString { get; set; }

        public bool IsWhere { get; set; }

        public bool IsSaveReport { get; set; }

        public string FromDate { get; set; }

        public string ToDate { get; set; }

        public long DesktopViewerId { get; set; }

        public long MobileViewerId { get; set; }

        public bool IsEnableGlobalDatepicker { get; set; }

        public long PaletteId { get; set; }

        public int ColorAppliedTypeId { get; set; }

        public string TimeInterval { get; set; }

        public int PivotTypeId { get; set; }

        public long DataSourceId { get; set; }

        public bool IsTreeExpand { get; set; }

        public bool IsInternalGroup { get; set; }

        public int ReportGroupIndex { get; set; }

        public bool ViewAll { get; set; }

        public bool ChangeAll { get; set; }

        public string ConnectedReports { get; set; }

        public int LegendTitleTypeId { get; set; }

        public bool EnablePivotTableConfig { get; set; }

        public bool IsLinkReport { get; set; }

        public string Js { get; set; }
        public bool PinDynamicFilters { get; set; }
        public bool IsDataLabel { get; set; }
        public bool IsTooltipHeader { get; set; }

        public bool ShowDataListColsOnDynFil { get; set; }

        public int TickLabelLength { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
           return null;
        }

        /// <summary>
        /// Walks ReportColumns and fills at most one blank name per column from ReportColumnName,
        /// skipping a null or empty list. AliasName comes first: when it is null or empty it is
        /// set, and DisplayText is left untouched. DisplayText is filled only for columns that
        /// already have an alias. Example: a column named Amount with no alias and no display text
        /// ends with AliasName Amount and DisplayText still empty. With alias Total and no display
        /// text, it ends with DisplayText Amount.
        /// </summary>
        public void AssignAliasName()
        {

            if (this.ReportColumns != null && this.ReportColumns.Count > 0)
            {
                foreach (var column in this.ReportColumns)
                {
                    if (string.IsNullOrEmpty(column.AliasName))
                    {
                        column.AliasName = column.ReportColumnName;
                    }
                    else if (string.IsNullOrEmpty(column.DisplayText))
                    {
                        column.DisplayText = column.ReportColumnName;
                    }
                }
            }
        }

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(this.ReportName))
                errors.Add("Report name is required");
            var manager = DependencyConfig.Resolve<IReportManager>();
            var srequest = SelectRequest.FromRequest(request);
            // The lookup key is UniqueId, not ReportName, and it is passed to the manager
            // unchanged even when blank.
            var ReportInfo = await manager.GetReportAsync(srequest, this.UniqueId);
            if (ReportInfo.Result != null)
            {
                // A stored report counts as a clash only for a request with ReportId 0. When
                // ReportId is set, the match is accepted. Example: a UniqueId that is found adds
                // the message with ReportId 0 and adds nothing with ReportId 42.
                if (this.ReportId == 0)
                {
                    errors.Add("Report name already exists");
                }
            }
            // With no messages a success response with no data is returned; otherwise every
            // message goes into one error response.
            if (errors.Count == 0)
                return ActionResponse.CreateSuccessResponse("Success", null);
            else
                return ActionResponse.CreateErrorResponse("Error", errors);
        }
    }

    /// <summary>
    /// Names one parameter passed to a sub-report, with its value and an operator kept as an int.
    /// It has no base class and no validation.
    /// </summary>
    public class SubReportFilters
    {
        public string ParameterName { get; set; }

        public string ParameterValue { get; set; }

        public int Operator { get; set; }
    }
}
