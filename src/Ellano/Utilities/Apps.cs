using Ellano.Platform.Keys;

namespace Ellano.Utilities;

/// <summary>
/// Every key in this file is built from these four values plus a type and a name. They are mutable
/// static fields, not constants, so reassigning one changes only keys created afterwards. Keys
/// already initialised keep their old parts. Editing a value here changes the identity of every
/// app, role, data list, form, widget, action and configuration key below. Any stored configuration
/// or permission that refers to those keys would then no longer match. Module and App carry the
/// same text, and both take part in each key.
/// </summary>
internal static class KeyParameters
{
    /// <summary>
    ///     Represents the company name
    /// </summary>
    public static string Company = "Ellano";

    /// <summary>
    ///     Represents the module type
    /// </summary>
    public static ModuleType ModuleType = ModuleType.Platform;

    /// <summary>
    ///     Represents the module name
    /// </summary>
    public static string Module = "Conflicts";

    /// <summary>
    ///     Represents the name of an app in Platform
    /// </summary>
    public static string App = "Conflicts";
}

/// <summary>
///     Apps keys are the keys of the application.
/// </summary>
public class Apps
{
    /// <summary>
    ///     Represents the Conflicts key with the app type.
    /// </summary>
    public static UniqueKey Conflicts = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.App, "Conflicts");
    /// <summary>
    ///     Represents the ConflictsLog key with the app type.
    /// </summary>
    public static UniqueKey ConflictsLog = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.App, "ConflictsLog");
}
/// <summary>
///     AppKeys contains the keys defined for Application Logics.
/// </summary>
public class AppKeys
{
    /// <summary>
    ///     Represents the Conflicts key with the app-logic type
    /// </summary>
    public static UniqueKey Conflicts = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.Logic, "Conflicts");
    /// <summary>
    ///     Represents the ConflictsLog key with the app-logic type
    /// </summary>
    public static UniqueKey ConflictsLog = new(KeyParameters.Company, KeyParameters.ModuleType, 
        KeyParameters.Module ,KeyParameters.App, UniqueType.Logic, "ConflictsLog");
}
///  <summary>
///      RoleSettings defines the roles that can be added to the application
/// </summary>
public static class RoleSettings
{
    /// <summary>
    /// Represents the custom role key to AdministrateConflict of your app
    /// </summary>
    public static UniqueKey AdministrateConflict = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.Setting, "AdministrateConflictGroup");
    /// <summary>
    /// Represents the custom role key to ViewConflict of your app
    /// </summary>
    public static UniqueKey ViewConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "ViewConflict");
    /// <summary>
    /// Represents the custom role key to ImportConflict of your app
    /// </summary>
    public static UniqueKey ImportConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "ImportConflict");
    /// <summary>
    /// Represents the custom role key to ExportConflict of your app
    /// </summary>
    public static UniqueKey ExportConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "ExportConflict");
    /// <summary>
    /// Represents the custom role key to CreateConflict of your app
    /// </summary>
    public static UniqueKey CreateConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "CreateConflict");
    /// <summary>
    /// Represents the custom role key to UpdateConflict of your app
    /// </summary>
    public static UniqueKey UpdateConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "UpdateConflict");
    /// <summary>
    /// Represents the custom role key to DeleteConflict of your app
    /// </summary>
    public static UniqueKey DeleteConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "DeleteConflict");
    /// <summary>
    /// Represents the custom role key to RunConflict of your app
    /// </summary>
    public static UniqueKey RunConflict = new(KeyParameters.Company, KeyParameters.ModuleType,  KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "RunConflict");
    /// <summary>
    /// Represents the custom role key to RefreshConflicts of your app
    /// </summary>
    public static UniqueKey RefreshConflicts = new(KeyParameters.Company, KeyParameters.ModuleType,  KeyParameters.Module
        , KeyParameters.App, UniqueType.Setting, "RefreshConflicts");

    /// <summary>
    /// Represents the custom role key to ViewConflictLog of your app
    /// </summary>
    public static UniqueKey ViewConflictLog = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.Setting, "ViewConflictLog");
}
/// <summary>
///     Represents the Actions keys
/// </summary>
public static class Actions
{
    /// <summary>
    /// Represents the ConflictNextRunDate action key
    /// </summary>
    public static UniqueKey ConflictNextRunDate = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Action, "ConflictNextRunDate");
}
/// <summary>
///     Represents the DataList keys
/// </summary>
public static class DataLists
{
    /// <summary>
    ///     Represents the DataList keys
    /// </summary>
    public static UniqueKey ConflictDefault = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App,
        UniqueType.DataList, "ConflictDefault");
    /// <summary>
    ///     Represents the Conflicts list
    /// </summary>
    public static UniqueKey Conflicts = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "Conflicts");
    /// <summary>
    ///     Represents the ConflictsDetails list
    /// </summary>
    public static UniqueKey ConflictsDetails = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "ConflictsDetails");
    /// <summary>
    ///     Represents the ConflictsDescription list
    /// </summary>
    public static UniqueKey ConflictsDescription = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "ConflictsDescription");

    /// <summary>
    /// Represents the ConflictSelect2Datalist key which is defined as a datalist configuration in Ellano Platform.
    /// </summary>
    public static UniqueKey ConflictSelect2Datalist = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "ConflictSelect2Datalist");

    /// <summary>
    ///     Represents the ConflictAutoCompleteDataList key which is defined as a datalist configuration in Ellano Platform.
    /// </summary>
    public static UniqueKey ConflictAutoCompleteDataList_ReportName = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "ConflictAutoCompleteDataList_ReportName");
    /// <summary>
    ///     Represents the ConflictAutoCompleteDataList key which is defined as a datalist configuration in Ellano Platform.
    /// </summary>
    public static UniqueKey ConflictAutoCompleteDataList_Frequency = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "ConflictAutoCompleteDataList_Frequency");
    /// <summary>
    /// Represents the ConflictLogDefault datalist key
    /// </summary>
    public static UniqueKey ConflictLogDefault = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App,
        UniqueType.DataList, "ConflictLogDefault");
    /// <summary>
    ///     Represents the ConflictsLog list
    /// </summary>
    public static UniqueKey ConflictsLog = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "ConflictsLog");
    /// <summary>
    ///     Represents the ConflictsLogList list
    /// </summary>
    public static UniqueKey ConflictsLogList = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module
        , KeyParameters.App, UniqueType.DataList, "ConflictsLogList");
}
/// <summary>
///     Represents the form keys of the app.
/// </summary>
public class Forms
{
    /// <summary>
    /// Represents the default form key of your app
    /// </summary>
    public static UniqueKey CreateConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
        KeyParameters.App, UniqueType.Form, "CreateConflict");
}
/// <summary>
///     Represents the Widget keys
/// </summary>
public static class Widgets
{
    /// <summary>
    ///     Represents the Widget key used for adding a widget in XML-based form
    /// </summary>
    public static UniqueKey ConflictDetails = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "ConflictDetails");
    /// <summary>
    ///     Represents the Widget key used for adding a widget in XML-based form
    /// </summary>
    public static UniqueKey ConflictDescription = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
        , KeyParameters.App, UniqueType.Widget, "ConflictDescription");
    
    /// <summary>
    ///     Represents the Widget key used for adding a widget in XML-based form
    /// </summary>
    public static UniqueKey ConflictDefaultWidget = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App,
        UniqueType.Widget, "ConflictDefaultWidget");    
    /// <summary>
    ///     Represents the Widget key used for adding a widget in XML-based form
    /// </summary>
    public static UniqueKey ConflictLogDefaultWidget = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App,
        UniqueType.Widget, "ConflictLogDefaultWidget");    
    /// <summary>
    ///     Represents the Widget key used for adding a widget in XML-based form
    /// </summary>
    public static UniqueKey ConflictLogList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
        KeyParameters.App, UniqueType.Widget, "ConflictLogList");
}

