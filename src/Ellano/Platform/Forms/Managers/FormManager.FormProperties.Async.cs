/*
 * Fills in system columns for a form record, substitutes typed defaults for empty values, and
 * saves or deletes form property definitions and their control settings.
 * AssignDefaultPropertiesAsync adds status, audit, tenant, owner, app, remote and partition
 * entries to a parameter dictionary, preferring a value already in parameters, then one in
 * objDict, then a fixed fallback. The save and delete methods open a transaction through the
 * request, commit or roll back only when that transaction was started locally, and wrap outcomes
 * in ActionResponse objects using code "417" for failures. SavePropertySettingsAsync writes a
 * whole list inside one transaction and reads each saved setting back.
 */
using Ellano.Data.Enums;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Data.Common;
using Task = System.Threading.Tasks.Task;
using System.Threading.Tasks;
using Ellano.Platform.DataSources.Attributes;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;
using PropertySetting = Ellano.Platform.Forms.Infos.PropertySetting;
using DataType = Ellano.Data.Enums.DataType;

namespace Ellano.Platform.Forms.Managers
{
    partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Mutates and returns the same parameters dictionary. Keys added with Add, such as
        /// createdby, tenantid or ownerid, must not already be present or Dictionary.Add throws
        /// ArgumentException, so callers pass a dictionary without these system keys.
        /// </summary>
        private async System.Threading.Tasks.Task<Dictionary<string, object>> AssignDefaultPropertiesAsync(SelectRequest srequest, Dictionary<string, object> parameters,long InstalledAppId, bool EnablePartition, string PartitionColumn, IDictionary<string, object> objDict)
        {

            IPartitionManager partitionManager = DependencyConfig.Resolve<IPartitionManager>();

            // Fallback status when neither parameters nor objDict supply one.
            var status = 1;
            // statusid precedence: an existing parameter wins, then objDict parsed through
            // ToString and Convert.ToInt32, else 1; for example objDict["statusid"] = "3" gives 3.
            if (parameters.ContainsKey("statusid") == false)
            {
                if (objDict.ContainsKey("statusid"))
                    parameters.Add("statusid", Convert.ToInt32(objDict["statusid"].ToString()));
                else
                    parameters.Add("statusid", status);
            }
            // Audit, location, source and device columns are seeded as empty strings; nothing in
            // this method fills them with real values.
            parameters.Add("createdby", "");
            parameters.Add("createddate", "");

            parameters.Add("latid", "");
            parameters.Add("lngid", "");
            parameters.Add("sourceid", "");
            // versionguid is copied from objDict only when parameters lacks it, and the next line
            // falls back to an empty string so the key always exists afterwards.
            if (objDict.ContainsKey("versionguid") && parameters.ContainsKey("versionguid") == false) parameters.Add("versionguid", objDict["versionguid"]);
            if (parameters.ContainsKey("versionguid") == false) parameters.Add("versionguid", "");

            parameters.Add("lastupdatedby", "");
            parameters.Add("lastupdateddate", "");
            //Assign temporary value for Tenant id
            parameters.Add("tenantid", "0");
            parameters.Add("deviceid", "");

            // Same precedence as statusid: existing parameter, then objDict converted with
            // Convert.ToInt64, then the InstalledAppId argument.
            if (parameters.ContainsKey("installedappid") == false)
            {
                if (objDict.ContainsKey("installedappid"))
                    parameters.Add("installedappid", Convert.ToInt64(objDict["installedappid"].ToString()));
                else
                    parameters.Add("installedappid", InstalledAppId); //Assign own AppId as installedAppid here.
            }
            parameters.Add("ownerid", 0);

            // When objDict has remoteid, the indexer overwrites any existing entry and a null
            // becomes an empty string; otherwise Add inserts the integer 0, which throws if
            // parameters already holds remoteid.
            if (objDict.ContainsKey("remoteid"))
                parameters["remoteid"] = objDict["remoteid"] != null ? objDict["remoteid"].ToString() : "";
            else
                parameters.Add("remoteid", 0);

            // Partitioning applies only when enabled and a column is named. objDict must then
            // contain that column, or the indexer throws KeyNotFoundException, and its text must
            // parse as a DateTime.
            if (EnablePartition == true && string.IsNullOrEmpty(PartitionColumn) == false)
            {
                var PartitionDate = Convert.ToDateTime(Convert.ChangeType(objDict[PartitionColumn].ToString(), Type.GetType("System.DateTime")));
                // When no partition matches the date, Result is null and partitionid is left as it
                // was, or stays absent.
                var partResult = await partitionManager.GetPartitionByPartitionDateAsync(srequest, PartitionDate);
                if (partResult.Result != null)
                {
                    if (parameters.ContainsKey("partitionid"))
                        parameters["partitionid"] = partResult.Result.PartitionId;
                    else
                        parameters.Add("partitionid", partResult.Result.PartitionId);
                }
            }
            return parameters;
        }


