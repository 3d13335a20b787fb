/*
 * Builds the fixed UniqueKey identifiers of the Reminders app. Every key is made from the same
 * company, module type, module and app taken from KeyParameters, and keys differ only in their
 * UniqueType and final name. Menus, reports, role privileges, apps, APIs, forms and data lists
 * each get their own class of static keys. The same final name can appear in several classes, such
 * as Reminders or CreateReminder; only the UniqueType tells those keys apart. Each class builds
 * its keys no later than its first use.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Reminders.Resources
{
    /// <summary>
    /// This class is internal by default, so only this assembly reads these parts. Each key class
    /// reads them while its own fields initialize, after KeyParameters has set them. Reassigning a
    /// field later does not change keys already built, because each key received the value, not the
    /// field.
    /// </summary>
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.CustomerSuccess;
        public static string Module = "Communications";
        public static string App =  "Reminders";
    }

    /// <summary>
    /// Has only an empty constructor and defines no keys.
    /// </summary>
    public class PageNames
    {
        public PageNames()
        {

        }
    }
    /// <summary>
    /// Menu keys for the three reminder kinds: plain, task and instant reminders. Apps is not
    /// static, but its keys are static fields, so creating an instance adds nothing.
    /// </summary>
    public class Apps
    {
        public Apps()
        {

        }
        public static UniqueKey Reminders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Menu, "Reminders");
        public static UniqueKey TaskReminders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Menu, "TaskReminders");
        public static UniqueKey InstantReminders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Menu, "InstantReminders");
    }

    /// <summary>
    /// Report keys use UniqueType.AppReport with the same three names as the menu keys, so each
    /// Reports key matches its Apps counterpart in every part but the type.
    /// </summary>
    public static  class Reports
    {
        public static UniqueKey Reminders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppReport, "Reminders");
        public static UniqueKey TaskReminders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppReport, "TaskReminders");
        public static UniqueKey InstantReminders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppReport, "InstantReminders");
    }

    /// <summary>
    /// Privilege keys follow one pattern: Administrate, Create, Update, Delete and View for each of
    /// the reminder, task reminder and instant reminder kinds, fifteen keys in all. They use
    /// target-typed new, which calls the same UniqueKey constructor as the other classes.
    /// </summary>
    public static class RoleSettings
    {
        public static UniqueKey AdministrateReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "AdministrateReminder");
        public static UniqueKey CreateReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "CreateReminder");
        public static UniqueKey UpdateReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "UpdateReminder");
        public static UniqueKey DeleteReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "DeleteReminder");
        public static UniqueKey ViewReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "ViewReminder");
        public static UniqueKey AdministrateTaskReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "AdministrateTaskReminder");
        public static UniqueKey CreateTaskReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "CreateTaskReminder");
        public static UniqueKey UpdateTaskReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "UpdateTaskReminder");
        public static UniqueKey DeleteTaskReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "DeleteTaskReminder");
        public static UniqueKey ViewTaskReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "ViewTaskReminder");
        public static UniqueKey AdministrateInstantReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "AdministrateInstantReminder");
        public static UniqueKey CreateInstantReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "CreateInstantReminder");
        public static UniqueKey UpdateInstantReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "UpdateInstantReminder");
        public static UniqueKey DeleteInstantReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "DeleteInstantReminder");
        public static UniqueKey ViewInstantReminder = new (KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RolePrivilege, "ViewInstantReminder");
    }

    /// <summary>
    /// App keys use the singular names TaskReminder, Reminder and InstantReminder, while the menu
    /// and report keys use plural ones.
    /// </summary>
    public static class AppKeys
    {
        public static UniqueKey TaskReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "TaskReminder");
        public static UniqueKey Reminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "Reminder");
        public static UniqueKey InstantReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "InstantReminder");

    }

    /// <summary>
    /// API keys cover permission, templates, create, update and deactivate, once for reminders and
    /// again for instant reminders, plus export-all, export and import. Names are passed exactly as
    /// written, including the DeActivete spelling.
    /// </summary>
    public class AppConfigurations
    {
        public AppConfigurations()
        {

        }
        /// <summary>
        /// The key name is ReminderRulePermission, not the field name; InstantReminderPermission
        /// likewise carries InstantReminderRulePermission.
        /// </summary>
        public static UniqueKey ReminderPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "ReminderRulePermission");
        public static UniqueKey ReminderTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "ReminderTemplates");
        public static UniqueKey CreateReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "CreateReminder");
        public static UniqueKey UpdateReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "UpdateReminder");
        public static UniqueKey DeActiveteReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "DeActiveteReminder");
        public static UniqueKey InstantReminderPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "InstantReminderRulePermission");
        public static UniqueKey InstantReminderTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "InstantReminderTemplates");
        public static UniqueKey CreateInstantReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "CreateInstantReminder");
        public static UniqueKey UpdateInstantReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "UpdateInstantReminder");
        public static UniqueKey DeActiveteInstantReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "DeActiveteInstantReminder");
        /// <summary>
        /// Unlike the keys above, these three names carry no reminder kind.
        /// </summary>
        public static UniqueKey ExportAll= new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "ExportAll");
        public static UniqueKey Export= new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "Export");
        public static UniqueKey Import= new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Api, "Import");

    }
    /// <summary>
    /// Form keys exist only for creating a reminder and creating an instant reminder. They share
    /// names with keys in AppConfigurations and RoleSettings and differ from them only by
    /// UniqueType.Form.
    /// </summary>
    public class Forms
    {
        public Forms()
        {

        }
        public static UniqueKey CreateReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateReminder");
        public static UniqueKey CreateInstantReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreateInstantReminder");

    }
    
    /// <summary>
    /// Data list keys mix forms: the plural Reminders sits beside the singular TaskReminder and
    /// InstantReminder, each under UniqueType.DataList.
    /// </summary>
    public static class DataLists
    {
        public static UniqueKey Reminders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Reminders");
        public static UniqueKey TaskReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "TaskReminder");
        public static UniqueKey InstantReminder = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "InstantReminder");
    }




}
