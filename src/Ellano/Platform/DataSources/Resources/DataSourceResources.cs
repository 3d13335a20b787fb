/*
 * Catalogue of UniqueKey identifiers for the DataLists module. Every key is built from the same
 * four KeyParameters values plus a UniqueType and a name, so keys differ only by category and
 * name. Static classes group them as apps, app-user keys, role settings, entities, forms,
 * controls, widgets, reports, app configurations and providers. A small ErrorCodes class holds
 * string codes. Each field is a public static field, assigned once by its class's initializer and
 * not marked readonly.
 */
using System.Reflection.Metadata;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Resources
{
    /// <summary>
    /// Shared inputs for every key in this file. Module and App both read "DataLists", so the
    /// DataApi keys also carry the DataLists module and app. Editing a value here changes every key
    /// built from it.
    /// </summary>
    internal static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Apex;
        public static string Module = "DataLists";
        public static string App = "DataLists";
    }
    /// <summary>
    /// Apps and AppKeys declare the same two names. They differ only in the UniqueType argument,
    /// App here and AppUser there, so pick the class that matches the kind of key being looked up.
    /// </summary>
    public class Apps
    {
        /// <summary>
        /// Traced through the constructor, this key is (Company, ModuleType.Apex, "DataLists",
        /// "DataLists", UniqueType.App, "DataLists"). Apps.DataApi differs only in its last
        /// argument, "DataApi".
        /// </summary>
        public static UniqueKey DataLists = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "DataLists");
        public static UniqueKey DataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "DataApi");
    }
    public class AppKeys
    {
        /// <summary>
        /// Same arguments as Apps.DataLists except UniqueType.AppUser.
        /// </summary>
        public static UniqueKey DataLists = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppUser, "DataLists");
        public static UniqueKey DataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppUser, "DataApi");
    }

    /// <summary>
    /// Role-setting keys for permission checks. The data-list group covers administrate, view,
    /// import, export, create, update, delete, run and Permissions. The data-API group mirrors it
    /// without import, export, run or Permissions.
    /// </summary>
    public static class RoleSettings
    {
        /// <summary>
        /// Every key in this class uses UniqueType.RoleSetting; only the final name tells them
        /// apart.
        /// </summary>
        public static UniqueKey AdministrateDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "AdministrateDataList");
        public static UniqueKey ViewDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ViewDataList");
        public static UniqueKey ImportDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ImportDataList");
        public static UniqueKey ExportDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ExportDataList");
        public static UniqueKey CreateDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateDataList");
        public static UniqueKey UpdateDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateDataList");
        public static UniqueKey DeleteDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteDataList");
        public static UniqueKey RunDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "RunDataList");
        public static UniqueKey Permissions = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "Permissions");
        /// <summary>
        /// Data-API role settings begin here, with the same four KeyParameters values as the
        /// data-list ones.
        /// </summary>
        public static UniqueKey AdministrateDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "AdministrateDataApi");
        public static UniqueKey ViewDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "ViewDataApi");
        public static UniqueKey CreateDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "CreateDataApi");
        public static UniqueKey UpdateDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "UpdateDataApi");
        public static UniqueKey DeleteDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSetting, "DeleteDataApi");

    }
    /// <summary>
    /// Entity keys, all with UniqueType.Entity. Names such as DataApi also appear in Apps and
    /// AppKeys, but each class passes a different UniqueType, so the keys are not interchangeable.
    /// </summary>
    public static class DataLists
    {
        public static UniqueKey DataListDefault = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "DataListDefault");
        public static UniqueKey DataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "DataList");
        public static UniqueKey DataListsDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "DataListsDetails");
        public static UniqueKey DataListsOnEventList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "DataListsOnEventList");
        /// <summary>
        /// Entity key for data API records; Apps.DataApi and AppKeys.DataApi share the name
        /// "DataApi" but pass UniqueType.App and UniqueType.AppUser instead.
        /// </summary>
        public static UniqueKey DataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "DataApi");
        public static UniqueKey DataApiLog = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "DataApiLog");
        public static UniqueKey ApiLogItems = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "ApiLogItems");
        /// <summary>
        /// Entity key whose name, "ApiQueue", matches the ApiQueue request type.
        /// Reports.ApiQueueReport is a separate key with UniqueType.Report.
        /// </summary>
        public static UniqueKey ApiQueue = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "ApiQueue");
    }
    /// <summary>
    /// Form keys. Forms is a non-static class with only static fields, like Apps, AppKeys and
    /// ErrorCodes.
    /// </summary>
    public class Forms
    {
        public static UniqueKey CreateDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateDataList");
        public static UniqueKey CreateDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateDataApi");
    }
    /// <summary>
    /// Single control key, using UniqueType.Control and the name "DataLists".
    /// </summary>
    public static class Controls
    {
        public static UniqueKey DataLists = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Control, "DataLists");
    }
    /// <summary>
    /// Widget keys. DataListDetails and DataApiDetails are also declared under Reports with
    /// UniqueType.Report, so one name gives two different keys depending on the class used.
    /// </summary>
    public static class Widgets
    {
        public static UniqueKey DataListDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DataListDetails");
        public static UniqueKey DataListsOnEventList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DataListsOnEventList");
        public static UniqueKey DataListDefaultWidget = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DataListDefaultWidget");
        public static UniqueKey DataApiDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DataApiDetails");
    }
    /// <summary>
    /// Report keys, all with UniqueType.Report. Each log and queue entity above has a matching
    /// report here, for example DataApiLog and DataApiLogReport.
    /// </summary>
    public static class Reports
    {
        public static UniqueKey DataListDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "DataListDetails");
        public static UniqueKey DataApiDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "DataApiDetails");
        public static UniqueKey DataListReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "DataListReport");
        public static UniqueKey DataApiReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "DataApiReport");
        public static UniqueKey DataApiLogReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "DataApiLogReport");
        public static UniqueKey ApiLogItemsReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "ApiLogItemsReport");
        public static UniqueKey ApiQueueReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "ApiQueueReport");

    }
    /// <summary>
    /// Plain string codes, not UniqueKeys. The fields are mutable statics, so reassigning one
    /// changes the value for every reader.
    /// </summary>
    public class ErrorCodes
    {
        public static string InvalidToken = "AA100101";
        /// <summary>
        /// Holds the same code string as InvalidToken, so comparing a code against both fields
        /// matches either one.
        /// </summary>
        public static string InvalidPermissions = "AA100101";
    }
    /// <summary>
    /// App-configuration keys, all with UniqueType.AppConfiguration. Permissions is also declared
    /// in RoleSettings with UniqueType.RoleSetting. RefreshDataApi appears only in this class.
    /// </summary>
    public static class AppConfigurations
    {
        public static UniqueKey CreateDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "CreateDataList");
        public static UniqueKey DataListPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "DataListPermission");
        public static UniqueKey DataListNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "DataListNotifications");
        public static UniqueKey DataListSeries = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "DataListSeries");
        public static UniqueKey UpdateDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "UpdateDataList");
        public static UniqueKey RunDataList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "RunDataList");
        public static UniqueKey Permissions = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "Permissions");
        public static UniqueKey DataApiPermissions = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "DataApiPermissions");
        public static UniqueKey DataApiNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "DataApiNotifications");
        public static UniqueKey CreateDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "CreateDataApi");
        public static UniqueKey UpdateDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "UpdateDataApi");
        public static UniqueKey DeleteDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "DeleteDataApi");
        public static UniqueKey RefreshDataApi = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppConfiguration, "RefreshDataApi");
    }
    /// <summary>
    /// One data-source key, with UniqueType.DataSource and a name equal to the Company value.
    /// </summary>
    public static class DataSourceProviders
    {
        public static UniqueKey Ellano = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataSource, "Ellano");
    }
    /// <summary>
    /// One plugin key, with UniqueType.Plugin.
    /// </summary>
    public static class PluginProviders
    {
        public static UniqueKey EllanoDataSource = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Plugin, "EllanoDataSource");
    }
    /// <summary>
    /// TagCategories, TagName and AppNames declare no members.
    /// </summary>
    public class TagCategories
    {
    }
    public class TagName
    {
    }
    public class AppNames
    {
        
    }
}
