/*
 * Imports portability provider definitions and starts connected-tenant imports as background
 * tasks. ImportPortabilityProviderAsync handles each incoming provider inside one transaction. For
 * each one it turns the unique ids of apps, permissions, forms and form properties into local
 * numeric ids. It reuses existing provider, connected-form and import-column ids so that saving
 * updates records instead of adding new ones. A missing connected form or a failed save rolls back
 * and returns an error, while a missing import-column form or property only adds a warning.
 * ImportConnectedTenantsAsync looks up the provider, hands the import to the reminder manager and
 * returns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Connect;
using Ellano.Platform.Connections.Infos;
using Ellano.Platform.Connections.Managers;
using Ellano.Platform.Constants;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Logs;
using Ellano.Platform.MetaData;
using Ellano.Platform.Notify;
using Ellano.Platform.Portability.Helpers;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Requests;
using ActionRequest = Ellano.Platform.Data.ActionRequest;
using ActionResponse = Ellano.Platform.Data.ActionResponse;
using SelectRequest = Ellano.Platform.Data.SelectRequest;
using ProviderRequest = Ellano.Platform.Portability.Requests.PortabilityProvider;
using Ellano.Platform.MetaData.Managers;
using Ellano.Platform.Group.Managers;
using Ellano.Platform.Portability.Providers;
using Ellano.Data.Expressions;
using PortabilityProvider = Ellano.Platform.Portability.Providers.PortabilityProvider;
using Ellano.Core.Helpers.ExcelHelper;
using System.IO;
using Ellano.Platform.DataSources;
using Ellano.Core.Helpers.FileHelper.Object;
using Ellano.Platform.Expressions.DSL;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Languages;
using Ellano.Platform.Logs.Requests;
using Ellano.Platform.Logs.Managers;
using Ellano.Platform.Logs.Infos;
using Ellano.Core.Helpers.ReminderHelper;
using Ellano.Core.Helpers.JsonHelper;
using DataType = Ellano.Core.Helpers.ExcelHelper.DataType;
using FileInfo = Ellano.Core.Helpers.FileHelper.Object.FileInfo;
using Ellano.Core.Helpers.RegexHelper;
using static Ellano.Platform.Portability.Constants.Constants;
using Ellano.Platform.Portability.Mappers;
using Ellano.Platform.Reminders.Managers;

namespace Ellano.Platform.Portability.Managers {
	internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager {	
		public async Task<Ellano.Platform.Data.ActionResponse<List<string>>> ImportPortabilityProviderAsync(ActionRequest request, List<PortabilityProvider> objList) {
			// Warnings are built up by rebuilding the sequence with Concat and are returned to the
			// caller when the import succeeds.
			IEnumerable<string> errors = new List<string>();
			// Commit and rollback below run only when StartedLocal is true, so a transaction
			// opened by an outer caller is left for that caller to finish.
			using (var requestTrans = request.BeginTransactionAsync()) {
				// An empty list skips the loop and returns success with an empty warning list.
				if (objList.Count > 0) {
					foreach (var obj in objList) {
						// A new select request is made for each provider, so the filters added
						// below start again for every provider.
						var srequest = SelectRequest.FromRequest(request);
						var _formManager = DependencyConfig.Resolve<IFormManager>();
						var _appManager = DependencyConfig.Resolve<IAppManager>();

						// Each id stays 0 when its lookup finds nothing, and 0 is what gets saved.
						long appid = 0; long apppermissionid = 0; long installedappid = 0;

						if (obj.AppUniqueId != null) {
							var appInfo = await _appManager.GetInstalledAppAsync(srequest, obj.AppUniqueId.ToString());
							if (appInfo.Result != null) appid = appInfo.Result.InstalledAppId;
							if (!string.IsNullOrEmpty(obj.RoleSetting)) {
								// The permission is looked up only when AppUniqueId is set, and it
								// uses whatever appid resolved to, which can be 0.
								var rolesetting = await _appManager.GetAppPermissionBySystemNameAsync(srequest, appid, obj.RoleSetting);
								if (rolesetting.Result != null) apppermissionid = rolesetting.Result.AppPermissionId;
							}
						}
						if (obj.InstalledAppUniqueId != null) {
							var installedAppInfo = await _appManager.GetInstalledAppAsync(srequest, obj.InstalledAppUniqueId.ToString());
							if (installedAppInfo.Result != null) installedappid = installedAppInfo.Result.InstalledAppId;
						}
						// PortabilityProviderId starts at 0, which asks SaveAsync for an insert
						// unless the lookup below finds an existing provider.
						ProviderRequest providerReq = new ProviderRequest {
							PortabilityProviderId = 0,
							PortabilityProviderName = obj.PortabilityProviderName,
							UniqueId = obj.UniqueId.ToString(),
							AppId = appid,
							RoleSetting = apppermissionid,
							InstalledAppId = installedappid,
							ExecutionTypeId = (int)obj.ExecutionType,
							FlatTableName = obj.FlatTableName,
							RemoteId = obj.RemoteId
						};

						// Providers are matched by UniqueId. A match supplies the existing id, so
						// the save updates that provider.
						var portabilityProviderInfo = await GetPortabilityProviderAsync(srequest, obj.UniqueId.ToString());
						if (portabilityProviderInfo.Result != null) {
							providerReq.PortabilityProviderId = portabilityProviderInfo.Result.PortabilityProviderId;
						}

						///ConnectedForm object
						var connectedForms = new List<Requests.ConnectedForm>();
						foreach (var connectedForm in obj.ConnectedForms) {
							var formInfo = await _formManager.GetFormAsync(srequest, connectedForm.FormUniqueId.ToString());
							// A missing connected form stops the whole import, including providers
							// already saved earlier in this loop.
							if (formInfo.Result == null) {
								if (requestTrans.Result.StartedLocal)
									await request.RollbackTransactionAsync();
								return Ellano.Platform.Data.ActionResponse<List<string>>.CreateErrorResponse("Failed", connectedForm.FormName + " - Connected form is not found");
							}
							var connectedFormReq = new Requests.ConnectedForm {
								ConnectedFormId = 0,
								FormId = formInfo.Result.FormId,
								PortabilityProviderId = 0,
								Index = connectedForm.Index
							};
							// Existing connected-form rows are only searched for when the provider
							// already exists. For a new provider every connected form is inserted
							// with id 0.
							if (portabilityProviderInfo.Result != null) {
								connectedFormReq.PortabilityProviderId = portabilityProviderInfo.Result.PortabilityProviderId;
								var exp = srequest.Filter();
								// The conditions are added with &= to the request's current
								// filter, so each lookup narrows whatever filter srequest already
								// holds.
								exp &= Exp.Eq(Infos.ConnectedForm.Property.FormId.ToString(), formInfo.Result.FormId);
								exp &= Exp.Eq(Infos.ConnectedForm.Property.PortabilityProviderId.ToString(), portabilityProviderInfo.Result.PortabilityProviderId);
								srequest.Filter(exp);
								var getConnectedFormInfo = await GetConnectedFormsAsync(srequest);
								// When several rows match, the first one's id is reused.
								if (getConnectedFormInfo.Result.Count > 0) {
									connectedFormReq.ConnectedFormId = getConnectedFormInfo.Result[0].ConnectedFormId;
								}
							}
							connectedForms.Add(connectedFormReq);

						}
						providerReq.ConnectedForms = connectedForms;
						//Import column object
						var importColumns = new List<Requests.ImportColumn>();
						// Unlike connected forms, a missing form or property here does not stop
						// the import. The column is skipped and a warning is added.
						foreach (var importColumn in obj.ImportColumns) {
							var formInfo = await _formManager.GetFormAsync(srequest, importColumn.FormUniqueId.ToString());
							if (formInfo.Result == null) {
								errors = errors.ToList().Concat(new List<string>() { importColumn.FormName + " - Connected form is not imported" });
							}
							else {
								var formPropertyInfo = await _formManager.GetFormPropertyByNameAsync(srequest, importColumn.FormPropertyName, formInfo.Result.FormId);
								if (formPropertyInfo.Result == null) {
									// For example, property "Amount" missing from form "Orders"
									// gives the warning "Amount form property is not there in
									// Orders selected form".
									errors = errors.ToList().Concat(new List<string>() { importColumn.FormPropertyName + " form property is not there in " + importColumn.FormName + " selected form" });
								}
								else {
									var importColumnReq = new Requests.ImportColumn {
										ImportColumnId = 0,
										FormId = formInfo.Result.FormId,
										FormPropertyId = formPropertyInfo.Result.FormPropertyId,
										ColumnName = importColumn.ColumnName,
										DefaultValue = importColumn.DefaultValue,
										IsDefault = importColumn.IsDefault,
										CustomJson = importColumn.CustomJson
									};
									// For a new provider, PortabilityProviderId is not set on the
									// column, and no existing column is searched for.
									if (portabilityProviderInfo.Result != null) {
										importColumnReq.PortabilityProviderId = portabilityProviderInfo.Result.PortabilityProviderId;
										var exp = srequest.Filter();
										exp &= Exp.Eq(Infos.ImportColumn.Property.FormId.ToString(), formInfo.Result.FormId);
										exp &= Exp.Eq(Infos.ImportColumn.Property.FormPropertyId.ToString(), formPropertyInfo.Result.FormPropertyId);
										exp &= Exp.Eq(Infos.ImportColumn.Property.PortabilityProviderId.ToString(), portabilityProviderInfo.Result.PortabilityProviderId);
										srequest.Filter(exp);
										var importColumnInfo = await GetImportColumnsAsync(srequest);
										if (importColumnInfo.Result.Count > 0) {
											importColumnReq.ImportColumnId = importColumnInfo.Result[0].ImportColumnId;

										}
									}
									importColumns.Add(importColumnReq);
								}
							}
						}
						providerReq.ImportColumns = importColumns;
						// The save uses the original action request, so it runs inside the
						// transaction opened above.
						var providerResult = await SaveAsync(request, providerReq);
						// One failed save rolls back every provider handled so far, but only when
						// the transaction started here.
						if (providerResult.Status == ResponseStatus.Failed) {
							if (requestTrans.Result.StartedLocal)
								await request.RollbackTransactionAsync();
							return Ellano.Platform.Data.ActionResponse<List<string>>.CreateErrorResponse("Failed", providerResult.Message);
						}
					}
				}
			
				if (requestTrans.Result.StartedLocal)
					await request.CommitTransactionAsync();
				// Success is reported even when warnings were collected. The caller gets the list
				// of skipped import columns.
				return Ellano.Platform.Data.ActionResponse<List<string>>.CreateSuccessResponse("Provider Import Successfully", errors.ToList());
			}
		}

		/// <summary>
		/// Exposes the method as the "importconnectedtenants" platform action with three named
		/// parameters, and logging is turned off.
		/// </summary>
		[ActionMethod(ApiName = "import excel", AppName = "platform", ParamName1 = "id",
			ParamName2 = "tenantids", ParamName3 = "isallcts",
			Description = "import excel", UniqueName = "ellano_platform_portability_importconnectedtenants", MethodName = "importconnectedtenants", ModuleName = "portability", PackageName = "ellano", EnableLog = false)]
		public async Task<Ellano.Platform.Data.ActionResponse<List<string>>> ImportConnectedTenantsAsync(ActionRequest request, long PortabilityId, string TenantIds, bool IsAllTenants, FileInfo FilePath) {
			var srequest = SelectRequest.FromRequest(request);
			// Blocks on the provider lookup to get the provider name, installed app id and
			// provider id used to register the task.
			var portabilityInfo = GetPortabilityProvider(srequest, PortabilityId).Result;
			var _reminderManager = DependencyConfig.Resolve<IReminderManager>();
			// The task request carries the caller's identity with rule actions turned off. The
			// import delegate itself still receives the original request.
			ActionRequest areq = new ActionRequest() { Identity = request.Identity, DisableRuleAction = true };
			// The reminder manager runs _ImportConnectedTenantsAsync as a task labelled with the
			// provider name followed by " import ", and the task is tied to the provider's
			// installed app id and provider id.
			await _reminderManager.RunEllanoTaskAsync(areq, portabilityInfo.PortabilityProviderName + " import ", () => _ImportConnectedTenantsAsync(request, PortabilityId, TenantIds, IsAllTenants, FilePath), true, portabilityInfo.InstalledAppId, portabilityInfo.PortabilityProviderId);
			// Returns before the import finishes, with null data. The result reaches the user only
			// through the notification.
			return Ellano.Platform.Data.ActionResponse<List<string>>.CreateSuccessResponse("You will get notification once data imported", null);		
		}
	}
}