/// <summary>
///     Represents the error codes of your app
/// </summary>
public class ErrorCodes
{
    /// <summary>
    ///     Represents error codes of invalid token i.e. AA100101
    /// </summary>
    public static string InvalidToken = "AA100101";

    /// <summary>
    ///     Represents error codes of invalid permissions i.e. AA100101
    /// </summary>
    public static string InvalidPermissions = "AA100101";
}
/// <summary>
/// Represents the App configuration keys
/// </summary>
public static class AppConfigurations
{
    /// <summary>
    /// Represents the App configuration key that can be used through your app.
    /// </summary>
    public static UniqueKey CreateConflict = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
        KeyParameters.App, UniqueType.Configuration, "CreateConflict");  
    /// <summary>
    /// Represents the App configuration key that can be used through your app.
    /// </summary>
    public static UniqueKey ConflictPermission = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
        KeyParameters.App, UniqueType.Configuration, "ConflictPermission");    
    /// <summary>
    /// Represents the App configuration key that can be used through your app.
    /// </summary>
    public static UniqueKey ConflictNotifications = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App,
        UniqueType.Configuration, "ConflictNotifications");  
    /// <summary>
    /// Represents the App configuration key that can be used through your app.
    /// </summary>
    public static UniqueKey ConflictSeries = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
        KeyParameters.App, UniqueType.Configuration, "ConflictSeries");
    /// <summary>
    ///     Represents the UpdateConflict App configuration key that can be used through your app.
    /// </summary>
    public static UniqueKey UpdateConflict = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateConflict");
    /// <summary>
    ///     Represents the RunConflict App configuration key that can be used through your app.
    /// </summary>
    public static UniqueKey RunConflict = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "RunConflict");
    /// <summary>
    ///     Represents the RefreshConflicts App configuration key that can be used through your app.
    /// </summary>
    public static UniqueKey RefreshConflicts = new(KeyParameters.Company, KeyParameters.ModuleType,
        KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "RefreshConflicts");
}
/// <summary>
///     Represents the tag categories
/// </summary>
public class TagCategories
{
}
/// <summary>
///     Represents the tag names
/// </summary>
public class TagName
{
}
/// <summary>
///     Represents the application names
/// </summary>
public class AppNames
{
}
