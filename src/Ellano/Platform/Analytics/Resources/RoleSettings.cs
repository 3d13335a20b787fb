/*
 * Defines the role-setting keys (UniqueType.RoleSetting) that name what a role may do with
 * reports, report groups and a range of other views. Keys up to ExportGroupReports take
 * KeyParameters.App in the fourth position. From ViewConflictOptions on, that position holds a
 * fixed string, which sometimes matches the key name and sometimes differs. Many of the report and
 * report-group name strings also appear in AppConfiguration, so each such configuration key and
 * its role setting differ only in the UniqueType argument.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources;

public static class RoleSettings
{
	/// <summary>
	/// The report settings run from CreateReport to ExportDynamicFilters, and the group settings
	/// from CreateReportGroup to ExportGroupReports. All of them share the same four-value scope
	/// ending in KeyParameters.App.
	/// </summary>
	public static UniqueKey CreateReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateReport");
	public static UniqueKey ViewReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ViewReport");
	public static UniqueKey UpdateReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateReport");
	public static UniqueKey PreviewReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "PreviewReport");
	public static UniqueKey Status = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "Status");
	public static UniqueKey UpdateReportQueryFormat = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateReportQueryFormat");
	public static UniqueKey DeleteReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteReport");
	/// <summary>
	/// ManageReport and AdministrateReport have no matching name string in AppConfiguration. They
	/// sit alongside the action-specific settings as separate keys.
	/// </summary>
	public static UniqueKey ManageReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ManageReport");
	public static UniqueKey AdministrateReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "AdministrateReport");
	public static UniqueKey DuplicateReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DuplicateReport");
	public static UniqueKey EditReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "EditReport");
	public static UniqueKey ExportReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportReport");
	public static UniqueKey RefreshStaticObject = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportReport");
	public static UniqueKey ExportViewers = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportViewers");
	public static UniqueKey ExportDynamicFilters = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportDynamicFilters");
	public static UniqueKey CreateReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateReportGroup");
	/// <summary>
	/// ViewReportGroup has no matching AppConfiguration key. Create, Update, Delete and
	/// ExportGroupReports do have one.
	/// </summary>
	public static UniqueKey ViewReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ViewReportGroup");
	public static UniqueKey UpdateReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateReportGroup");
	public static UniqueKey DeleteReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteReportGroup");
	public static UniqueKey ManageReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ManageReportGroup");
	public static UniqueKey AdministrateReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "AdministrateReportGroup");
	public static UniqueKey ExportGroupReports = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportGroupReports");
	/// <summary>
	/// Here the fourth argument stops being KeyParameters.App and becomes a fixed string. For
	/// ViewConflictOptions it equals the name, so the key reads (Company, ModuleType, Module,
	/// "ViewConflictOptions", RoleSetting, "ViewConflictOptions").
	/// </summary>
	public static UniqueKey ViewConflictOptions = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ViewConflictOptions", UniqueType.RoleSetting, "ViewConflictOptions");
	public static UniqueKey ViewConflicts = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ViewConflicts", UniqueType.RoleSetting, "ViewConflicts");
	public static UniqueKey ViewTagGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ViewTagGroup", UniqueType.RoleSetting, "ViewTagGroup");
	/// <summary>
	/// For this key the fourth string and the name differ: the app position holds
	/// "InstalledAppIdQueries" while the name is "ViewInstalledAppIdQueries". ViewSources,
	/// ViewBannerGroups, ViewSource, ViewtestApp, ViewModuleType, ViewDbQueries, ViewBanners and
	/// ViewTestVersions split the same way, so read the app value from the constructor call rather
	/// than from the field name.
	/// </summary>
	public static UniqueKey ViewInstalledAppIdQueries = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "InstalledAppIdQueries", UniqueType.RoleSetting, "ViewInstalledAppIdQueries");
	public static UniqueKey ViewSources = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Sources", UniqueType.RoleSetting, "ViewSources");
	public static UniqueKey ViewTagCategory = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ViewTagCategory", UniqueType.RoleSetting, "ViewTagCategory");
	public static UniqueKey ViewBannerGroups = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "BannerGroups", UniqueType.RoleSetting, "ViewBannerGroups");
	public static UniqueKey ViewSource = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Source", UniqueType.RoleSetting, "ViewSource");
	public static UniqueKey ViewVersions = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ViewVersions", UniqueType.RoleSetting, "ViewVersions");
	public static UniqueKey ViewtestApp = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "testApp", UniqueType.RoleSetting, "ViewtestApp");
	public static UniqueKey ViewNotificationRuleProvider = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "ViewNotificationRuleProvider", UniqueType.RoleSetting, "ViewNotificationRuleProvider");
	public static UniqueKey ViewModuleType = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "DevOrgs", UniqueType.RoleSetting, "ViewModuleType");
	public static UniqueKey ViewDbQueries = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "DbQueries", UniqueType.RoleSetting,"ViewDbQueries");
	public static UniqueKey ViewBanners = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "Banners", UniqueType.RoleSetting, "ViewBanners");
	/// <summary>
	/// ViewTestVersions puts "TestVersions" in the app position. Reports.TestVersions uses the same
	/// literal there, but that key is under UniqueType.Databases and has a different name string.
	/// </summary>
	public static UniqueKey ViewTestVersions = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "TestVersions", UniqueType.RoleSetting, "ViewTestVersions");
}
