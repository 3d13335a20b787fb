/*
 * Declares the UniqueKey values of the Analytics reports area, built once when each class is first
 * used. Every key takes its company, module type and module from KeyParameters and ends in a name.
 * AppKeys holds keys of type AppKey and Apps holds keys of type App, and several names appear in
 * both, such as Reports, ConflictOptions and Banners, so those pairs differ only by type.
 * GetOrCreateAppKeyAsync in AppKeyManager accepts a UniqueKey and stores its ToString value as
 * UniqueId, so changing any constructor argument here changes which row that lookup finds or
 * creates.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Resources;
/// <summary>
/// Holds the key segments shared by this namespace only; the class is internal by default, and a
/// separate KeyParameters with the same name exists in the AppKeys resources namespace.
/// </summary>
static class KeyParameters
{
    /// <summary>
    /// These fields are read while the key classes initialise, so reassigning one later does not
    /// alter keys already built.
    /// </summary>
    public static string Company = "Ellano";
    public static ModuleType ModuleType = ModuleType.Platform;
    public static string Module = "Analytics";
    /// <summary>
    /// Only the Reports, ReportsGroup and AppBuilder keys in AppKeys and the Reports and
    /// ReportsGroup keys in Apps use this as their fourth segment; every other key passes its own
    /// name in that place.
    /// </summary>
    public static string App = "Reports";
}

/// <summary>
/// Keys of type UniqueType.AppKey; each field name equals the last argument passed to its
/// constructor.
/// </summary>
public static class AppKeys
{
    /// <summary>
    /// Combines the shared segments with UniqueType.AppKey and the name Reports; Apps.Reports
    /// passes the same values except UniqueType.App, so the two keys stay distinct only through
    /// that type.
    /// </summary>
    public static UniqueKey Reports = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.AppKey,
        "Reports"
    );
    public static UniqueKey ReportsGroup = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.AppKey,
        "ReportsGroup"
    );
    public static UniqueKey AppBuilder = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.AppKey,
        "AppBuilder"
    );
    /// <summary>
    /// From here on the fourth segment is the key's own name, so CommonFilter's key carries the
    /// same text in that segment and in its final name.
    /// </summary>
    public static UniqueKey CommonFilter = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "CommonFilter",
        UniqueType.AppKey,
        "CommonFilter"
    );
    public static UniqueKey ConflictOptions = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "ConflictOptions",
        UniqueType.AppKey,
        "ConflictOptions"
    );
    public static UniqueKey InstalledAppIdQueries = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "InstalledAppIdQueries",
        UniqueType.AppKey,
        "InstalledAppIdQueries"
    );
    /// <summary>
    /// Versions has no counterpart in Apps, which has AppVersions and VersionGroups instead.
    /// </summary>
    public static UniqueKey Versions = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "Versions",
        UniqueType.AppKey,
        "Versions"
    );
    public static UniqueKey testApp = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "testApp",
        UniqueType.AppKey,
        "testApp"
    );
    public static UniqueKey NotificationRuleProvider = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "NotificationRuleProvider",
         UniqueType.AppKey,
         "NotificationRuleProvider"
    );
    public static UniqueKey DevOrgs = new (
          KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "DevOrgs",
         UniqueType.AppKey,
         "DevOrgs"
    );
    public static UniqueKey ModuleTypes = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "DevOrgs",
         UniqueType.AppKey,
         "ModuleTypes"
    );
    public static UniqueKey DbQueries = new(
          KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "DbQueries",
         UniqueType.AppKey,
         "DbQueries"
    );
    public static UniqueKey Banners = new(
          KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "Banners",
         UniqueType.AppKey,
         "Banners"
    );
    public static UniqueKey TestVersions = new(
         KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "TestVersions",
         UniqueType.AppKey,
         "TestVersions"
    );
}
/// <summary>
/// Keys of type UniqueType.App. BannerGroups, Conflicts, TagGroup, AppVersions, NotificationRule,
/// Modules and VersionGroups exist only here, while AppBuilder, CommonFilter, Versions and
/// DbQueries exist only in AppKeys.
/// </summary>
public static class Apps
{
    public static UniqueKey Reports = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.App,
        "Reports"
    );
    public static UniqueKey ReportsGroup = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.App,
        "ReportsGroup"
    );
    public static UniqueKey BannerGroups = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "BannerGroups",
        UniqueType.App,
        "BannerGroups"
    );
    public static UniqueKey Conflicts = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "Conflicts",
        UniqueType.App,
        "Conflicts"
    );
    public static UniqueKey ConflictOptions = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "ConflictOptions",
        UniqueType.App,
        "ConflictOptions"
    );
    public static UniqueKey TagGroup = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "TagGroup",
        UniqueType.App,
        "TagGroup"
    );
    public static UniqueKey InstalledAppIdQueries = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "InstalledAppIdQueries",
        UniqueType.App,
        "InstalledAppIdQueries"
    );
    public static UniqueKey AppVersions = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "AppVersions",
        UniqueType.App,
         "AppVersions"
    );
    public static UniqueKey testApp = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "testApp",
        UniqueType.App,
         "testApp"
    );
    public static UniqueKey NotificationRuleProvider = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "NotificationRuleProvider",
         UniqueType.App,
         "NotificationRuleProvider"
    );
    public static UniqueKey NotificationRule = new(
         KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "NotificationRule",
         UniqueType.App,
         "NotificationRule"
    );
    public static UniqueKey DevOrgs = new (
          KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "DevOrgs",
         UniqueType.App,
         "DevOrgs"
    );
    public static UniqueKey Modules = new (
          KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "Modules",
         UniqueType.App,
         "Modules"
    );
    public static UniqueKey ModuleTypes = new(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "DevOrgs",
         UniqueType.App,
         "ModuleTypes"
    );
    public static UniqueKey VersionGroups = new(
          KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "VersionGroups",
         UniqueType.App,
         "VersionGroups"
    );
    /// <summary>
    /// Banners has identical segments and name in both classes, so it is told apart from
    /// AppKeys.Banners only by UniqueType.App.
    /// </summary>
    public static UniqueKey Banners = new(
          KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "Banners",
         UniqueType.App,
         "Banners"
    );
    /// <summary>
    /// TestVersions, like Banners, matches its AppKeys twin in everything but the type argument.
    /// </summary>
    public static UniqueKey TestVersions = new(
         KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        "TestVersions",
         UniqueType.App,
         "TestVersions"
    );
}
