/*
 * Partial AppManager that reads AppConfiguration records. Each query method takes the caller's
 * SelectRequest filter, ANDs its own equality conditions onto it, stores it back with
 * request.Filter(exp), and asks the base manager for one row or a list. The filter builds up on
 * the shared request object, so a request passed through several methods carries every earlier
 * condition into the later queries. The list and detail methods narrow rows by AppConfigType and
 * then run ConfigurationswithpermissionAsync, which fills FormId and, for non-admin identities,
 * drops rows whose permission check returns None. The list method also adds entries for child
 * apps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;

namespace Ellano.Platform.Apps.Managers
{
	internal partial class AppManager : BaseManager_Ext, IAppManager, IManager
	{
		/// <summary>
		/// Looks up one configuration by its AppConfigurationId, combined with whatever filter the
		/// request already holds. The result comes from GetSingleAsync.
		/// </summary>
		[SelectMethod(ApiName = "Get Configurations", AppName = "platform", Description = "Get  Configurations By AppConfigurationId", UniqueName = "ellano_navigation_apps_getappconfiguration", MethodName = "getconfiguration", ModuleName = "apps", PackageName = "ellano", ParamName1 = "id")]
		public async Task<SelectResponse<AppConfiguration>> GetConfigurationAsync(SelectRequest request, long AppConfigurationId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.AppConfigurationId.ToString(), AppConfigurationId);
			request.Filter(exp);
			return await base.GetSingleAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Same lookup keyed on UniqueId; overload resolution picks this one when the key is a
		/// string.
		/// </summary>
		[SelectMethod(ApiName = "get configuration by uniqueid", AppName = "platform", Description = "get configuration by uniqueid", UniqueName = "ellano_navigation_apps_getappconfigurationbyuniqueid", MethodName = "getconfiguration", ModuleName = "apps", PackageName = "ellano", ParamName1 = "uniqueid")]
		public async Task<SelectResponse<AppConfiguration>> GetConfigurationAsync(SelectRequest request, string UniqueId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.UniqueId.ToString(), UniqueId);
			request.Filter(exp);
			return await base.GetSingleAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Adds SettingUrlType = 1 and then delegates, so the final query also gets the
		/// InstalledAppId and WidgetId = 0 conditions from GetAppConfigurationsByAppIdAsync on the
		/// same request.
		/// </summary>
		[SelectMethod(ApiName = "get form configurations", AppName = "platform", Description = "get form configurations", UniqueName = "ellano_navigation_apps_getformconfigurations", MethodName = "getformconfigurations", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
		public async Task<SelectResponse<List<AppConfiguration>>> GetFormAppConfigurationAsync(SelectRequest srequest, long InstalledAppId)
		{
			Exp exp = srequest.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.SettingUrlType.ToString(), 1);
			srequest.Filter(exp);
			return await GetAppConfigurationsByAppIdAsync(srequest, InstalledAppId);
		}

		/// <summary>
		/// Builds the list view for an app: active configurations of type 1 or 4 that pass the
		/// permission filter, plus one synthetic entry per child app that none of those
		/// configurations already links to.
		/// </summary>
		[SelectMethod(ApiName = "Get List AppConfigurations", AppName = "platform", Description = "Get List AppConfigurations", UniqueName = "ellano_navigation_apps_getlistappconfigurations", MethodName = "listappconfigurations", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
		public async Task<SelectResponse<List<AppConfiguration>>> GetListAppConfigurationsAsync(SelectRequest request, long InstalledAppId)
		{
			// Child apps are fetched before the IsActive condition is added to the request filter,
			// so that condition is not part of this call's filter.
			SelectResponse<List<InstalledApp>> childapps = await GetChildAppsAsync(request, InstalledAppId);
			SelectResponse<List<AppConfiguration>> result = new SelectResponse<List<AppConfiguration>>();
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.IsActive.ToString(), 1);
			request.Filter(exp);
			SelectResponse<List<AppConfiguration>> data = await GetAppConfigurationsByAppIdAsync(request, InstalledAppId);
			// A null query result yields null here, which ConfigurationswithpermissionAsync turns
			// into an empty list, so appconfig below is never null.
			List<AppConfiguration> configurations = data.Result != null
				? data.Result.Where(x => x.AppConfigType == 1 || x.AppConfigType == 4).ToList()
				: null;
			List<AppConfiguration> appconfig = await ConfigurationswithpermissionAsync(request, configurations);
			if (childapps.Result != null && childapps.Result.Count > 0)
			{
				List<UserRole> userRoles = null;
				// Roles are fetched once for the current user and reused for every child app in
				// the loop.
				SelectResponse<List<UserRole>> userRoleInfos = await _identityManager.GetUserRolesAsync(request, request.Identity.UserId);
				foreach (InstalledApp item in childapps.Result)
				{
					AppConfiguration settingchildappconfig = appconfig.FirstOrDefault(x => x.LinkAppId == item.InstalledAppId);
					// Title rules: RoleIds "0" shows DisplayText to everyone. Otherwise a
					// non-admin sees DisplayText only when holding one of the listed roles, and an
					// admin keeps the app's existing AppTitle. When DisplayText or RoleIds is
					// empty, the title is left as is.
					if (!string.IsNullOrEmpty(item.DisplayText) && !string.IsNullOrEmpty(item.RoleIds))
					{
						if (item.RoleIds == "0")
						{
							item.AppTitle = item.DisplayText;
						}
						if (!request.Identity.IsAdmin && item.RoleIds != "0")
						{
							if (userRoleInfos != null && userRoleInfos.Result != null && userRoleInfos.Result.Count > 0)
							{
								userRoles = userRoleInfos.Result;
							}
							// RoleIds is a pipe-separated list of numeric ids. For example, "3|7"
							// gives [3, 7], and a user holding role 7 then gets DisplayText.
							// Convert.ToInt64 throws on any segment that is not a number,
							// including the empty segment that "3||7" produces.
							List<long> roleids = item.RoleIds.Split('|', StringSplitOptions.None).Select(s => Convert.ToInt64(s)).ToList();
							// userRoles stays null when the role lookup returned nothing;
							// displayRoles is then null and the title is not replaced.
							List<UserRole> displayRoles = userRoles != null
								? userRoles.Where(w => roleids.Any(a => a == w.RoleId)).ToList()
								: null;
							if (displayRoles != null && displayRoles.Count > 0)
							{
								item.AppTitle = item.DisplayText;
							}
						}
					}
					// The synthetic entry carries only the child's id and resolved title, marked
					// as a child app and not ungrouped.
					AppConfiguration childappconfig = new AppConfiguration
					{
						InstalledAppId = item.InstalledAppId,
						AppTitle = item.AppTitle,
						Ungrouped = false,
						IsChildApp = true
					};
					// A configuration whose LinkAppId equals the child app's id already represents
					// it, so no second entry is added.
					if (settingchildappconfig == null)
					{
						appconfig.Add(childappconfig);
					}
				}
			}
			result.Result = appconfig;
			return result;
		}

		/// <summary>
		/// Detail view: the app's configurations of type 2 or 10 with WidgetId 0, filtered through
		/// ConfigurationswithpermissionAsync. Unlike the list view, it adds no IsActive condition
		/// and no child apps.
		/// </summary>
		[SelectMethod(ApiName = "Get Detail AppConfigurations", AppName = "platform", Description = "Get Detail AppConfigurations", UniqueName = "ellano_navigation_apps_getdetailappconfigurations", MethodName = "detailappconfigurations", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
		public async Task<SelectResponse<List<AppConfiguration>>> GetDetailAppConfigurationsAsync(SelectRequest request, long InstalledAppId)
		{
			SelectResponse<List<AppConfiguration>> result = new SelectResponse<List<AppConfiguration>>();
			SelectResponse<List<AppConfiguration>> data = await GetAppConfigurationsByAppIdAsync(request, InstalledAppId);
			List<AppConfiguration> configurations = data.Result != null
				? data.Result.Where(x => x.AppConfigType == 2 || x.AppConfigType == 10).ToList()
				: null;
			result.Result = await ConfigurationswithpermissionAsync(request, configurations);
			return result;
		}

		/// <summary>
		/// Base query for an app's rows: matches InstalledAppId and requires WidgetId to be 0, so
		/// rows tied to a widget are excluded. Other methods call it after adding their own
		/// conditions to the same request.
		/// </summary>
		[SelectMethod(ApiName = "get appconfigurations", ParamName1 = "installedappid", AppName = "platform", Description = "Get the list of appconfigurations by installedappid", UniqueName = "ellano_platforms_apps_appconfigurations", MethodName = "getappconfigurations", ModuleName = "apps", PackageName = "ellano", ParamValue1 = "installedappid")]
		public async Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsByAppIdAsync(SelectRequest request, long InstalledAppId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.InstalledAppId.ToString(), InstalledAppId);
			exp &= Exp.Eq(AppConfiguration.Property.WidgetId.ToString(), 0);
			request.Filter(exp);
			return await base.GetListAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Lists configurations for a widget, with no app condition beyond what the request filter
		/// already holds.
		/// </summary>
		[SelectMethod(ApiName = "get appconfigurations", ParamName1 = "WidgetId", AppName = "platform", Description = "Get the list of appconfigurations by widgetid", UniqueName = "ellano_platforms_apps_appconfigurationsbywidgetid_get", MethodName = "getappconfigurationsbyguid", ModuleName = "apps", PackageName = "ellano")]
		public async Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsByWidgetIdAsync(SelectRequest request, long WidgetId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.WidgetId.ToString(), WidgetId);
			request.Filter(exp);
			return await base.GetListAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// An installedappid of 0 means any app: the call falls through to
		/// GetAppConfigurationsByWidgetIdAsync with only the widget condition.
		/// </summary>
		[SelectMethod(ApiName = "get appconfigurations", ParamName1 = "widgetid", ParamName2 = "installedappid", AppName = "platform", Description = "Get the list of appconfigurations by widgetid", UniqueName = "ellano_platforms_apps_get_appconfigurationsbywidgetid", MethodName = "getappconfigurationsbywidgetid", ModuleName = "apps", PackageName = "ellano")]
		public async Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsAsync(SelectRequest request, long WidgetId, long installedappid)
		{
			if (installedappid != 0)
			{
				Exp exp = request.Filter();
				exp &= Exp.Eq(AppConfiguration.Property.WidgetId.ToString(), WidgetId);
				exp &= Exp.Eq(AppConfiguration.Property.InstalledAppId.ToString(), installedappid);
				request.Filter(exp);
				return await base.GetListAsync<AppConfiguration>(request);
			}
			return await GetAppConfigurationsByWidgetIdAsync(request, WidgetId);
		}

		/// <summary>
		/// Lists widget configurations, narrowed to one installed app by its guid only when a
		/// non-empty guid is given.
		/// </summary>
		public async Task<SelectResponse<List<AppConfiguration>>> GetConfigurationAsync(SelectRequest request, long WidgetId, string InstalledAppGuid)
		{
			Exp exp = request.Filter();
			if (!string.IsNullOrEmpty(InstalledAppGuid))
				exp &= Exp.Eq(AppConfiguration.Property.InstalledAppGuid.ToString(), InstalledAppGuid);
			exp &= Exp.Eq(AppConfiguration.Property.WidgetId.ToString(), WidgetId);
			request.Filter(exp);
			return await base.GetListAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Unlike the overload above, all three conditions are always added, with no check on the
		/// guid before it is compared.
		/// </summary>
		public async Task<SelectResponse<AppConfiguration>> GetConfigurationAsync(SelectRequest request, string UniqueId, long WidgetId, string InstalledAppGuid)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.InstalledAppGuid.ToString(), InstalledAppGuid);
			exp &= Exp.Eq(AppConfiguration.Property.UniqueId.ToString(), UniqueId);
			exp &= Exp.Eq(AppConfiguration.Property.WidgetId.ToString(), WidgetId);
			request.Filter(exp);
			return await base.GetSingleAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Lists an app's configurations of one AppConfigType, without the WidgetId = 0 restriction
		/// of GetAppConfigurationsByAppIdAsync.
		/// </summary>
		public async Task<SelectResponse<List<AppConfiguration>>> GetConfigurationAsync(SelectRequest request, long InstalledAppId, int AppConfigType)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.InstalledAppId.ToString(), InstalledAppId);
			exp &= Exp.Eq(AppConfiguration.Property.AppConfigType.ToString(), AppConfigType);
			request.Filter(exp);
			return await base.GetListAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Single configuration matching app, widget and SettingUrlType together.
		/// </summary>
		public async Task<SelectResponse<AppConfiguration>> GetAppConfigurationAsync(SelectRequest request, long InstalledAppId, long WidgetId, int SettingUrlType)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.InstalledAppId.ToString(), InstalledAppId);
			exp &= Exp.Eq(AppConfiguration.Property.WidgetId.ToString(), WidgetId);
			exp &= Exp.Eq(AppConfiguration.Property.SettingUrlType.ToString(), SettingUrlType);
			request.Filter(exp);
			return await base.GetSingleAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Returns a new list holding the permitted items. The items themselves are the input
		/// objects, updated in place with FormId and PermissionName. A null input gives an empty
		/// list.
		/// </summary>
		public async Task<List<AppConfiguration>> ConfigurationswithpermissionAsync(SelectRequest srequest, List<AppConfiguration> appConfigurations)
		{
			List<AppConfiguration> appconfig = new List<AppConfiguration>();
			if (appConfigurations == null)
			{
				return appconfig;
			}
			foreach (AppConfiguration item in appConfigurations)
			{
				// Form-type configurations get the FormId of the form tied to them; when no form
				// is found, FormId is left unchanged.
				if (item.SettingUrlType == Convert.ToInt32(Enums.SettingUrlType.Form))
				{
					SelectResponse<FormRole> formroleinfo = await _formManager.GetFormByAppConfigurationAsync(srequest, item.AppConfigurationId);
					if (formroleinfo.Result != null)
					{
						item.FormId = formroleinfo.Result.FormId;
					}
				}
				// For non-admins, each item's AppPermissionId is written into the shared request
				// before CheckPermissionAsync, so the request leaves this method holding the last
				// checked item's id. Admins get every item, and PermissionName is not set for
				// them.
				if (!srequest.Identity.IsAdmin)
				{
					srequest.AppPermissionId = item.AppPermissionId != 0 ? item.AppPermissionId : 0;
					PermissionLevel view = await base.CheckPermissionAsync(srequest);
					// PermissionName holds the enum name of the level, for example "None", though
					// items at that level are not added to the result.
					item.PermissionName = view.ToString();
					if (view != PermissionLevel.None)
					{
						appconfig.Add(item);
					}
				}
				else
				{
					appconfig.Add(item);
				}
			}
			return appconfig;
		}

		/// <summary>
		/// Each condition is added only when supplied: a non-empty guid, a non-empty UniqueId, a
		/// non-zero type. With none supplied, the lookup uses only the request's existing filter.
		/// </summary>
		public async Task<SelectResponse<AppConfiguration>> GetAppConfigurationAsync(SelectRequest request, string UniqueId, string InstalledAppGuid, int appconfigtype)
		{
			Exp exp = request.Filter();
			if (!string.IsNullOrEmpty(InstalledAppGuid))
				exp &= Exp.Eq(AppConfiguration.Property.InstalledAppGuid.ToString(), InstalledAppGuid);
			if (!string.IsNullOrEmpty(UniqueId))
				exp &= Exp.Eq(AppConfiguration.Property.UniqueId.ToString(), UniqueId);
			if (appconfigtype != 0)
				exp &= Exp.Eq(AppConfiguration.Property.AppConfigType.ToString(), appconfigtype);
			request.Filter(exp);
			return await base.GetSingleAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Mirrors the form step of ConfigurationswithpermissionAsync without any permission check.
		/// Every configuration with WidgetId 0 for the app is returned, with FormId filled for
		/// SettingUrlType 1.
		/// </summary>
		private async Task<SelectResponse<List<AppConfiguration>>> GetAllAppConfigurationsWithFormIdAsync(SelectRequest request, long InstalledAppId)
		{
			List<AppConfiguration> appconfig = new List<AppConfiguration>();
			SelectResponse<List<AppConfiguration>> result = new SelectResponse<List<AppConfiguration>>();
			SelectResponse<List<AppConfiguration>> data = await GetAppConfigurationsByAppIdAsync(request, InstalledAppId);
			foreach (AppConfiguration item in data.Result)
			{
				if (item.SettingUrlType == 1)
				{
					SelectResponse<FormRole> formroleinfo = await _formManager.GetFormByAppConfigurationAsync(request, item.AppConfigurationId);
					if (formroleinfo.Result != null)
					{
						item.FormId = formroleinfo.Result.FormId;
					}
				}
				appconfig.Add(item);
			}
			result.Result = appconfig;
			return result;
		}

		/// <summary>
		/// Lists an app's configurations of one SettingUrlType; WidgetId is not constrained.
		/// </summary>
		public async Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsByAppIdAsync(SelectRequest request, long InstalledAppId, int SettingUrlType)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(AppConfiguration.Property.InstalledAppId.ToString(), InstalledAppId);
			exp &= Exp.Eq(AppConfiguration.Property.SettingUrlType.ToString(), SettingUrlType);
			request.Filter(exp);
			return await base.GetListAsync<AppConfiguration>(request);
		}

		/// <summary>
		/// Runs the request's filter as given, adding no conditions.
		/// </summary>
		public async Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsAsync(SelectRequest request)
		{
			return await base.GetListAsync<AppConfiguration>(request);
		}
	}
}
