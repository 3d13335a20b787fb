/*
 * Gathers the keys in the UniqueType.DataList category for report, column, chart, filter,
 * role-setting and report-group data lists. Each key uses the same KeyParameters scope and varies
 * only in its closing name string. The class is static, so the fields are reached only through its
 * name.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	public static class DataLists
	{

		/// <summary>
		/// Within this class the name string is the only argument that changes between fields.
		/// Report and ReportList are separate keys because their last strings differ.
		/// </summary>
		public static UniqueKey Report = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Report");
		public static UniqueKey ReportList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportList");
		public static UniqueKey ReportDetail = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportDetail");
		public static UniqueKey ReportGroupList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportGroupList");



		public static UniqueKey ReportDetails = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportDetail");
		public static UniqueKey ReportColumnList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportColumnList");
		/// <summary>
		/// ReportColumns and ReportColumn differ only by the trailing "s" in their name strings.
		/// Choose between them carefully when referencing a column list.
		/// </summary>
		public static UniqueKey ReportColumns = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportColumns");
		public static UniqueKey ReportColumn = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportColumn");
		public static UniqueKey ChartColumns = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ChartColumns");
		public static UniqueKey DynamicFilters = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DynamicFilters");
		/// <summary>
		/// The name string ReportRoleSettings is also used in Reports and in Widgets. Only the
		/// UniqueType argument (DataList, Databases or UIElements) separates the three keys.
		/// </summary>
		public static UniqueKey ReportRoleSettings = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ReportRoleSettings");

		/// <summary>
		/// WidgetKeys defines a DefaultReportGroup with the same name string under
		/// UniqueType.UIElements. This one is the data-list counterpart.
		/// </summary>
		public static UniqueKey DefaultReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DefaultReportGroup");


	}
}