        /// <summary>
        /// Value goes through dynamic dispatch to string.IsNullOrEmpty, so it is expected to be a
        /// string or null. Empty values get a default chosen by comparing DataTypeName with enum
        /// names: Int or Decimal give "0", Boolean gives the bool false rather than a string,
        /// DateTime or Date give "1901-01-01", Float gives "0.0". Other types, and non-empty
        /// values, come back unchanged. Nothing is awaited, so the task completes synchronously.
        /// </summary>
        public async Task<object> SetDefaultTypeValuesToFormPropertiesAsync(SelectRequest srequest, SimpleFormProperty formproperty, object Value)
        {
            if (string.IsNullOrEmpty((dynamic)Value))
            {
                if (formproperty.DataTypeName == DataType.Int.ToString() || formproperty.DataTypeName == DataType.Decimal.ToString())
                    Value = "0";
                else if (formproperty.DataTypeName == DataType.Boolean.ToString())
                {
                    Value = false;
                }
                else if (formproperty.DataTypeName == DataType.DateTime.ToString() || formproperty.DataTypeName == DataType.Date.ToString())
                {
                    Value = "1901-01-01";
                }
                else if (formproperty.DataTypeName == DataType.Float.ToString())
                    Value = "0.0";
            }
            return Value;
        }

