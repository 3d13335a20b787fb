/*
 * Moves portability providers between environments as XML. Export turns stored providers, their
 * connected forms and their import columns into serializable objects keyed by unique ids and names
 * instead of local database ids. Import resolves those keys back to local ids and saves each
 * provider inside one transaction. BuildProviderDataAsync collects the data,
 * ExportPortabilityProviderAsync serializes it, and ExportProviderAsync wraps that result as a
 * SelectResponse. Import looks up existing providers, connected forms and import columns and
 * reuses their ids, and ImportConnectedTenantsAsync hands a tenant data import for one provider to
 * the reminder manager as a named task.
 */
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Portability.Managers;
using Ellano.Platform.Managers;
using Ellano.Data.Expressions;
using Ellano.Platform.Portability.Providers;
using System.Xml.Serialization;
using System.Xml;
using Ellano.Platform.Keys;
using Ellano.Data;
using Ellano.Platform.Reminders.Managers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Helpers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Core.Helpers.Files;
using ConnectedFormRequest = Ellano.Platform.Portability.Requests.ConnectedForm;
using ImportColumnRequest = Ellano.Platform.Portability.Requests.ImportColumn;
using PortabilityProviderRequest = Ellano.Platform.Portability.Requests.PortabilityProvider;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        /// <summary>
        /// Processes the providers in list order and stops at the first missing form, missing form
        /// property or failed save, rolling back when the transaction is its own; providers saved
        /// earlier in the same call are undone with it.
        /// </summary>
        public async Task<ActionResponse<List<string>>> ImportPortabilityProviderAsync(ActionRequest request, List<PortabilityProvider> objList)
        {
            // Declared outside the loop so the final success response can return it; it is reset
            // for each provider before the import columns are checked.
            IEnumerable<string> errors = new List<string>();
            // The transaction is begun up front, and StartedLocal is checked before every commit
            // or rollback, so when a caller already owns a transaction this method leaves the
            // commit or rollback to that caller.
            using (var requestTrans = request.BeginTransactionAsync())
            {
                if (objList.Count > 0)
                {

                    foreach (PortabilityProvider obj in objList)
                    {
                        // One select request per provider is shared by every lookup below,
                        // including the filtered connected form and import column queries.
                        SelectRequest srequest = SelectRequest.FromRequest(request);
                        IFormManager _formManager = DependencyConfig.Resolve<IFormManager>();
                        IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
                        long appid = 0;
                        long apppermissionid = 0;
                        long installedappid = 0;
                        // The app id is found through the installed app with this unique id; if
                        // none is found, appid stays 0 and the role setting is still looked up
                        // against it.
                        if (obj.AppUniqueId != null)
                        {

                            var appInfo = await _appManager.GetInstalledAppAsync(srequest, obj.AppUniqueId.ToString());
                            if (appInfo.Result != null) appid = appInfo.Result.InstalledAppId;
                            if (!string.IsNullOrEmpty(obj.RoleSetting))
                            {
                                // Export writes the role setting as the permission's system name;
                                // here it becomes the permission id within the resolved app, or
                                // stays 0 when not found.
                                var rolesetting = await _appManager.GetAppPermissionBySystemNameAsync(srequest, appid, obj.RoleSetting);
                                if (rolesetting.Result != null) apppermissionid = rolesetting.Result.AppPermissionId;
                            }
                        }
                        // Stays 0 when the provider has no installed app key or the key matches no
                        // installed app here.
                        if (obj.InstalledAppUniqueId != null)
                        {
                            var installedAppInfo = await _appManager.GetInstalledAppAsync(srequest, obj.InstalledAppUniqueId.ToString());
                            if (installedAppInfo.Result != null) installedappid = installedAppInfo.Result.InstalledAppId;
                        }


                        // Starts as a new provider (id 0); the id is replaced below when a
                        // provider with the same UniqueId already exists, so re-importing the same
                        // export reuses that row.
                        var providerReq = new PortabilityProviderRequest
                        {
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
                        var portabilityProviderInfo = await GetPortabilityProviderAsync(srequest, obj.UniqueId.ToString());
                        if (portabilityProviderInfo.Result != null)
                        {
                            providerReq.PortabilityProviderId = portabilityProviderInfo.Result.PortabilityProviderId;
                            providerReq.RemoteId = obj.RemoteId;
                        }

                        List<ConnectedFormRequest> connectedForms = new List<ConnectedFormRequest>();
                        // Connected forms are not created by import: each one must already exist
                        // locally under the same form unique id.
                        foreach (ConnectedForm connectedForm in obj.ConnectedForms)
                        {
                            var formInfo = await _formManager.GetFormAsync(srequest, connectedForm.FormUniqueId.ToString());
                            if (formInfo.Result == null)
                            {
                                // An absent form aborts the whole import at once, unlike a missing
                                // form property, which is collected below.
                                if (requestTrans.Result.StartedLocal)
                                    await request.RollbackTransactionAsync();

                                return ActionResponse<List<string>>.CreateErrorResponse("Failed", connectedForm.FormName + " - Connected form is not found");
                            }

                            // Ids stay 0 for a provider that does not exist yet; both are filled
                            // in only when the provider was found above.
                            var connectedFormReq = new ConnectedFormRequest
                            {
                                ConnectedFormId = 0,
                                FormId = formInfo.Result.FormId,
                                PortabilityProviderId = 0,
                                Index = connectedForm.Index,
                                RemoteId = connectedForm.RemoteId
                            };

                            if (portabilityProviderInfo.Result != null)
                            {
                                connectedFormReq.PortabilityProviderId = portabilityProviderInfo.Result.PortabilityProviderId;
                                // Finds an existing connected form row for this form under the
                                // existing provider, so its id is reused instead of a second row
                                // being added.
                                var exp = srequest.Filter();
                                exp &= Exp.Eq(Infos.ConnectedForm.Property.FormId.ToString(), formInfo.Result.FormId);
                                exp &= Exp.Eq(Infos.ConnectedForm.Property.PortabilityProviderId.ToString(), portabilityProviderInfo.Result.PortabilityProviderId);
                                srequest.Filter(exp);
                                var getConnectedFormInfo = await GetConnectedFormsAsync(srequest);
                                // Only the first matching row's id is taken when several match.
                                if (getConnectedFormInfo.Result.Count > 0)
                                {
                                    connectedFormReq.ConnectedFormId = getConnectedFormInfo.Result[0].ConnectedFormId;
                                }
                            }
                            connectedForms.Add(connectedFormReq);
                        }
                        providerReq.ConnectedForms = connectedForms;

                        List<ImportColumnRequest> importColumns = new List<ImportColumnRequest>();
                        // Errors are per provider: the list is reset here, so messages never carry
                        // over from an earlier provider.
                        errors = new List<string>();
                        // Each column needs its form and, within that form, a property with the
                        // exported name; a missing form aborts now, while a missing property is
                        // recorded and the column skipped so all missing properties of this
                        // provider are reported together.
                        foreach (ImportColumn importColumn in obj.ImportColumns)
                        {
                            var formInfo = await _formManager.GetFormAsync(srequest, importColumn.FormUniqueId.ToString());
                            if (formInfo.Result == null)
                            {
                                if (requestTrans.Result.StartedLocal)
                                    await request.RollbackTransactionAsync();

                                return ActionResponse<List<string>>.CreateErrorResponse("Error", importColumn.FormName + " - Connected form is not imported");
                            }
                            var formPropertyInfo = await _formManager.GetFormPropertyByNameAsync(srequest, importColumn.FormPropertyName, formInfo.Result.FormId);
                            if (formPropertyInfo.Result == null)
                            {
                                // Example message for provider Sales, form Orders, column Qty: a
                                // CR/LF followed by "Portability - Sales - Orders - Qty Not
                                // Found".
                                errors = errors.ToList().Concat(new List<string> { "\r\nPortability - " + obj.PortabilityProviderName + " - " + importColumn.FormName + " - " + importColumn.ColumnName + " Not Found" });
                                continue;
                            }
                            var importColumnReq = new ImportColumnRequest
                            {
                                ImportColumnId = 0,
                                FormId = formInfo.Result.FormId,
                                FormPropertyId = formPropertyInfo.Result.FormPropertyId,
                                ColumnName = importColumn.ColumnName,
                                DefaultValue = importColumn.DefaultValue,
                                IsDefault = importColumn.IsDefault,
                                CustomJson = importColumn.CustomJson,
                                RemoteId = importColumn.RemoteId
                            };

                            // An existing import column is matched on form, form property and
                            // provider together, and its id is reused.
                            if (portabilityProviderInfo.Result != null)
                            {
                                importColumnReq.PortabilityProviderId = portabilityProviderInfo.Result.PortabilityProviderId;
                                var exp = srequest.Filter();
                                exp &= Exp.Eq(Infos.ImportColumn.Property.FormId.ToString(), formInfo.Result.FormId);
                                exp &= Exp.Eq(Infos.ImportColumn.Property.FormPropertyId.ToString(), formPropertyInfo.Result.FormPropertyId);
                                exp &= Exp.Eq(Infos.ImportColumn.Property.PortabilityProviderId.ToString(), portabilityProviderInfo.Result.PortabilityProviderId);
                                srequest.Filter(exp);
                                var importColumnInfo = await GetImportColumnsAsync(srequest);
                                if (importColumnInfo.Result.Count > 0)
                                {
                                    importColumnReq.ImportColumnId = importColumnInfo.Result[0].ImportColumnId;
                                }
                            }

                            importColumns.Add(importColumnReq);
                        }
                        // Any missing property fails the whole import after the column loop, so
                        // the provider is not saved with only part of its columns.
                        if(errors.ToList().Count > 0)
                        {
                            if (requestTrans.Result.StartedLocal)
                                await request.RollbackTransactionAsync();

                            return ActionResponse<List<string>>.CreateErrorResponse("Error", errors);
                        }

                        providerReq.ImportColumns = importColumns;
                        // Saved with the original action request, not the select request used for
                        // the lookups above.
                        var providerResult = await SavePortabilityAsync(request, providerReq);
                        if (providerResult.Status == ResponseStatus.Failed)
                        {
                            if (requestTrans.Result.StartedLocal)
                                await request.RollbackTransactionAsync();

                            return ActionResponse<List<string>>.CreateErrorResponse("Failed", providerResult.Message);
                        }
                    }
                }

                // Commit happens once, after every provider in the list has been saved.
                if (requestTrans.Result.StartedLocal)
                    await request.CommitTransactionAsync();

                // The error list is empty here, since any provider that collected messages
                // returned earlier.
                return ActionResponse<List<string>>.CreateSuccessResponse("Portability Provider Imported Successfully", errors.ToList());

            }
        }

        /// <summary>
        /// The dynamic cast converts the object result to SelectResponse at run time; the inner
        /// method returns a SelectResponse, so the conversion succeeds.
        /// </summary>
        public async Task<SelectResponse> ExportProviderAsync(SelectRequest request, long PortabilityProviderId) => (dynamic)await ExportPortabilityProviderAsync(request, PortabilityProviderId);

        /// <summary>
        /// Serializes the providers from BuildProviderDataAsync (one, or all when the id is 0) into
        /// an XML string returned in SelectResponse.Result.
        /// </summary>
        public async Task<object> ExportPortabilityProviderAsync(SelectRequest request, long PortabilityProviderId)
        {
            List<PortabilityProvider> providers = new List<PortabilityProvider>();
            // The initial empty list is replaced by the built data.
            providers = await BuildProviderDataAsync(request, PortabilityProviderId);

            string xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                // Serializes the whole list, so the root element is the list even when only one
                // provider is exported.
                XmlSerializer serializer = new XmlSerializer(typeof(List<PortabilityProvider>));
                serializer.Serialize(stringWriter, providers);
                xmlData = stringWriter.ToString();
            }
            // StringWriter reports UTF-16, so the serializer's declaration names utf-16; removing
            // that attribute leaves a declaration with no encoding, which does not conflict with
            // however the text is later stored.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");

            XmlDocument xml = new XmlDocument();
            // Parsed back into an XmlDocument so that the string returned is the document's
            // InnerXml.
            xml.LoadXml(xmlData);

            return new SelectResponse()
            {
                Result = xml.InnerXml
            };
        }

        /// <summary>
        /// Builds the export objects, replacing each database id with a unique id or name that
        /// another environment can resolve on import; a non-zero id selects one provider and 0
        /// selects all providers the request returns.
        /// </summary>
        public async Task<List<PortabilityProvider>> BuildProviderDataAsync(SelectRequest request, long PortabilityProviderId)
        {
            IFormManager _formManager = DependencyConfig.Resolve<IFormManager>();
            List<PortabilityProvider> providers = new List<PortabilityProvider>();
            List<Infos.PortabilityProvider> providerData = new List<Infos.PortabilityProvider>();

            if (PortabilityProviderId != 0)
            {
                var providerInfo = await GetPortabilityProviderAsync(request, PortabilityProviderId);
                providerData.Add(providerInfo.Result);
            }
            else
            {
                var providerInfo = await GetPortabilityProvidersAsync(request);
                providerData = providerInfo.Result;
            }

            foreach (Infos.PortabilityProvider obj in providerData)
            {
                // Connected forms are read per provider; each keeps its form's unique id, name and
                // index, and the row's VersionGuid is carried as RemoteId.
                var connectedFormsInfo = await GetConnectedFormsAsync(request, obj.PortabilityProviderId);
                List<ConnectedForm> connectedForms = new List<ConnectedForm>();
                foreach (Infos.ConnectedForm connectedForm in connectedFormsInfo.Result)
                {
                    // The full form export is embedded in each connected form, so the XML carries
                    // the form definitions along with the provider.
                    FormExport formInfo = await _formManager.ExportFormAsync(request, 0, "", Convert.ToInt64(connectedForm.FormId));

                    ConnectedForm connectedFormReq = new ConnectedForm
                    {
                        FormUniqueId = new UniqueKey(connectedForm.FormUniqueId),
                        FormName = connectedForm.FormName,
                        Index = connectedForm.Index,
                        RemoteId = connectedForm.VersionGuid,
                        Form = formInfo
                    };
                    connectedForms.Add(connectedFormReq);
                }

                var importColumnsInfo = await GetImportColumnsAsync(request, obj.PortabilityProviderId);
                List<ImportColumn> importColumns = new List<ImportColumn>();
                foreach (Infos.ImportColumn importColumn in importColumnsInfo.Result)
                {
                    // Import columns name their form property by name rather than id; import looks
                    // that name up again within the form found by FormUniqueId.
                    var importColumnReq = new ImportColumn
                    {
                        ColumnName = importColumn.ColumnName,
                        FormPropertyName = importColumn.FormPropertyName,
                        FormUniqueId = new UniqueKey(importColumn.FormUniqueId),
                        FormName = importColumn.FormName,
                        CustomJson = importColumn.CustomJson,
                        IsDefault = importColumn.IsDefault,
                        DefaultValue = importColumn.DefaultValue,
                        RemoteId = importColumn.VersionGuid
                    };
                    importColumns.Add(importColumnReq);
                }

                IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();

                // All three lookups run even when an id is 0; the app keys below are read only
                // when the id is non-zero, and the role setting falls back to an empty string when
                // no permission is found.
                var appInfo = await _appManager.GetInstalledAppAsync(request, obj.AppId);
                var installedAppInfo = await _appManager.GetInstalledAppAsync(request, obj.InstalledAppId);
                var rolesetting = await _appManager.GetAppPermissionAsync(request, obj.RoleSetting);

                PortabilityProvider providerReq = new PortabilityProvider
                {
                    UniqueId = new UniqueKey(obj.UniqueId),
                    PortabilityProviderName = obj.PortabilityProviderName,
                    AppUniqueId = obj.AppId != 0 ? new UniqueKey(appInfo.Result.UniqueId) : null,
                    RoleSetting = rolesetting.Result != null ? rolesetting.Result.SystemName : "",
                    ConnectedForms = connectedForms,
                    ImportColumns = importColumns,
                    Description = obj.Description,
                    InstalledAppUniqueId = obj.InstalledAppId != 0 ? new UniqueKey(installedAppInfo.Result.UniqueId) : null,
                    ExecutionType = (DataSources.Enums.ExecutionType)obj.ExecutionTypeId,
                    FlatTableName = obj.FlatTableName,
                    RemoteId = obj.VersionGuid
                };
                providers.Add(providerReq);
            }

            return providers;
        }

        /// <summary>
        /// EnableLog is false for this action.
        /// </summary>
        [ActionMethodAttribute(ApiName = "import excel", AppName = "platform", ParamName1 = "id", ParamName2 = "tenantids", ParamName3 = "isallcts", Description = "import excel", UniqueName = "ellano_platform_portability_importconnectedtenants", MethodName = "importconnectedtenants", ModuleName = "portability", PackageName = "ellano", EnableLog = false)]
        public async Task<ActionResponse<List<string>>> ImportConnectedTenantsAsync(ActionRequest request, long PortabilityId, string TenantIds, bool IsAllTenants, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {

            SelectRequest srequest = SelectRequest.FromRequest(request);
            // The provider is loaded only to name the task and to pass its installed app id and
            // provider id to the reminder manager.
            var portabilityInfoRes = await GetPortabilityProviderAsync(srequest, PortabilityId);
            var portabilityInfo = portabilityInfoRes.Result;

            var _reminderManager = DependencyConfig.Resolve<IReminderManager>();
            // A separate request with the caller's identity and DisableRuleAction set is used for
            // the task call, while the import delegate itself receives the original request.
            ActionRequest areq = new ActionRequest
            {
                Identity = request.Identity,
                DisableRuleAction = true
            };

            // The task is named from the provider, for example "Sales import " for a provider
            // named Sales.
            await _reminderManager.RunEllanoTaskAsync(areq, portabilityInfo.PortabilityProviderName + " import ", () => _ImportConnectedTenantsAsync(request, PortabilityId, TenantIds, IsAllTenants, FilePath), true, portabilityInfo.InstalledAppId, portabilityInfo.PortabilityProviderId);

            // The response does not carry the import's own result; it only tells the caller that a
            // notification will follow.
            return ActionResponse<List<string>>.CreateSuccessResponse("You will get notification once data imported");
        }
    }
}
