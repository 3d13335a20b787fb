/*
 * Holds a second set of UniqueType.UIElements keys, covering report detail, column detail,
 * columns, charts, dynamic filters and role settings, all built on the shared KeyParameters scope.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	public static class Widgets
	{

		public static UniqueKey ReportDetail = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ReportDetails");
		/// <summary>
		/// Widgets and WidgetKeys both use UniqueType.UIElements with the same four KeyParameters
		/// values. Their keys are therefore told apart only by the final name string, so check the
		/// other class before adding or reusing a name here.
		/// </summary>
		public static UniqueKey ReportColumnDetail = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ReportColumnDetail");
		public static UniqueKey ReportColumns = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ReportColumns");
		public static UniqueKey ChartColumns = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ChartColumns");

		/// <summary>
		/// DynamicFilters has the same name string in DataLists and Reports. This UIElements key is
		/// a separate value from those.
		/// </summary>
		public static UniqueKey DynamicFilters = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "DynamicFilters");

		public static UniqueKey ReportRoleSettings = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ReportRoleSettings");

	}
}