        /// <summary>
        /// Validates the request object, loads or creates the entity, copies every field across,
        /// saves, and returns only the new or existing id in a FormProperty.
        /// </summary>
        [ActionMethodAttribute(ApiName = "save formproperty", AppName = "platform", Description = "save formproperty", UniqueName = "ellano_platform_forms_saveformproperty", MethodName = "SaveFormProperty", ModuleName = "forms", PackageName = "ellano")]
        public async System.Threading.Tasks.Task<ActionResponse<FormProperty>> SaveFormPropertyAsync(ActionRequest request, Forms.Requests.FormProperty obj)
        {
            FormPropertyEntity entity = null;
            // An id of 0 means insert; any other value is loaded from the repository and updated.
            long FormPropertyId = obj.FormPropertyId;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    var validateResult = await obj.ValidateAsync(request);
                    // Returning here leaves the using block, which disposes the transaction
                    // without an explicit commit.
                    if (validateResult.Status == ResponseStatus.Error)
                        return ActionResponse<FormProperty>.CreateErrorResponse("417", validateResult.Code);

                    if (FormPropertyId == 0)
                    {
                        entity = new FormPropertyEntity();
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        // The lookup reuses the request's transaction and identity, so it sees
                        // uncommitted work from the same transaction.
                        var rrequest = new SelectRequest(request.Transaction) { Identity = request.Identity };

                        entity = await _repository.GetAsync<FormPropertyEntity>(rrequest, FormPropertyId);
                        // The id is taken from the loaded entity rather than from the request.
                        FormPropertyId = entity.__Id;
                    }
                    entity.__Id = FormPropertyId;
                    entity.DocPropertyId = obj.DocPropertyId;
                    entity.FormPropertyName = obj.FormPropertyName;
                    entity.FormId = obj.FormId;
                    entity.ControlId = obj.ControlId;
                    entity.FormPropertyStatusId = obj.FormPropertyStatusId;
                    entity.PropertyHtmlText = obj.PropertyHtmlText;
                    entity.RowIndex = obj.RowIndex;
                    entity.DocTypeId = obj.DocTypeId;
                    entity.Width = obj.PropertyWidth;
                    entity.PlaceHolder = obj.PlaceHolder;
                    entity.LabelName = obj.LabelName;
                    entity.IsRequired = obj.IsRequired;
                    entity.IsSwitch = obj.IsSwitch;
                    entity.DocTypeId = obj.DocTypeId;
                    entity.SectionId = obj.SectionId;
                    entity.IncludedStages = obj.IncludedStages;
                    entity.ExcludedStages = obj.ExcludedStages;
                    entity.IncludedRoles = obj.IncludedRoles;
                    entity.ExcludedRoles = obj.ExcludedRoles;
                    entity.PropertyType = Convert.ToInt32(obj.PropertyTypeId);
                    entity.ParentFormPropertyId = obj.ParentFormPropertyId;
                    entity.IsHelp = obj.IsHelp;
                    entity.HelpText = obj.HelpText;
                    entity.HelpDisplayType = obj.HelpDisplayType;
                    entity.ValidationMessage = obj.ValidationMessage;
                    // RemoteId is written only when supplied, so an update with an empty RemoteId
                    // keeps the stored value.
                    if (string.IsNullOrEmpty(obj.RemoteId) == false)
                    {
                        entity.remoteid = obj.RemoteId;
                    }
                    var result = await _repository.SaveAsync<FormPropertyEntity>(request, entity);
                    if (result.Status == ResponseStatus.Success)
                    {
                        FormProperty formPropResult = new FormProperty();
                        formPropResult.FormPropertyId = result.Result.__Id;
                        // Commit or rollback happens only when this call opened the transaction;
                        // when an outer caller owns it, that caller decides.
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();
                        return ActionResponse<FormProperty>.CreateSuccessResponse("FormProperties Saved Successfuly", formPropResult);
                    }
                    else
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<FormProperty>.CreateErrorResponse("417", "Failed");
                    }
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    // The error code is built from the class name, method name and exception
                    // message.
                    return ActionResponse<FormProperty>.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
        }


        /// <summary>
        /// Saves each setting in order within one transaction and returns the re-read settings. An
        /// empty list commits nothing and returns a success with an empty list.
        /// </summary>
        public async Task<ActionResponse<List<PropertySetting>>> SavePropertySettingsAsync(ActionRequest request, List<Forms.Requests.PropertySetting> reqobject)
        {
            PropertySettingEntity entity = null;
            List<PropertySetting> info = new List<PropertySetting>();

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    // Built once and reused for every read-back after a save.
                    SelectRequest srequest = SelectRequest.FromRequest(request);

                    foreach (var obj in reqobject)
                    {

                        // An id of 0 inserts a new setting; other ids are loaded for update.
                        if (obj.PropertySettingId == 0)
                        {
                            entity = new PropertySettingEntity();
                            entity.__IsNewEntity = true;
                        }
                        else
                        {
                            var rrequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                            entity = await _repository.GetAsync<PropertySettingEntity>(rrequest, obj.PropertySettingId);
                            // If the id is not found, the row is inserted instead, and
                            // obj.PropertySettingId is reset to 0 so the assigned __Id is 0 as
                            // well.
                            if (entity == null)
                            {
                                entity = new PropertySettingEntity();
                                entity.__IsNewEntity = true;
                                obj.PropertySettingId = 0;
                            }
                            else
                            {
                                // Set explicitly so a loaded entity is treated as an update by
                                // SaveAsync.
                                entity.__IsNewEntity = false;
                            }
                        }
                        entity.__Id = obj.PropertySettingId;
                        entity.FormPropertyId = obj.FormPropertyId;
                        entity.ControlPropertyId = obj.ControlPropertyId;
                        entity.Value = obj.ControlPropertyValue;
                        if (string.IsNullOrEmpty(obj.RemoteId) == false)
                        {
                            entity.remoteid = obj.RemoteId;
                        }
                        var result = await _repository.SaveAsync<PropertySettingEntity>(request, entity);
                        if (result.Status == ResponseStatus.Success)
                        {
                            entity = result.Result;
                            // Each saved row is read back by its id; a setting that cannot be read
                            // is skipped, so the returned list can be shorter than reqobject.
                            var data = await GetPropertySettingAsync(srequest, entity.__Id);
                            if (data.Result != null)
                            {
                                info.Add(data.Result);
                            }
                        }
                        else
                        {
                            // The first failed save ends the loop and rolls back the batch when
                            // the transaction is local, discarding earlier saves from this call.
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<List<PropertySetting>>.CreateErrorResponse("417", "Failed");
                        }
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<List<PropertySetting>>.CreateSuccessResponse("PropertySettings Saved Successfuly", info);
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<List<PropertySetting>>.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
        }



        /// <summary>
        /// Looks up the form property by document property and form, then deletes it by its
        /// FormPropertyId. No catch block is present, so exceptions from the lookup or delete
        /// propagate to the caller.
        /// </summary>
        [ActionMethodAttribute(ApiName = "delete formproperty", AppName = "platform", Description = "delete formproperty", UniqueName = "ellano_platform_forms_deleteformproperty", MethodName = "formproperties", ModuleName = "forms", PackageName = "ellano", ParamName1 = "docpropertyid", ParamName2 = "formid")]
        public async System.Threading.Tasks.Task<ActionResponse<FormProperty>> DeleteFormPropertyAsync(ActionRequest request, long DocPropertyId, long FormId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest( request);

                // FormPropertyinfo.Result must be non-null here, because its FormPropertyId is
                // read on the next line.
                var FormPropertyinfo = await GetFormPropertyAsync(srequest, DocPropertyId, FormId);

                var reqResult = await _repository.DeleteAsync<FormPropertyEntity>(request, FormPropertyinfo.Result.FormPropertyId);
                // Only an Error status counts as failure; any other status goes on to commit.
                if (reqResult.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<FormProperty>.CreateErrorResponse("417", "Failed");
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            // Success carries no payload, only the message "success".
            return ActionResponse<FormProperty>.CreateSuccessResponse("success", null);
        }
    }
}
