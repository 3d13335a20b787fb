/*
 * Writes UI control definitions, their default property values and their links to data types into
 * the repository. The input is either every IControl class found by reflection
 * (RefreshControlsAsync) or one control sent in a request (SaveControlsAsync). Both use the same
 * upsert pattern: look a row up by a natural key, load the full entity by id when found, copy the
 * new values onto it and save, so an existing row keeps its id. The control row is saved first,
 * because property and data type rows take the control's __Id as their ControlId. All writes run
 * inside a request transaction that is committed only when the method itself opened it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Core;
using Ellano.Data;
using Ellano.Platform.Analytics;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Requests;
using Ellano.Platform.Objects;
using Ellano.Platform.Objects.Forms.Requests;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano;
using System.Dynamic;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Common.Managers;
using System.Text.Json;
using Newtonsoft.Json;
using Ellano.Platform.Apps.Infos;
namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager
    {

        #region control methods

        /// <summary>
        /// Refreshes data types, then upserts every IControl class found by reflection. Nothing is
        /// deleted, so controls, properties or data type links that no provider lists any more stay
        /// in place.
        /// </summary>
        [ActionMethodAttribute(ApiName = "refresh controls", AppName = "platform", Description = "refresh controls", UniqueName = "ellano_platform_forms_refreshcontrols", MethodName = "refreshcontrols", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse> RefreshControlsAsync(ActionRequest request)
        {
            IDocTypeManager doctypemanager = DependencyConfig.Resolve<IDocTypeManager>();
            // Runs before the transaction below is opened, so the data types that the link step
            // looks up are refreshed first.
            await doctypemanager.RefreshDataTypesAsync( request);
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                IEnumerable<Type> ControlProviders = reflectionHelper.FindClassesOfType<IControl>(false);
                foreach (var provider in ControlProviders)
                {
                    // The true argument lets Activator use a non-public parameterless constructor.
                    // A provider type without a parameterless constructor throws here.
                    IControl ControlProvider = (IControl)Activator.CreateInstance(provider, true);
                    // A fresh SelectRequest is built for each provider and reused for every lookup
                    // of that control.
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    // The control is matched by the provider's UniqueKey as a string, so the key,
                    // not the name, decides which row is updated.
                    var Info = await GetControlAsync(srequest, ControlProvider.UniqueKey.ToString());
                    long ControlId = 0;
                    ControlEntity Entity;
                    if (Info.Result == null)
                    {
                        Entity = new ControlEntity() { __IsNewEntity = true };
                    }
                    else
                    {
                        // Clears the filter on the shared srequest before the full entity is
                        // fetched by id.
                        srequest.Filter(null);
                        Entity = await _repository.GetAsync<ControlEntity>(srequest, Info.Result.ControlId);
                        // Keeping the stored id makes the save below update the existing row. For
                        // a new control, ControlId stays 0.
                        ControlId = Entity.__Id;
                        Entity.__IsNewEntity = false;
                    }
                    Entity.__Id = ControlId;
                    Entity.ControlName = ControlProvider.ControlName;
                    Entity.ControlUniqueId = ControlProvider.UniqueKey.ToString();
                    Entity.URL = ControlProvider.URL;
                    Entity.SettingsPageUrl = ControlProvider.SettingsPageUrl;
                    Entity.JsVariableName = ControlProvider.JsVariableName;
                    Entity.IsStaticControl = ControlProvider.IsStaticControl;
                    Entity.SettingJsVariableName = ControlProvider.SettingJsVariableName;
                    Entity.Assembly = ControlProvider.ControlAssembly;
                    // Static controls get "0" as their installed app list. Any other control
                    // keeps its stored list.
                    Entity.InstalledAppIds = ControlProvider.IsStaticControl ? "0" : Entity.InstalledAppIds;
                    Entity.ControlJson = ControlProvider.ControlJson;
                    await _repository.SaveAsync(request, Entity);

                    // Property rows are matched by control id and property name. Properties the
                    // provider no longer lists are kept.
                    List<ControlProperties> ControlsList = ControlProvider.ControlProperties;
                    if (ControlsList != null)
                    {
                        foreach (var Cproviders in ControlsList)
                        {
                            // Entity.__Id is read after the save above, so property rows of a new
                            // control point at the row just stored.
                            var infos = await GetControlPropertyAsync(srequest, Entity.__Id, Cproviders.PropertyName);
                            long ControlPropertyId = 0;
                            ControlPropertyEntity Entitys;
                            if (infos.Result == null)
                            {
                                Entitys = new ControlPropertyEntity() { __IsNewEntity = true };
                            }
                            else
                            {
                                srequest.Filter(null);
                                Entitys = await _repository.GetAsync<ControlPropertyEntity>(srequest, infos.Result.ControlPropertyId);
                                ControlPropertyId = Entitys.__Id;
                            }
                            // Only PropertyName and DefaultValue come from the provider. A matched
                            // row keeps its id and is therefore updated.
                            Entitys.__Id = ControlPropertyId;
                            Entitys.ControlId = Entity.__Id;
                            Entitys.PropertyName = Cproviders.PropertyName;
                            Entitys.DefaultValue = Cproviders.DefaultValue;
                            await _repository.SaveAsync(request, Entitys);
                        }
                    }

                    // Each listed id must name an existing data type, because the data type's
                    // Result is used directly on the next lines.
                    List<int> datatypeids = ControlProvider.DataTypeIds;
                    if (datatypeids != null)
                    {
                        foreach (var datatype in datatypeids)
                        {
                            srequest.Filter(null);
                            var datatypeinfo = await doctypemanager.GetDataTypeAsync(srequest, datatype);
                            // Links are matched by the pair of data type id and control id, so
                            // each pair keeps one row and a repeated refresh updates it instead of
                            // adding another.
                            var datatypecontrolinfo = await doctypemanager.GetDataTypeControlAsync(srequest, datatypeinfo.Result.DataTypeId, Entity.__Id);
                            long DataTypeControlId = 0;
                            DataTypeControlsEntity dcEntity;
                            if (datatypecontrolinfo.Result == null)
                            {
                                dcEntity = new DataTypeControlsEntity() { __IsNewEntity = true };
                            }
                            else
                            {
                                srequest.Filter(null);
                                dcEntity = await _repository.GetAsync<DataTypeControlsEntity>(srequest, datatypecontrolinfo.Result.DataTypeControlId);
                                DataTypeControlId = dcEntity.__Id;
                            }
                            dcEntity.__Id = DataTypeControlId;
                            dcEntity.ControlId = Entity.__Id;
                            dcEntity.DataTypeId = datatypeinfo.Result.DataTypeId;
                            await _repository.SaveAsync(request, dcEntity);
                        }
                    }
                }

                // Commits only when this method opened the transaction. When the caller already
                // had one open, the commit is left to the caller. An exception before this line
                // skips the commit.
                if (requestTrans.StartedLocal)
                     await request.CommitTransactionAsync();
            }
            return ActionResponse.CreateSuccessResponse("Updated successfully");
        }

        /// <summary>
        /// Upserts one control sent by a client, with its properties and data type links, saving
        /// them in the same order as the refresh.
        /// </summary>
        [ActionMethodAttribute(ApiName = "save controls", AppName = "platform", Description = "save controls", UniqueName = "ellano_platform_forms_savecontrols", MethodName = "controls", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse> SaveControlsAsync(ActionRequest request, Ellano.Platform.Objects.Forms.Requests.Control obj)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                IDocTypeManager docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
                SelectRequest srequest = SelectRequest.FromRequest(request);

                // Starting from an empty response means a ControlId of 0 skips the lookup and
                // falls through to the insert branch.
                SelectResponse<Ellano.Platform.Forms.Infos.Control> Info = new Ellano.Platform.Data.SelectResponse<Ellano.Platform.Forms.Infos.Control>();

                if (obj.ControlId != 0)
                {
                    // An id that matches no row also leads to an insert, which gets a new id
                    // rather than the one that was sent.
                    Info = await GetControlAsync(srequest, obj.ControlId);
                }

                long ControlId = 0;
                ControlEntity Entity = new ControlEntity();

                if (Info.Result == null)
                {
                    Entity.__IsNewEntity = true;
                }
                else
                {
                    srequest.Filter(null);
                    Entity = await _repository.GetAsync<ControlEntity>(srequest, Info.Result.ControlId);
                    // Reusing the stored id turns the save below into an update of that row.
                    ControlId = Entity.__Id;
                }
                // A static control gets a unique id built from its name, replacing any value sent.
                // For example, "Grid" becomes "Ellano_Platform_Forms_Forms_Control_Grid".
                // Renaming a static control therefore changes its unique id.
                if (obj.IsStaticControl) obj.ControlUniqueId = "Ellano_Platform_Forms_Forms_Control_" + obj.ControlName;
                Entity.__Id = ControlId;
                Entity.ControlName = obj.ControlName;
                Entity.ControlUniqueId = obj.ControlUniqueId.ToString();
                Entity.URL = obj.URL;
                Entity.SettingsPageUrl = obj.SettingsPageUrl;
                Entity.JsVariableName = obj.JsVariableName;
                Entity.IsStaticControl = obj.IsStaticControl;
                Entity.SettingJsVariableName = obj.SettingJsVariableName;
                Entity.Assembly = obj.Assembly;
                // The installed app list is taken from the request as sent, for static controls
                // too, unlike the refresh, which writes "0" for them.
                Entity.InstalledAppIds = obj.InstalledAppIds;
                Entity.ControlJson = obj.ControlJson;
                // RemoteId is written only when it is non-empty, so an update sent without one
                // keeps the stored value.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                {
                    Entity.remoteid = obj.RemoteId;
                }

                await _repository.SaveAsync(request, Entity);

                // Properties are upserted by control id and property name, using the control id as
                // read after the save above. Properties left out of the request are not removed.
                List<Ellano.Platform.Forms.Requests.ControlProperty> ControlsList = obj.ControlProperties;
                if (ControlsList != null)
                {
                    foreach (var Cproviders in ControlsList)
                    {
                        var infos = await GetControlPropertyAsync(srequest, Entity.__Id, Cproviders.PropertyName);
                        long ControlPropertyId = 0;
                        ControlPropertyEntity Entitys = new ControlPropertyEntity();

                        if (infos.Result == null)
                        {
                            Entitys.__IsNewEntity = true;
                        }
                        else
                        {
                            srequest.Filter(null);
                            Entitys = await _repository.GetAsync<ControlPropertyEntity>(srequest, infos.Result.ControlPropertyId);
                            ControlPropertyId = Entitys.__Id;
                        }
                        Entitys.__Id = ControlPropertyId;
                        Entitys.ControlId = Entity.__Id;
                        Entitys.PropertyName = Cproviders.PropertyName;
                        Entitys.DefaultValue = Cproviders.DefaultValue;
                        await _repository.SaveAsync(request, Entitys);
                    }
                }

                // These ids are longs. Each one must name an existing data type, because its
                // Result is read directly below.
                List<long> datatypenames = obj.DataTypeIds;
                if (datatypenames != null)
                {
                    foreach (var datatype in datatypenames)
                    {
                        srequest.Filter(null);
                        var datatypeinfo = await docTypeManager.GetDataTypeAsync(srequest, datatype);
                        // One link row is kept per pair of data type and control, so sending the
                        // same id twice updates rather than duplicates it.
                        var datatypecontrolinfo = await docTypeManager.GetDataTypeControlAsync(srequest, datatypeinfo.Result.DataTypeId, Entity.__Id);
                        long DataTypeControlId = 0;
                        DataTypeControlsEntity dcEntity = new DataTypeControlsEntity();

                        if (datatypecontrolinfo.Result == null)
                        {
                            dcEntity.__IsNewEntity = true;
                        }
                        else
                        {
                            srequest.Filter(null);
                            dcEntity = await _repository.GetAsync<DataTypeControlsEntity>(srequest, datatypecontrolinfo.Result.DataTypeControlId);
                            DataTypeControlId = dcEntity.__Id;
                        }

                        dcEntity.__Id = DataTypeControlId;
                        dcEntity.ControlId = Entity.__Id;
                        dcEntity.DataTypeId = datatypeinfo.Result.DataTypeId;
                        await _repository.SaveAsync(request, dcEntity);
                    }
                }

                // Commits only when this call opened the transaction. Otherwise the caller's
                // transaction stays open for the caller to commit.
                if (requestTrans.StartedLocal)
                     await request.CommitTransactionAsync();

                // Returned inside the using block, after the commit when this call opened the
                // transaction.
                return ActionResponse.CreateSuccessResponse("Saved Successfully");
            }
        }
        #endregion
    }
}
