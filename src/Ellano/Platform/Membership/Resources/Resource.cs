/*
 * Defines the fixed keys the membership module registers and looks up: layout, menu, mail and SMS
 * templates, role permissions, reports, data lists, recipient providers and a widget, plus a few
 * tenant setting names and shared session values. Every UniqueKey here is built from the same
 * KeyParameters values, so two keys differ only in their UniqueType and final name. Fields are
 * public static and not readonly, so code anywhere can reassign them, and each class's values are
 * set when that class is first used.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Membership.Resources
{
    /// <summary>
    /// KeyParameters has no access modifier, so it is internal; its four values are the common
    /// prefix of every key in this file, and changing one changes all of them.
    /// </summary>
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Application;
        public static string Module = "Membership";
        public static string App = "Membership";
    }

    public static class TenantSettings 
    {
        /// <summary>
        /// The $ prefix has no placeholders, so each value is just the literal text.
        /// </summary>
        public static string AndroidSenderId = $"Ellano_Reminder_AndroidSenderId";
        public static string AndroidFCMServerKey = $"Ellano_Reminder_AndroidFCMServerKey";
    }

    public static class Apps
    {
        /// <summary>
        /// Apps.Users and AppKeys.Users share the name "Users" but use Layout and Menu types, so
        /// they are distinct keys.
        /// </summary>
        public static UniqueKey Users = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Layout, "Users");
    }

    public static class AppKeys
    {
        public static UniqueKey Users = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Menu, "Users");
    }

    public static class MailTemplates
    {
        public static UniqueKey LoginCreated = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "LoginCreated");
        public static UniqueKey LoginEnabled = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "LoginEnabled");
        public static UniqueKey LoginLocked = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "LoginLocked");
        /// <summary>
        /// The field name has an underscore but the key name does not, so lookups by name must use
        /// "LoginLockedToAdmin".
        /// </summary>
        public static UniqueKey LoginLocked_ToAdmin = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "LoginLockedToAdmin");
        public static UniqueKey LoginUnLocked = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "LoginUnLocked");
        public static UniqueKey ForgotPassword = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "ForgotPassword");
        public static UniqueKey PasswordResetOtp = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "PasswordResetOtp");
        public static UniqueKey ChangePasswordSuccess = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "ChangePasswordSuccess");
        public static UniqueKey RoleAdded = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "RoleAdded");
        public static UniqueKey RoleRemoved = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.MailTemplate, "RoleRemoved");
    }

    public static class SmsTemplates
    {
        /// <summary>
        /// This key's name is "LoginEnabled", the same name as MailTemplates.LoginEnabled but with
        /// the SmsTemplate type, so the two stay distinct.
        /// </summary>
        public static UniqueKey LoginCreated = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.SmsTemplate, "LoginEnabled");
        public static UniqueKey PasswordResetOtp = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.SmsTemplate, "PasswordResetOtp");
    }

    public static class RoleSettings
    {
        public static UniqueKey CreateRole = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "CreateRole");
        public static UniqueKey UpdateRole = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "UpdateRole");
        public static UniqueKey DeleteRole = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "DeleteRole");
        public static UniqueKey ViewRole = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ViewRole");
        public static UniqueKey AssignRoleToLogin = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "AssignRoleToLogin");
        public static UniqueKey RemoveRoleFromLogin = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "RemoveRoleFromLogin");
        public static UniqueKey ChangePasswordForOtherLogin = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "ChangePasswordForOtherLogin");
        /// <summary>
        /// These two are plain strings, not UniqueKey values, so they cannot be used where a
        /// UniqueKey is expected.
        /// </summary>
        public static string AssignContactToPortal = $"Ellano_Crm_AssignContactToPortal";
        public static string RemoveContactFromPortal = $"Ellano_Crm_RemoveContactFromPortal";
        /// <summary>
        /// ViewUser's key name is "Users" with the Role type, separate from the Layout, Menu,
        /// RecipientProvider and Widget keys of the same name.
        /// </summary>
        public static UniqueKey ViewUser = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Role, "Users");
    }

    /// <summary>
    /// Unlike the other holders, Reports is not static, so it can be instantiated, though its
    /// members are static.
    /// </summary>
    public class Reports
    {
        public static UniqueKey Role = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "Role");
        public static UniqueKey User = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "User");
    }

    public static class DataLists
    {
        /// <summary>
        /// DataLists reuse the names Role and User from Reports; the DataList type keeps them
        /// separate.
        /// </summary>
        public static UniqueKey Role = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Role");
        public static UniqueKey User = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "User");
    }

    public static class RecipientProviders
    {
        public static UniqueKey Roles = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RecipientProvider, "Roles");
        public static UniqueKey Users = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RecipientProvider, "Users");
    }

    public static class Widgets
    {
        /// <summary>
        /// The widget key is named "Users" even though the field is UserDefault.
        /// </summary>
        public static UniqueKey UserDefault = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Users");
    }

    /// <summary>
    /// Process-wide mutable values: the retrieval times and counters start at 0, and
    /// ActiveUserCacheUniqueKey is the UniqueKey SessionManager puts in every active-user cache
    /// key.
    /// </summary>
    public static class Variables
    {
        public static int SessionRetrivalTime = 0;
        public static int MaxReportRetrivalTime = 0;
        public static long CachedSessions = 0;
        public static long SessionRequestCount = 0;
        public static string CacheUniqueKey = "UserSessions";
        public static string ActiveUserCacheUniqueKey = "ActiveUsers";
    }
}
