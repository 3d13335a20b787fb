using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	/// <summary>
	/// A second set of UIElements keys. They share UniqueType and parts with WidgetKeys, so a name
	/// used in both classes yields the same key.
	/// </summary>
	public static class Widgets
	{

		/// <summary>
		/// The name here is "ReportDetails", while WidgetKeys.ReportDetails uses "ReportDetail".
		/// The two keys are different.
		/// </summary>
		public static UniqueKey ReportDetail = new(Objects.Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.UIElements, "ReportDetails");
		public static UniqueKey ReportColumnDetail = new(Objects.Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.UIElements, "ReportColumnDetail");
		public static UniqueKey ReportColumns = new(Objects.Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.UIElements, "ReportColumns");
		public static UniqueKey ChartColumns = new(Objects.Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.UIElements, "ChartColumns");

		public static UniqueKey DynamicFilters = new(Objects.Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.UIElements, "DynamicFilters");

		public static UniqueKey ReportRoleSettings = new(Objects.Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.UIElements, "ReportRoleSettings");

	}
}
