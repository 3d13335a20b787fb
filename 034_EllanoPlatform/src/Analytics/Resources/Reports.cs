using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	/// <summary>
	/// Database keys built with UniqueType.Databases. The class is named Reports, while its file is
	/// Databases.cs.
	/// </summary>
	public class Reports
	{

		public Reports() { }

		/// <summary>
		/// These first keys use the shared app parameter, so they belong to this module's app.
		/// </summary>
		public static UniqueKey ReportBuilder = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ReportBuilder");
		public static UniqueKey ReportsGroup = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ReportsGroup");

		public static UniqueKey ReportDetail = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ReportDetail");
		public static UniqueKey ReportColumnDetail = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ReportColumnDetail");
		public static UniqueKey ReportColumns = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ReportColumns");
		public static UniqueKey ReportColumn = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ReportColumn");
		public static UniqueKey ChartColumns = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ChartColumns");

		public static UniqueKey DynamicFilters = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "DynamicFilters");

		public static UniqueKey ReportRoleSettings = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Databases, "ReportRoleSettings");

		/// <summary>
		/// From here on, the fourth part repeats the name string. Each database sits under an app
		/// segment with its own name instead of the shared app.
		/// </summary>
		public static UniqueKey TagCategory = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "TagCategory", UniqueType.Databases, "TagCategory");
		/// <summary>
		/// This Report uses "Report" as the app segment, while DataLists.Report uses the shared app
		/// parameter. The two also differ in their UniqueType.
		/// </summary>
		public static UniqueKey Report = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "Report", UniqueType.Databases, "Report");
		public static UniqueKey Conflict_Options_Report = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "Conflict_Options_Report", UniqueType.Databases, "Conflict_Options_Report");
		public static UniqueKey ConflictsLog = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "ConflictsLog", UniqueType.Databases, "ConflictsLog");
		public static UniqueKey BannerGroupsList = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "BannerGroupsList", UniqueType.Databases, "BannerGroupsList");
		public static UniqueKey SourceReport = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "SourceReport", UniqueType.Databases, "SourceReport");
		public static UniqueKey ModuleTypes = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "ModuleTypes", UniqueType.Databases, "ModuleTypes");
		public static UniqueKey InstalledAppQueries2 = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "InstalledAppQueries2", UniqueType.Databases, "InstalledAppQueries2");
		public static UniqueKey DatabaseQueries = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "DatabaseQueries", UniqueType.Databases, "DatabaseQueries");
		public static UniqueKey Banners_Report = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "Banners_Report", UniqueType.Databases, "Banners_Report");
		public static UniqueKey TestVersions = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "TestVersions", UniqueType.Databases, "TestVersions");
		/// <summary>
		/// Payments follows the same per-name app pattern as the keys above it.
		/// </summary>
		public static UniqueKey Payments = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, "Payments", UniqueType.Databases, "Payments");
	}
}
