/*
 * Holds the fixed identifiers used by the mail part of the Communications module. Each UniqueKey
 * is built from the same Company, ModuleType, Module and App values in KeyParameters, plus a
 * UniqueType that places it in a group and a final name. Apps, AppConfigurations, RoleSettings and
 * Widgets differ only in that UniqueType argument. As a result, the same name, such as CreateMail,
 * can appear in two groups as two key objects. ActionProviders and AppKeys hold plain strings
 * instead of keys. Every member is a public static field that is not readonly, so any code can
 * reassign it.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Comments.Resources
{
	/// <summary>
	/// Internal, since it has no access modifier, so only this assembly reads these parts directly.
	/// Each key below reads these fields once, when its class's static fields are initialized.
	/// Reassigning one of them later does not change keys already built.
	/// </summary>
	static class KeyParameters
	{
		/// <summary>
		/// Company, ModuleType, Module and App are, in that order, the first four arguments of
		/// every UniqueKey in this file.
		/// </summary>
		public static string Company = "Ellano";
		/// <summary>
		/// A ModuleType member rather than a string, passed as the second part of every key below.
		/// </summary>
		public static ModuleType ModuleType = ModuleType.BusinessApps;
		public static string Module = "Communications";
		public static string App = "Calls";
	}
    /// <summary>
    /// Holds action-provider names as plain strings, not UniqueKey values.
    /// </summary>
    public static class ActionProviders
    {
        /// <summary>
        /// A literal name written out in full rather than composed from KeyParameters.
        /// </summary>
        public static string SendEmail = "Ellano_Notifications_SendEmail";
    }
	/// <summary>
	/// Keys of UniqueType.Apps; Mail, MailSetting and MailServer differ only in their last
	/// argument. MailServer and MailSetting also appear in Widgets under UniqueType.Widgets, as
	/// separate keys.
	/// </summary>
	public class Apps
	{
		public Apps() { }
		public static UniqueKey Mail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Apps, "Mail");

		public static UniqueKey MailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Apps, "MailSetting");

		public static UniqueKey MailServer = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Apps, "MailServer");
	}

    /// <summary>
    /// Plain string key for the mail app, kept apart from the UniqueKey in Apps.Mail.
    /// </summary>
    public class AppKeys
    {
        public AppKeys() { }
        /// <summary>
        /// Used as written; it is not built from the KeyParameters values.
        /// </summary>
        public static string Mail = "EllanoCommunications_Mail";
    }

	/// <summary>
	/// Twelve keys of UniqueType.Configurations. They cover creating and updating mail, mail
	/// providers and mail settings, plus mail permission, series, notifications and templates,
	/// deactivating a mail provider and deleting a mail setting.
	/// </summary>
	public class AppConfigurations
	{
		public AppConfigurations() { }
		/// <summary>
		/// Shares its name with RoleSettings.CreateMail; only the UniqueType argument,
		/// Configurations versus RoleSettings, tells the two apart.
		/// </summary>
		public static UniqueKey CreateMail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "CreateMail");

		public static UniqueKey UpdateMail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "UpdateMail");

		public static UniqueKey MailPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "MailPermission");

		public static UniqueKey MailSeries = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "MailSeries");

		public static UniqueKey MailNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "MailNotifications");

		public static UniqueKey MailTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "MailTemplates");

		public static UniqueKey CreateMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "CreateMailProvider");

		public static UniqueKey UpdateMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "UpdateMailProvider");

		/// <summary>
		/// The key name is spelled DeActivateMailProvider, with a capital A, so any lookup by name
		/// must use that exact spelling.
		/// </summary>
		public static UniqueKey DeActivateMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "DeActivateMailProvider");

		public static UniqueKey CreateMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "CreateMailSetting");

		public static UniqueKey UpdateMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "UpdateMailSetting");

		public static UniqueKey DeleteMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configurations, "DeleteMailSetting");

	}

	/// <summary>
	/// Fifteen UniqueType.RoleSettings keys in three blocks of five, one block each for Mail,
	/// MailProvider and MailSetting. Each block has Create, View, Update, Delete and Administrate,
	/// in that order.
	/// </summary>
	public static class RoleSettings
	{
		public static UniqueKey CreateMail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "CreateMail");
		public static UniqueKey ViewMail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "ViewMail");
		public static UniqueKey UpdateMail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "UpdateMail");
		public static UniqueKey DeleteMail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "DeleteMail");
		public static UniqueKey AdministrateMail = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "AdministrateMail");

		public static UniqueKey CreateMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "CreateMailProvider");
		public static UniqueKey ViewMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "ViewMailProvider");
		public static UniqueKey UpdateMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "UpdateMailProvider");
		public static UniqueKey DeleteMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "DeleteMailProvider");
		public static UniqueKey AdministrateMailProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "AdministrateMailProvider");

		public static UniqueKey CreateMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "CreateMailSetting");
		public static UniqueKey ViewMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "ViewMailSetting");
		public static UniqueKey UpdateMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "UpdateMailSetting");
		public static UniqueKey DeleteMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "DeleteMailSetting");
		public static UniqueKey AdministrateMailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.RoleSettings, "AdministrateMailSetting");

	}


	/// <summary>
	/// Thirteen UniqueType.Widgets keys. MailServer and MailSetting reuse names from Apps but are
	/// built with a different UniqueType argument.
	/// </summary>
	public static class Widgets
	{
		public static UniqueKey MailServer = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailServer");
		public static UniqueKey MailSetting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailSetting");
		public static UniqueKey MailDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailDetails");
		public static UniqueKey MailSettingDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailSettingDetails");
		public static UniqueKey IncomingServerDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "IncomingServerDetails");
		public static UniqueKey MailProviderDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailProviderDetails");
		public static UniqueKey OutgoingServerDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "OutgoingServerDetails");
		public static UniqueKey MailDefault = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailDefault");
		public static UniqueKey MailSettingsDefault = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailSettingsDefault");
		public static UniqueKey MailProviderDefault = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailProviderDefault");
		public static UniqueKey SentMails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "SentMails");
		public static UniqueKey MailSubject = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailSubject");
        public static UniqueKey MailDescription = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widgets, "MailDescription");




    }
}
