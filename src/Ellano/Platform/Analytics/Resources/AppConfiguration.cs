/*
 * Holds the configuration keys for report and report-group actions. Each key is a static UniqueKey
 * built from the shared KeyParameters values for company, module type, module and app, the
 * category UniqueType.AppConfiguration, and a name string that matches its field name. Callers
 * read the fields directly; no method links them. The static initializers run once, before any
 * static member of the class is first used. Many of the same name strings appear again in
 * RoleSettings under UniqueType.RoleSetting, so those pairs differ only in the category argument.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	/// <summary>
	/// The class is not static and has a public parameterless constructor, but every key is static.
	/// An instance therefore carries no state, and the keys are reached through the class name.
	/// </summary>
	public class AppConfiguration
	{

		public AppConfiguration() { }

		/// <summary>
		/// Arguments run from broadest to narrowest. The four KeyParameters values give the scope,
		/// UniqueType.AppConfiguration gives the category, and the last string names the action. In
		/// this class only that last string changes from field to field.
		/// </summary>
		public static UniqueKey CreateReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"CreateReport");
		/// <summary>
		/// These fields are public and not readonly. Assigning one anywhere replaces that key for
		/// every later reader in the process.
		/// </summary>
		public static UniqueKey UpdateReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"UpdateReport");

		public static UniqueKey PreviewReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"PreviewReport");
		public static UniqueKey UpdateReportQueryFormat = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"UpdateReportQueryFormat");
		public static UniqueKey DeleteReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"DeleteReport");
		public static UniqueKey ViewReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ViewReport");
		public static UniqueKey DuplicateReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"DuplicateReport");
		public static UniqueKey EditReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"EditReport");
		public static UniqueKey Status = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"Status");
		public static UniqueKey ExportReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ExportReport");
		public static UniqueKey ImportExportReport = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ImportExportReport");
		public static UniqueKey ReportPermission = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ReportPermission");
		public static UniqueKey RefreshStaticObj = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"RefreshStaticObj");
		public static UniqueKey ReportGroupPermission = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ReportGroupPermission");
		public static UniqueKey ExportViewers = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ExportViewers");
		public static UniqueKey ExportDynamicFitlers = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ExportDynamicFitlers");

		//Report Group Settings
		public static UniqueKey CreateReportGroup = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"CreateReportGroup");
		/// <summary>
		/// The report-group keys use the same six-argument pattern as the single-report keys above.
		/// Only the name strings, which carry the ReportGroup or GroupReports wording, set them
		/// apart.
		/// </summary>
		public static UniqueKey UpdateReportGroup = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"UpdateReportGroup");
		public static UniqueKey ExportGroupReports = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"ExportGroupReports");
		public static UniqueKey DeleteReportGroup = new(
			KeyParameters.Company,
			KeyParameters.ModuleType,
			KeyParameters.Module,
			KeyParameters.App,
			UniqueType.AppConfiguration,
			"DeleteReportGroup");

	}
}
