/*
 * Registers the instant reminder app with the platform by returning fixed metadata such as display
 * text, icon, CSS colour classes, unique keys and install behaviour. Its keys tie it to the other
 * providers: ParentReport matches the report provider's UniqueKey, and the CreateReminder
 * setting's FormUniqueKey matches the form provider's UniqueKey. GetAppConfigurations lists the
 * setting pages, the context menu action and the create form a user can reach, each gated by a
 * role setting. GetAppPermissions declares the view permission and the levels it may take. The
 * other list getters return null, and SeedData writes nothing and only reports success.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;
using Ellano.Platform.Reminders;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Reminders.Providers.AppProviders
{
	public class InstantReminderAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
	{ 
		public string                          FriendlyName
		{
			get
			{
				return "InstantReminders";

			}
		}
		public string GroupName
		{
			get
			{
				return "Customization";
			}
		}
	   
		public string                          AppImage
		{
			get
			{
				return "Tenants/default/icons/Reminderrule.png";
			} 
		}
		public string IconName
		{
			get
			{

				// Returns Font Awesome class names rather than an image path; AppImage above holds
				// the image.
				return "fa fa-users";
			}
		}
		/// <summary>
		/// UniqueId and the explicit IAppConfiguration.UniqueKey below return the same key, so both
		/// interfaces see one identity and must be changed together.
		/// </summary>
		public UniqueKey UniqueId
		{
			get { return Resources.Apps.InstantReminders; }
		}
		public string Description
		{
			get
			{
				return "To Send Instant Reminders";

			}

		}
		/// <summary>
		/// Returns CSS class names, not a colour value.
		/// </summary>
		public string BackgroudColor
		{
			get
			{
				return "bg-info dker";

			}

		}
		public bool InstallByDefault
		{
			get
			{
				return true;
			}
		}
		public UniqueKey ParentReport
		{
			get { return Resources.Reports.InstantReminders; }
		}
		/// <summary>
		/// This is the same role setting that GetAppPermissions publishes as its View permission,
		/// so the two must stay in step.
		/// </summary>
		public UniqueKey ViewRoleSetting
		{
			get { return Resources.RoleSettings.ViewInstantReminder; }
		}
		public UniqueKey ParentAppKey
		{
			get { return null; }
		}
		UniqueKey IAppConfiguration.UniqueKey
		{
			get { return Resources.Apps.InstantReminders; }
		}

		/// <summary>
		/// Gets the list of app settings configurations for this app.
		/// </summary>
		/// <returns></returns>
		public List<AppConfiguration> GetAppConfigurations()
		{
			List<AppConfiguration> list = new List<AppConfiguration>();
			// One variable is reused for every entry, but each object is added before the variable
			// is reassigned, so the list ends with five distinct entries in the order they are
			// added.
			AppConfiguration settings;

			// Only this entry uses SettingUrlType.JsFunctionCall; the next three use JsFileLink,
			// share one script file and differ only in the JsFunction they invoke.
			settings = new AppConfiguration()
				{
					SettingName = "Permissions",
					RoleSetting = Resources.RoleSettings.AdministrateInstantReminder,
					SettingUrl = "platform/permission/components/permissions.js",
					Permission = PermissionLevel.Delete,
					UniqueKey = Resources.AppConfigurations.InstantReminderPermission,
					SettingUrlType = SettingUrlType.JsFunctionCall,
					AppConfigType = AppConfigType.SettingPage,
					JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
					Ungrouped = false
				};
			list.Add(settings);
			settings = new AppConfiguration()
			{
				SettingName = "Export All",
				RoleSetting = Resources.RoleSettings.AdministrateInstantReminder,
				SettingUrl = "platform/communications/components/reminders/ImportInstantReminder.js",
				Permission = PermissionLevel.Delete,
				UniqueKey = Resources.AppConfigurations.ExportAll,
				SettingUrlType = SettingUrlType.JsFileLink,
				AppConfigType = AppConfigType.SettingPage,
				JsFunction = "Ellano.Platform.Communications.Components.ImportInstantReminder.Instance().ExportInstantReminders()",
				Ungrouped = false
			};
			list.Add(settings);
			// Unlike Export All, this entry is an AppConfigType.ContextMenu item and calls the
			// single-record export function.
			settings = new AppConfiguration()
			{
				SettingName = "Export",
				RoleSetting = Resources.RoleSettings.AdministrateInstantReminder,
				SettingUrl = "platform/communications/components/reminders/ImportInstantReminder.js",
				Permission = PermissionLevel.Delete,
				UniqueKey = Resources.AppConfigurations.Export,
				SettingUrlType = SettingUrlType.JsFileLink,
				AppConfigType = AppConfigType.ContextMenu,
				JsFunction = "Ellano.Platform.Communications.Components.ImportInstantReminder.Instance().ExportSingleInstantReminder()",
				Ungrouped = false
			};
			list.Add(settings);
			settings = new AppConfiguration()
			{
				SettingName = "Import",
				RoleSetting = Resources.RoleSettings.AdministrateInstantReminder,
				SettingUrl = "platform/communications/components/reminders/ImportInstantReminder.js",
				Permission = PermissionLevel.Delete,
				UniqueKey = Resources.AppConfigurations.Import,
				SettingUrlType = SettingUrlType.JsFileLink,
				AppConfigType = AppConfigType.SettingPage,
				JsFunction = "Ellano.Platform.Communications.Components.ImportInstantReminder.Instance().showImport()",
				Ungrouped = false
			};
			list.Add(settings);
            // Unlike the others, this entry is gated by CreateInstantReminder instead of
            // AdministrateInstantReminder and is marked IsDefault and Ungrouped. It opens a form
            // by key rather than a script, so SettingUrl is empty and FormUniqueKey must equal
            // InstantReminderFormProvider.UniqueKey.
            settings = new AppConfiguration()
			{
				SettingName = "CreateReminder",
				RoleSetting = Resources.RoleSettings.CreateInstantReminder,
				SettingUrl = "",
				Permission = PermissionLevel.Delete,
				UniqueKey = Resources.AppConfigurations.CreateInstantReminder,
				IsDefault = true,
				AppConfigType = AppConfigType.SettingPage,
				Icon = "fa fa-plus",
				FormUniqueKey = Resources.Forms.CreateInstantReminder,
				SettingUrlType = SettingUrlType.FormPageLoad,
				Ungrouped = true
			};
			list.Add(settings);
			return list;
		}

		/// <summary>
		/// Gets the permission for this app that affects other apps.
		/// </summary>
		/// <returns></returns>
		public List<AppPermission> GetAppPermissions()
		{
			List<AppPermission> list = new List<AppPermission>();
			// ApplicableValues limits this permission to None, Read, Create or Edit, so Delete
			// cannot be granted through it.
			AppPermission permission = new AppPermission()
				{
					Description = "View Reminders App",
					SettingName = "View",
					SystemName = Resources.RoleSettings.ViewInstantReminder,
					ApplicableValues = new List<PermissionLevel>()
						{
							PermissionLevel.None,
							PermissionLevel.Read,
							PermissionLevel.Create,
							PermissionLevel.Edit
						},
						SettingType = SettingType.App
			};
			
			list.Add(permission);
			return list;
		}

		/// <summary>
		/// Gets the dependency.
		/// </summary>
		/// <returns></returns>
		public List<string> GetDependencies()
		{
			// Returns null rather than an empty list, as do the linked apps, search results and
			// portlet widgets getters below.
			return null;
		}

		/// <summary>
		/// Gets the linked apps.
		/// </summary>
		/// <returns></returns>
		public List<LinkedApp> GetLinkedApps()
		{
			return null;
		}

		/// <summary>
		/// Gets the search results.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns></returns>
		public List<string> GetSearchResults(SelectRequest request)
		{
			return null;
		}

		/// <summary>
		/// Gets the portlet widgets.
		/// </summary>
		/// <returns></returns>
		public List<PortletWidget> GetPortletWidgets()
		{
			return null;
		}

		/// <summary>
		/// Prefills the data.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="InstalledAppId"></param>
		/// <returns></returns>
		public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
		{
			// Creates no records; it returns a success response with a null payload whatever the
			// request or InstalledAppId.
			return ActionResponse.CreateSuccessResponse("Reminders successfully installed", null);
		}
        public UniqueKey AppKey
        {
            get { return Resources.AppKeys.InstantReminder; }
        }
        public string DefaultWidgetTemplateText
        {
            get {
                // Markup for the default widget, with the record's Subject inserted through the
                // {{Subject}} placeholder.
                return "<div class='app_defaultwidget'>" +
                       "<h5 class='biz-header-main-text' id='Column1'>{{Subject}}</h5>" +
                       "</div>";
            }
        }
        public UniqueKey DefaultWidget
        {
            get { return null; }
        }
        public string DefaultWidgetParameters
        {
            get { return "instantreminderid:=:recordid"; }
        }
	}
}
