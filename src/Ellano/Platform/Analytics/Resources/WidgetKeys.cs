/*
 * Declares UI element keys (UniqueType.UIElements) for the report viewer, the default report and
 * report group, report details, the column list and the report collection. Each is scoped by the
 * four shared KeyParameters values.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	public static class WidgetKeys
	{

		public static UniqueKey ReportViewer = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ReportViewer");

		public static UniqueKey DefaultReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "DefaultReport");

		/// <summary>
		/// DataLists has a key with the same field name and the same name string. Only the
		/// UniqueType argument differs between the two.
		/// </summary>
		public static UniqueKey DefaultReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "DefaultReportGroup");

		public static UniqueKey ReportDetails = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ReportDetail");
		public static UniqueKey ReportColumnList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "ReportColumnList");
		public static UniqueKey Reports = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UIElements, "Reports");

	}
}
