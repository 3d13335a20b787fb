/*
 * Lists the keys in the UniqueType.Databases category used for report storage. Keys up to
 * ReportRoleSettings build their scope from all four shared KeyParameters values. From TagCategory
 * onward, the fourth position holds a fixed string equal to the key's own name instead of
 * KeyParameters.App. The class has only static fields, so its public constructor yields an object
 * with nothing to read.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	public class Reports
	{

		public Reports() { }

		public static UniqueKey ReportBuilder = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ReportBuilder");
		public static UniqueKey ReportsGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ReportsGroup");

		/// <summary>
		/// ReportDetail through ReportRoleSettings reuse name strings that also appear in DataLists
		/// and Widgets. Here the category is UniqueType.Databases, which is the argument that
		/// separates them.
		/// </summary>
		public static UniqueKey ReportDetail = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ReportDetail");
		public static UniqueKey ReportColumnDetail = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ReportColumnDetail");
		public static UniqueKey ReportColumns = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ReportColumns");
		public static UniqueKey ReportColumn = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ReportColumn");
		public static UniqueKey ChartColumns = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ChartColumns");

		public static UniqueKey DynamicFilters = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "DynamicFilters");

		public static UniqueKey ReportRoleSettings = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Databases, "ReportRoleSettings");

		/// <summary>
		/// From here on the fourth argument is a literal that repeats the name. For example,
		/// TagCategory is built as (Company, ModuleType, Module, "TagCategory", Databases,
		/// "TagCategory"). These keys do not take KeyParameters.App; each sits under its own fixed
		/// value in that position.
		/// </summary>
		public static UniqueKey TagCategory = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "TagCategory", UniqueType.Databases, "TagCategory");
		public static UniqueKey Report = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Report", UniqueType.Databases, "Report");
		public static UniqueKey Conflict_Options_Report = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Conflict_Options_Report", UniqueType.Databases, "Conflict_Options_Report");
		public static UniqueKey ConflictsLog = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ConflictsLog", UniqueType.Databases, "ConflictsLog");
		public static UniqueKey BannerGroupsList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "BannerGroupsList", UniqueType.Databases, "BannerGroupsList");
		public static UniqueKey SourceReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "SourceReport", UniqueType.Databases, "SourceReport");
		public static UniqueKey ModuleTypes = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ModuleTypes", UniqueType.Databases, "ModuleTypes");
		public static UniqueKey InstalledAppQueries2 = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "InstalledAppQueries2", UniqueType.Databases, "InstalledAppQueries2");
		public static UniqueKey DatabaseQueries = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "DatabaseQueries", UniqueType.Databases, "DatabaseQueries");
		public static UniqueKey Banners_Report = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Banners_Report", UniqueType.Databases, "Banners_Report");
		public static UniqueKey TestVersions = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "TestVersions", UniqueType.Databases, "TestVersions");
		public static UniqueKey Payments = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Payments", UniqueType.Databases, "Payments");
	}
}
