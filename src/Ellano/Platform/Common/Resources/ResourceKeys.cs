/*
 * Defines fixed sets of UniqueKey values, grouped into classes by the kind of resource they
 * identify: widgets, reports, data lists, preference settings, apps, role permissions,
 * configurations, forms and actions. Every key is built from the same four KeyParameters arguments
 * (Company, ModuleType, Module, App), and only the UniqueType argument and the trailing name
 * string vary. Within this module, the pair of UniqueType and name is therefore what separates one
 * key from another. Each field is created once by its class's static field initializers and then
 * shared by every caller that reads it. Several name strings recur across groups, such as
 * "TimeLine", "Domains" and "CreateIndustry", and in those cases only the UniqueType argument
 * tells the keys apart.
 */
namespace Ellano.Platform.Common.Resources
{
    using Ellano.Platform.Keys;

    /// <summary>
    /// Keys built with UniqueType.Widget. Each name is a string literal that happens to match its
    /// field name. Renaming a field here leaves the key's name unchanged, and changing a literal
    /// changes the key without any compile-time error.
    /// </summary>
    public static class Widgets
    {
        /// <summary>
        /// Shows the pattern every field in this file follows. The four KeyParameters members are
        /// read while the static initializer runs, not each time the key is used, and the fifth and
        /// sixth arguments supply the kind and the name.
        /// </summary>
        public static UniqueKey Menu = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Menu");
        public static UniqueKey CreateMenu = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "CreateMenu");
        public static UniqueKey Comments = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Comments");
        /// <summary>
        /// "TimeLine" is also used by DataLists.TimeLine. The two keys differ only in their
        /// UniqueType argument, Widget here and DataList there.
        /// </summary>
        public static UniqueKey TimeLine = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "TimeLine");
        /// <summary>
        /// "Stages" is shared with DataLists.Stages in the same way, with the UniqueType argument
        /// as the only difference.
        /// </summary>
        public static UniqueKey Stages = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Stages");
        public static UniqueKey PortletUsageTrack = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "PortletUsageTrack");
        public static UniqueKey Chats = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Chats");
        /// <summary>
        /// DataLists.Industry uses the same "Industry" name, but under UniqueType.DataList.
        /// </summary>
        public static UniqueKey Industry = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Industry");
        /// <summary>
        /// "Audit" and, two lines down, "StageList" are paired with DataLists keys of the same
        /// names, so editing one string without the other makes the widget and list names diverge.
        /// </summary>
        public static UniqueKey Audit = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Audit");
        public static UniqueKey StageList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "StageList");
        public static UniqueKey AuthTokenUpdate = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "AuthTokenUpdate");
        /// <summary>
        /// "Domains" appears in four groups: here as a Widget, in Reports as a Report, and in both
        /// Apps and AppKeys as an App.
        /// </summary>
        public static UniqueKey Domains = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Domains");
        /// <summary>
        /// "DomainPermission" is singular here. AppConfigurations.DomainPermissions is plural, so
        /// the two name strings do not match even apart from their UniqueType.
        /// </summary>
        public static UniqueKey DomainPermission = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DomainPermission");
        public static UniqueKey DomainConfigurations = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DomainConfigurations");
        /// <summary>
        /// DataLists.DomainDetails carries the same "DomainDetails" name under UniqueType.DataList.
        /// </summary>
        public static UniqueKey DomainDetails = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DomainDetails");
        /// <summary>
        /// "SettingType" is reused by Reports, Apps and AppKeys under other UniqueType values.
        /// </summary>
        public static UniqueKey SettingType = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "SettingType");
        public static UniqueKey SettingTypeDetails = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "SettingTypeDetails");
        public static UniqueKey DomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DomainSettings");
        public static UniqueKey DomainSettingsDetails = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DomainSettingsDetails");
    }

    /// <summary>
    /// Keys built with UniqueType.Report. Unlike the other groups, each name comes from nameof on
    /// the field itself, so renaming a field here also renames its key. For example, renaming
    /// Followers to Subscribers would produce the name "Subscribers".
    /// </summary>
    public  class Reports
    {
        /// <summary>
        /// nameof(Followers) evaluates at compile time to the string "Followers".
        /// </summary>
        public static UniqueKey Followers = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, nameof(Followers));
        /// <summary>
        /// Inside this class, nameof(Domains) refers to Reports.Domains and yields "Domains". That
        /// is the same text as Widgets.Domains, but this key is paired with UniqueType.Report.
        /// </summary>
        public static UniqueKey Domains = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, nameof(Domains));
        public static UniqueKey SettingType = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, nameof(SettingType));
        /// <summary>
        /// Yields "DomainSettings", which is also the name of Apps.DomainSettings and
        /// AppKeys.DomainSettings. Those two use UniqueType.App instead.
        /// </summary>
        public static UniqueKey DomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, nameof(DomainSettings));
    }

    /// <summary>
    /// Keys built with UniqueType.DataList. Several share their name with a widget key in Widgets,
    /// and the rest are list or detail names used only here.
    /// </summary>
    public static class DataLists
    {
        public static UniqueKey TimeLine = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "TimeLine");
        public static UniqueKey Stages = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Stages");
        /// <summary>
        /// "IndustryDefaultWidget" is a DataList key despite the word Widget in its name. It has no
        /// counterpart in Widgets.
        /// </summary>
        public static UniqueKey IndustryDefaultWidget = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "IndustryDefaultWidget");
        public static UniqueKey Industry = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Industry");
        public static UniqueKey Audit = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Audit");
        public static UniqueKey StageList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "StageList");
        /// <summary>
        /// "Domain", "DomainList", "DomainDetail" and "DomainDetails" are four distinct names. A
        /// single trailing "s" separates DomainDetail from DomainDetails, so they are different
        /// keys.
        /// </summary>
        public static UniqueKey Domain = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Domain");
        public static UniqueKey DomainList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DomainList");
        public static UniqueKey DomainDetail = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DomainDetail");
        public static UniqueKey DomainGroupList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DomainGroupList");
        public static UniqueKey DomainDetails = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DomainDetails");
        /// <summary>
        /// "DomainColumnList" and "DomainGroupList" have no matching keys in the other groups.
        /// </summary>
        public static UniqueKey DomainColumnList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DomainColumnList");
        public static UniqueKey SettingTypeList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "SettingTypeList");
        public static UniqueKey DomainSettingsList = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "DomainSettingsList");
    }


    /// <summary>
    /// Keys built with UniqueType.Preferences. Here the name strings do not always match the field
    /// names, so code that looks keys up by string must use the literal values, not the
    /// identifiers.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Name "EllanoMail", the same as the field.
        /// </summary>
        public static UniqueKey EllanoMail = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Preferences, "EllanoMail");

        public static UniqueKey SystemMail = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module
            , KeyParameters.App, UniqueType.Preferences, "SystemMail");

        /// <summary>
        /// The name string is "SmsWeb 24X7", with a different casing of "Sms" and an embedded
        /// space, not the field identifier SMSWeb24X7.
        /// </summary>
        public static UniqueKey SMSWeb24X7 = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Preferences, "SmsWeb 24X7");

        /// <summary>
        /// The name string "SmsWeSend" reverses the order of the words in the field name WeSendSMS.
        /// </summary>
        public static UniqueKey WeSendSMS = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.Preferences,
            "SmsWeSend");

        /// <summary>
        /// Name "Pracharnama", the same as the field.
        /// </summary>
        public static UniqueKey Pracharnama = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Preferences, "Pracharnama");
    }

    /// <summary>
    /// Keys built with UniqueType.App, one for each of four entity areas: Industries, Domains,
    /// SettingType and DomainSettings.
    /// </summary>
    public static class Apps
    {
        /// <summary>
        /// Compare AppKeys.Industries, which has the same name but is built with UniqueType.Module
        /// instead of UniqueType.App.
        /// </summary>
        public static UniqueKey Industries = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.App, "Industries");

        /// <summary>
        /// AppKeys.Domains is constructed with exactly the same six arguments. It is still a
        /// separate instance created by its own class's initializer.
        /// </summary>
        public static UniqueKey Domains = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.App, "Domains");

        public static UniqueKey SettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.App,
            "SettingType");

        public static UniqueKey DomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.App,
            "DomainSettings");
    }

    /// <summary>
    /// Mirrors Apps field for field. Domains, SettingType and DomainSettings pass the same
    /// arguments as their Apps counterparts, while Industries differs in its UniqueType argument.
    /// </summary>
    public static class AppKeys
    {
        /// <summary>
        /// Uses UniqueType.Module, whereas Apps.Industries and the other three fields in this class
        /// use UniqueType.App.
        /// </summary>
        public static UniqueKey Industries = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.Module, "Industries");

        /// <summary>
        /// Same arguments as Apps.Domains: UniqueType.App with the name "Domains".
        /// </summary>
        public static UniqueKey Domains = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.App, "Domains");

        public static UniqueKey SettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.App,
            "SettingType");

        /// <summary>
        /// Same arguments as Apps.DomainSettings.
        /// </summary>
        public static UniqueKey DomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App, UniqueType.App,
            "DomainSettings");
    }

    /// <summary>
    /// Keys built with UniqueType.Permissions. Domain, SettingType and DomainSettings each get six
    /// verbs: View, Create, Update, Delete, Manage and Administrate. Industry gets only the first
    /// four, with no Manage or Administrate key.
    /// </summary>
    public static class RoleSettings
    {
        /// <summary>
        /// Industry permissions are limited to View, Create, Update and Delete.
        /// </summary>
        public static UniqueKey ViewIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "ViewIndustry");

        /// <summary>
        /// "CreateIndustry" is also the name of AppConfigurations.CreateIndustry and
        /// Forms.CreateIndustry. Those two use UniqueType.Configurations and UniqueType.Form.
        /// </summary>
        public static UniqueKey CreateIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "CreateIndustry");

        public static UniqueKey UpdateIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "UpdateIndustry");

        public static UniqueKey DeleteIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "DeleteIndustry");

        /// <summary>
        /// The Domain set starts here and runs through AdministrateDomain, giving six keys in all.
        /// </summary>
        public static UniqueKey ViewDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "ViewDomain");

        public static UniqueKey CreateDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "CreateDomain");

        public static UniqueKey UpdateDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "UpdateDomain");

        public static UniqueKey DeleteDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "DeleteDomain");

        /// <summary>
        /// ManageDomain and AdministrateDomain have no counterparts in AppConfigurations or Forms,
        /// which define only create and update names for Domain.
        /// </summary>
        public static UniqueKey ManageDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "ManageDomain");

        public static UniqueKey AdministrateDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "AdministrateDomain");

        /// <summary>
        /// The SettingType set repeats the six-verb pattern of the Domain set.
        /// </summary>
        public static UniqueKey ViewSettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "ViewSettingType");

        public static UniqueKey CreateSettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "CreateSettingType");

        public static UniqueKey UpdateSettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "UpdateSettingType");

        public static UniqueKey DeleteSettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "DeleteSettingType");

        public static UniqueKey ManageSettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "ManageSettingType");

        /// <summary>
        /// Name "AdministrateSettingType". The only difference from the lines above is how the
        /// arguments are wrapped.
        /// </summary>
        public static UniqueKey AdministrateSettingType = new(KeyParameters.Company,
            KeyParameters.ModuleType, KeyParameters.Module,
            KeyParameters.App, UniqueType.Permissions,
            "AdministrateSettingType");

        /// <summary>
        /// The DomainSettings set uses the plural "DomainSettings" in every name, matching
        /// Apps.DomainSettings and Reports.DomainSettings.
        /// </summary>
        public static UniqueKey ViewDomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "ViewDomainSettings");

        public static UniqueKey CreateDomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "CreateDomainSettings");

        public static UniqueKey UpdateDomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "UpdateDomainSettings");

        public static UniqueKey DeleteDomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "DeleteDomainSettings");

        public static UniqueKey ManageDomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Permissions,
            "ManageDomainSettings");

        /// <summary>
        /// Last of the six DomainSettings permissions. With Industry's four, the class defines 22
        /// keys.
        /// </summary>
        public static UniqueKey AdministrateDomainSettings = new(KeyParameters.Company,
            KeyParameters.ModuleType, KeyParameters.Module,
            KeyParameters.App, UniqueType.Permissions,
            "AdministrateDomainSettings");
    }

    /// <summary>
    /// Keys built with UniqueType.Configurations. Industry has only Create and Update. Domain,
    /// SettingType and DomainSettings each have Create, Update, Permissions, Series and
    /// Notifications.
    /// </summary>
    public static class AppConfigurations
    {
        /// <summary>
        /// Shares the name "CreateIndustry" with RoleSettings.CreateIndustry and
        /// Forms.CreateIndustry, and is told apart from them only by UniqueType.Configurations.
        /// </summary>
        public static UniqueKey CreateIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "CreateIndustry");

        public static UniqueKey UpdateIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "UpdateIndustry");

        /// <summary>
        /// "CreateDomain" and "UpdateDomain" repeat the RoleSettings names under a different
        /// UniqueType.
        /// </summary>
        public static UniqueKey CreateDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "CreateDomain");

        public static UniqueKey UpdateDomain = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "UpdateDomain");

        /// <summary>
        /// Plural "DomainPermissions", unlike the singular Widgets.DomainPermission.
        /// </summary>
        public static UniqueKey DomainPermissions = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "DomainPermissions");

        /// <summary>
        /// Series and Notifications names exist only in this group. Nothing else in this file
        /// defines a key with these strings.
        /// </summary>
        public static UniqueKey DomainSeries = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "DomainSeries");

        public static UniqueKey DomainNotifications = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "DomainNotifications");

        public static UniqueKey CreateSettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "CreateSettingType");

        public static UniqueKey UpdateSettingType = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "UpdateSettingType");

        /// <summary>
        /// The SettingType block follows the same five-name layout as the Domain block above it.
        /// </summary>
        public static UniqueKey SettingTypePermissions = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "SettingTypePermissions");

        public static UniqueKey SettingTypeSeries = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "SettingTypeSeries");

        public static UniqueKey SettingTypeNotifications = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "SettingTypeNotifications");

        /// <summary>
        /// The DomainSettings block completes the third five-name set, giving 17 keys in all with
        /// Industry's two.
        /// </summary>
        public static UniqueKey CreateDomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "CreateDomainSettings");

        public static UniqueKey UpdateDomainSettings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "UpdateDomainSettings");

        public static UniqueKey DomainSettingsPermissions = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "DomainSettingsPermissions");

        public static UniqueKey DomainSettingsSeries = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "DomainSettingsSeries");

        public static UniqueKey DomainSettingsNotifications = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Configurations,
            "DomainSettingsNotifications");
    }

    /// <summary>
    /// Keys built with UniqueType.Form, present only for Industry.
    /// </summary>
    public static class Forms
    {
        /// <summary>
        /// Same name as RoleSettings.CreateIndustry and AppConfigurations.CreateIndustry, but with
        /// UniqueType.Form.
        /// </summary>
        public static UniqueKey CreateIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Form,
            "CreateIndustry");

        /// <summary>
        /// Uses "EditIndustry", whereas the RoleSettings and AppConfigurations keys for the same
        /// operation use "UpdateIndustry". A lookup that swaps one prefix for the other will not
        /// find this key.
        /// </summary>
        public static UniqueKey EditIndustry = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Form,
            "EditIndustry");
    }

    /// <summary>
    /// Keys built with UniqueType.Action. Unlike the groups above, the names are not tied to the
    /// Industry, Domain and SettingType entities.
    /// </summary>
    public static class Actions
    {
        /// <summary>
        /// "UpdateSalesPerson" and "SalesPerson" are separate names. The update key is not derived
        /// from the base key by any code shown.
        /// </summary>
        public static UniqueKey UpdateSalesPerson = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "UpdateSalesPerson");

        public static UniqueKey SalesPerson = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "SalesPerson");

        public static UniqueKey Users = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "Users");

        /// <summary>
        /// The name string is "Users Update", with a space and a capital U, not the field
        /// identifier Users_update.
        /// </summary>
        public static UniqueKey Users_update = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "Users Update");

        /// <summary>
        /// "TagGroup", "GroupWiseTag", "Tags" and "TagItems" are four distinct names that share no
        /// UniqueType other than Action.
        /// </summary>
        public static UniqueKey TagGroup = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "TagGroup");

        public static UniqueKey GroupWiseTag = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "GroupWiseTag");

        public static UniqueKey Tags = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "Tags");

        /// <summary>
        /// "GenerateRandomSeries" and the later "Series" are unrelated strings. Both are Action
        /// keys and differ from the Configurations names ending in Series.
        /// </summary>
        public static UniqueKey GenerateRandomSeries = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "GenerateRandomSeries");

        public static UniqueKey TagItems = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "TagItems");

        /// <summary>
        /// Inside Actions, the simple name Settings resolves to this field. Code written in this
        /// class that needs the Settings class of preference keys must qualify it, for example with
        /// its namespace.
        /// </summary>
        public static UniqueKey Settings = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "Settings");

        /// <summary>
        /// "CommonFilter" and "CommonIndustries" are Action keys. CommonIndustries does not match
        /// the App key name "Industries".
        /// </summary>
        public static UniqueKey CommonFilter = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "CommonFilter");

        public static UniqueKey CommonIndustries = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "CommonIndustries");

        /// <summary>
        /// "Series" here is an Action key. AppConfigurations uses "DomainSeries" and similar names
        /// under UniqueType.Configurations.
        /// </summary>
        public static UniqueKey Series = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "Series");

        /// <summary>
        /// "TenantCreation" is the last field in Actions, which defines 14 keys in total.
        /// </summary>
        public static UniqueKey TenantCreation = new(KeyParameters.Company, KeyParameters.ModuleType,
            KeyParameters.Module, KeyParameters.App,
            UniqueType.Action,
            "TenantCreation");

    }
}
