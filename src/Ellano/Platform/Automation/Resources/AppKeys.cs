/*
 * Defines fixed identifying keys for an automation area, with every segment but the last two taken
 * from one set of prefix values. Each key is a UniqueKey built, in the same argument order
 * everywhere, from Company, ModuleType, Module and App in KeyParameters, then a UniqueType that
 * places it in a group, then a final name string. The four public key classes only read
 * KeyParameters while their static fields are initialized. So the prefix each key receives is
 * fixed once per class, and later assignments to those fields do not reach keys already built.
 * Nothing here runs logic beyond construction, and callers read the static fields directly.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Resources
{
	/// <summary>
	/// Has the same name as the key parameters used for Actions, but lives in a different
	/// namespace. Here App is NotificationRule, so every key in this file carries that segment,
	/// including the provider and workflow keys.
	/// </summary>
	static class KeyParameters
	{
		/// <summary>
		/// Public, static and writable, not readonly. Each key class passes the value it holds into
		/// its constructors when that class is initialized, so reassigning it afterwards leaves
		/// existing keys with the old value.
		/// </summary>
		public static string Company = "Ellano";
		/// <summary>
		/// ModuleType.WorkFlow is the only enum segment taken from here, and every key in the file
		/// passes it as the second argument.
		/// </summary>
		public static ModuleType ModuleType = ModuleType.WorkFlow;
		/// <summary>
		/// Module and App are the third and fourth arguments. With Company and ModuleType they form
		/// a prefix shared by all keys in the file, so only the UniqueType and the final name can
		/// tell any two keys apart.
		/// </summary>
		public static string Module = "Automation";
		/// <summary>
		/// Changing App alters the fourth argument of every key below at once, since no key passes
		/// a different value in that position.
		/// </summary>
		public static string App = "NotificationRule";
	}

	/// <summary>
	/// Provider-type keys, built with UniqueType.ProviderType. Each key is told apart from the
	/// others only by its last segment.
	/// </summary>
	public static class AutomationProviders
	{
        /// <summary>
        /// Worked example: StageChange is built from Company, WorkFlow, Module, App, ProviderType
        /// and "StageChange", in that order. Every key in the file passes its arguments in this
        /// same order.
        /// </summary>
        public static UniqueKey StageChange = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ProviderType, "StageChange"); 
		public static UniqueKey ApiIntegration = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ProviderType, "ApiIntegration"); 
		public static UniqueKey SendNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ProviderType, "SendNotification"); 
		/// <summary>
		/// The final name "WorkFlow" here is a provider name string, separate from the
		/// ModuleType.WorkFlow value passed as the second argument of the same call.
		/// </summary>
		public static UniqueKey WorkFlow = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ProviderType, "WorkFlow"); 
		public static UniqueKey PropertyChange = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ProviderType, "PropertyChange"); 
		/// <summary>
		/// Six provider keys in all. A new one needs a final name not among these six, because all
		/// its other arguments would be identical to theirs.
		/// </summary>
		public static UniqueKey ExecuteQuery = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ProviderType, "ExecuteQuery"); 

	}
	
    /// <summary>
    /// Keys with UniqueType.Application. Several names repeat in Apps, but there they use
    /// ApplicationType. Keys with the same name in the two classes are therefore distinct.
    /// </summary>
    public static class AppKeys
    {
        /// <summary>
        /// Shares its final name with Apps.TaskNotification. The UniqueType argument is the only
        /// argument that differs between the two calls.
        /// </summary>
        public static UniqueKey TaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Application, "TaskNotification");
        /// <summary>
        /// Singular Notification here, whereas Apps uses the plural Notifications, so this pair
        /// differs in both the UniqueType and the final name.
        /// </summary>
        public static UniqueKey Notification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Application, "Notification");
        /// <summary>
        /// Its final name equals the App segment, so this key passes the string NotificationRule
        /// twice: once as the fourth argument and once as the last.
        /// </summary>
        public static UniqueKey NotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Application, "NotificationRule");
        public static UniqueKey NotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Application, "NotificationRuleProvider");
        /// <summary>
        /// Singular EventTemplate here and plural EventTemplates in Apps, so these two keys differ
        /// in their final name as well as their UniqueType.
        /// </summary>
        public static UniqueKey EventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Application, "EventTemplate");
		/// <summary>
		/// Of the six names in this class, four reappear unchanged in Apps: TaskNotification,
		/// NotificationRule, NotificationRuleProvider and NotificationGroups.
		/// </summary>
		public static UniqueKey NotificationGroups = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Application, "NotificationGroups");
    }

	/// <summary>
	/// Every member is static, so the empty public constructor adds nothing that the keys depend
	/// on.
	/// </summary>
	public class Apps
	{
		/// <summary>
		/// C# does not allow static members to be read through an instance, so these keys are
		/// always reached as Apps.Rules and so on, never through an Apps object.
		/// </summary>
		public Apps()
		{
		}

		
        /// <summary>
        /// Application-type keys. Rules and RuleAction appear only here, not in AppKeys.
        /// </summary>
        public static UniqueKey Rules = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "Rules");
        /// <summary>
        /// Rules and RuleAction share the full prefix and ApplicationType, so their final names
        /// alone keep them apart.
        /// </summary>
        public static UniqueKey RuleAction = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "RuleAction");
        /// <summary>
        /// Like AppKeys.NotificationRule, this passes NotificationRule both as the App segment and
        /// as the final name, but with ApplicationType in place of Application.
        /// </summary>
        public static UniqueKey NotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "NotificationRule");
        public static UniqueKey EventTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "EventTemplates");
        public static UniqueKey NotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "NotificationRuleProvider");
        public static UniqueKey Notifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "Notifications");
        public static UniqueKey TaskNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "TaskNotification");
		/// <summary>
		/// Eight ApplicationType keys in all, two more than the six Application keys in AppKeys.
		/// </summary>
		public static UniqueKey NotificationGroups = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ApplicationType, "NotificationGroups");
    }


    /// <summary>
    /// Configuration keys, built with UniqueType.Configuration. They are grouped by what they
    /// govern: rules, notification rules, notification groups, notifications, event templates and
    /// rule providers.
    /// </summary>
    public class AppConfigurations
    {
        /// <summary>
        /// As in Apps, the constructor is empty and the keys are static, so they are read as
        /// AppConfigurations.RulePermission and so on, not through an instance.
        /// </summary>
        public AppConfigurations()
        {
        }	
		
        /// <summary>
        /// Rule and notification-rule settings. The final segment is the only part that differs
        /// between these keys, so it must stay unique among the Configuration keys.
        /// </summary>
        public static UniqueKey RuleActionPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "RuleActionPermission");
        /// <summary>
        /// Rules get permission and notifications keys, but none for templates, create, update or
        /// deactivate. Unlike notification rules, their import and export keys sit apart at the end
        /// of the class.
        /// </summary>
        public static UniqueKey RulePermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "RulePermission");
        public static UniqueKey RuleNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "RuleNotifications");
        /// <summary>
        /// The notification-rule set has six keys: permission, notifications, templates, create,
        /// update and deactivate.
        /// </summary>
        public static UniqueKey NotificationRulePermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationRulePermission");
        public static UniqueKey NotificationRuleNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationRuleNotifications");
        public static UniqueKey NotificationRuleTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationRuleTemplates");
        public static UniqueKey CreateNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateNotificationRule");
        public static UniqueKey UpdateNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateNotificationRule");
        /// <summary>
        /// Only the notification-rule, notification and rule-provider sets have a DeActivete key.
        /// </summary>
        public static UniqueKey DeActiveteNotificationRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DeActiveteNotificationRule");

		/// <summary>
		/// Notification-group settings. These mirror the notification-rule set but have no
		/// deactivate key.
		/// </summary>
		public static UniqueKey NotificationGroupPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationGroupPermission");
        public static UniqueKey NotificationGroupNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationGroupNotifications");
        public static UniqueKey NotificationGroupTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationGroupTemplates");
        public static UniqueKey CreateNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateNotificationGroup");
        /// <summary>
        /// Every final name in this group contains NotificationGroup, so none can match a
        /// notification-rule name even though the two sets run in parallel.
        /// </summary>
        public static UniqueKey UpdateNotificationGroup = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateNotificationGroup");
		
		
        /// <summary>
        /// Plain notification keys have permission, templates, create, update and deactivate, but
        /// no notifications key, unlike the rule, notification-rule and notification-group sets.
        /// </summary>
        public static UniqueKey NotificationPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationPermission");
        public static UniqueKey NotificationTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationTemplates");
        public static UniqueKey CreateNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateNotification");
        public static UniqueKey UpdateNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateNotification");
        /// <summary>
        /// The final name differs from DeActiveteNotificationRule only by the missing Rule suffix.
        /// Since the other arguments match, that suffix alone keeps the two keys apart.
        /// </summary>
        public static UniqueKey DeActiveteNotification = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DeActiveteNotification");
        
        
        /// <summary>
        /// Event-template settings, which include import and export of templates.
        /// </summary>
        public static UniqueKey EventTemplatePermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "EventTemplatePermission");
        /// <summary>
        /// Event templates have permission, create and update keys, but no notifications, templates
        /// or deactivate key.
        /// </summary>
        public static UniqueKey CreateEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateEventTemplate");
        public static UniqueKey UpdateEventTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateEventTemplate");
        public static UniqueKey ExportEventTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ExportEventTemplates");
        public static UniqueKey ExportSingleDocTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ExportSingleDocTemplate");
        /// <summary>
        /// This group has one import key and two export keys, one for a whole set and one for a
        /// single item, six keys in all.
        /// </summary>
        public static UniqueKey ImportTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ImportTemplates");

        /// <summary>
        /// Rule-provider settings. Only this group and the rule group below have import and export
        /// keys, alongside a single-item export.
        /// </summary>
        public static UniqueKey NotificationRuleProviderPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationRuleProviderPermission");
        /// <summary>
        /// Rule providers have the full six-key notification-rule set plus import, bulk export and
        /// single export, nine keys in all, the largest group in the class.
        /// </summary>
        public static UniqueKey NotificationRuleProviderNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationRuleProviderNotifications");
        public static UniqueKey NotificationRuleProviderTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "NotificationRuleProviderTemplates");
        public static UniqueKey CreateNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreateNotificationRuleProvider");
        public static UniqueKey UpdateNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdateNotificationRuleProvider");
        public static UniqueKey DeActiveteNotificationRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DeActiveteNotificationRuleProvider");
        /// <summary>
        /// The import and export names here drop the Notification prefix used by the six keys
        /// above, so RuleProvider is the fragment they share.
        /// </summary>
        public static UniqueKey ImportRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ImportRuleProvider");
        public static UniqueKey ExportRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ExportRuleProvider");
        /// <summary>
        /// ExportSingleRuleProvider and ExportSingleRule differ only by the Provider suffix of the
        /// final name.
        /// </summary>
        public static UniqueKey ExportSingleRuleProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ExportSingleRuleProvider");

        /// <summary>
        /// Import and export keys for rules, in the same pattern as the rule-provider keys above.
        /// </summary>
        public static UniqueKey ImportRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ImportRule");
        /// <summary>
        /// ExportRule is a prefix of ExportRuleProvider. That does no harm as long as keys are told
        /// apart by their whole final name.
        /// </summary>
        public static UniqueKey ExportRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ExportRule");
        /// <summary>
        /// Last of 37 Configuration keys in this class. A new one must use a final name not already
        /// among them, because every other argument is shared.
        /// </summary>
        public static UniqueKey ExportSingleRule = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ExportSingleRule");
    }
}
