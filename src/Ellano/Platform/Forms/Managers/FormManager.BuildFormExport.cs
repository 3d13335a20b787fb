/*
 * Builds a portable export of one form for import elsewhere. Stored records, keyed by numeric
 * database ids, are turned into export objects keyed by unique ids and names. The form is loaded
 * first. When it is found, its action providers, sections, form properties, property settings,
 * validations and static controls are gathered into one FormExport. Role scripts are added when a
 * configuration unique id is given. Form-level validations are added last, each with its report
 * export. Every lookup is awaited one after another. A failed report export ends the whole build
 * with an error response.
 */
using System;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Apps.Managers;
using System.Collections.Generic;
using Ellano.Platform.Forms.Enums;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Managers;
using System.Xml;
using Microsoft.Extensions.Configuration;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Returns a response whose Result is the assembled FormExport. If the form is not found,
        /// the Result is a bare FormExport that can still receive form validations. IsFormDuplicate
        /// is passed only to each control provider's ExportAsync.
        /// </summary>
        public async Task<SelectResponse<FormExport>> BuildFormRequestAsync(SelectRequest sRequest, long InstalledAppId, string AppConfigurationUniqueId, long FormId, bool IsFormDuplicate)
        {
            var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            var appManager = DependencyConfig.Resolve<IAppManager>();
            var dataapiManager = DependencyConfig.Resolve<IDataApiManager>();

            var data = await GetFormAsync(sRequest, FormId);
            // The form's own installed app id overrides the argument when the form exists. The
            // argument is used only when the lookup returns no form.
            InstalledAppId = data.Result != null ? data.Result.FormInstalledAppId : InstalledAppId;
            var installedappinfo = await appManager.GetInstalledAppAsync(sRequest, InstalledAppId);
            var formRequest = new FormExport();
            var StaticControllist = new List<ControlExport>();
            var SectionList = new List<SectionExport>();
            var ActionproviderList = new List<ActionProviderExport>();

            // Action providers, sections and static controls, and the FormExport itself, are built
            // only in this branch, so a missing form leaves them out.
            if (data.Result != null)
            {
                //To get Actionprovider for import/Export
                var actionproviderinfo = await GetActionProvidersAsync(sRequest, data.Result.FormId);
                // Each action provider is exported with the unique id of its form action, looked
                // up by ActionProviderId. Its numeric id is not carried over.
                foreach (var actionprovider in actionproviderinfo.Result)
                {
                    //To get the ActionProviderUnique ids for import/Export
                    var formactionuniqueInfo = await GetFormActionAsync(sRequest, actionprovider.ActionProviderId);
                    var formactionuniqueid = formactionuniqueInfo.Result.UniqueId;
                    var actReq = new ActionProviderExport() { Formuniqueid = data.Result.FormUniqueId, FormActionUniqueId = formactionuniqueid, ActionProviderIndex = actionprovider.ActionProviderIndex, RemoteId = actionprovider.VersionGuid, IsActive = actionprovider.IsActive };
                    ActionproviderList.Add(actReq);
                }
                //To get Sections for Import/Export
                var Sectioninfo = await GetSectionsAsync(sRequest, data.Result.FormId);
                foreach (var section in Sectioninfo.Result)
                {
                    //To get FormProperties based on section for Import/Export
                    var FormPropertiesinfo = await GetFormPropertiesAsync(sRequest, FormId, section.SectionId);
                    var FormPropertiesList = new List<FormPropertyExport>();
                    foreach (var formResult in FormPropertiesinfo.Result)
                    {
                        var PropertySettingsList = new List<PropertySettingExport>();
                        var ValidationList = new List<ValidationExport>();

                        // Properties with HTML text pass it through the export provider named by
                        // the control's Assembly value. Reflection creates a
                        // Providers.FormProperty from that type name. A null or empty result keeps
                        // the stored text. The new text is written onto formResult, so it is what
                        // the FormPropertyExport below copies.
                        if (formResult.PropertyHtmlText != null)
                        {
                            var controlinfo = await GetControlAsync(sRequest, formResult.ControlUniqueId);
                            string controlClassname = controlinfo.Result.Assembly;
                            if (!string.IsNullOrEmpty(controlinfo.Result.Assembly))
                            {
                                Providers.FormProperty providerObj = reflectionHelper.Create<Providers.FormProperty>(controlClassname);
                                string controlResult = await providerObj.ExportAsync(sRequest, formResult.PropertyHtmlText, IsFormDuplicate);
                                if (!string.IsNullOrEmpty(controlResult))
                                {
                                    formResult.PropertyHtmlText = controlResult;
                                }
                            }
                        }
                        //To get PropertySettings based on FormPropertyid for Import/Export
                        var propertysettingsinfo = await GetPropertySettingsAsync(sRequest, formResult.FormPropertyId);
                        if (propertysettingsinfo.Result.Count > 0)
                        {
                            foreach (var prop in propertysettingsinfo.Result)
                            {
                                var formpropertyinfo = await GetFormPropertyByIdAsync(sRequest, prop.FormPropertyId, prop.FormId);
                                // FormPropertyName is taken from a fresh lookup of the setting's
                                // own form property. It is null when that lookup returns nothing.
                                var propertysettingsReq = new PropertySettingExport() { ControlPropertyName = prop.PropertyName, ControlUniqueId = prop.ControlUniqueId, ControlPropertyValue = prop.Value, FormPropertyName = formpropertyinfo.Result == null ? null : formpropertyinfo.Result.FormPropertyName, RemoteId = prop.VersionGuid };
                                PropertySettingsList.Add(propertysettingsReq);
                            }
                        }
                        //To get Validations based on FormPropertyid for Import/Export
                        var validationinfo = await GetValidationsAsync(sRequest, formResult.FormPropertyId);
                        if (validationinfo.Result.Count > 0)
                        {
                            foreach (var val in validationinfo.Result)
                            {

                                // The validation is tied to its property by the owning form
                                // property's DocPropertyName, not by any id on the validation
                                // record.
                                var validationReq = new ValidationExport() { ValidationType = val.ValidationType, RegularExp = val.RegularExp, ErrorMessage = val.ErrorMessage, DocPropertyUniqueId = formResult.DocPropertyName, RemoteId = val.VersionGuid };
                                ValidationList.Add(validationReq);
                            }
                        }
                        // Stays an empty string when the property has no parent (id 0) or the
                        // parent is not found. Otherwise it holds the parent's FormPropertyName.
                        string parentFormPropertyName = "";
                        if(formResult.ParentFormPropertyId != 0)
                        {
                            var parentFormPropInfo = await GetFormPropertyAsync(sRequest, formResult.ParentFormPropertyId);
                            if(parentFormPropInfo.Result!= null)
                            {
                                parentFormPropertyName = parentFormPropInfo.Result.FormPropertyName;
                            }
                        }

                        // PropertyType is exported as its enum name string. The settings and
                        // validation lists built above are attached here.
                        var formpropreq = new FormPropertyExport() { FormUniqueId = formResult.FormUniqueId, ControlUniqueId = formResult.ControlUniqueId, DocPropertyUniqueId = formResult.DocPropertyName, RowIndex = formResult.RowIndex, PropertyWidth = formResult.Width, LabelName = formResult.LabelName, PlaceHolder = formResult.PlaceHolder, IsRequired = formResult.IsRequired, IsSwitch = formResult.IsSwitch, DoctypeUniqueId = formResult.DocTypeUniqueKey, PropertyHtmlText = formResult.PropertyHtmlText, FormPropertyName = formResult.FormPropertyName, IsUnique = formResult.IsUnique, IsStaticControl = formResult.IsStaticControl, RemoteId = formResult.VersionGuid, PropertyType = formResult.PropertyType.ToString(), ParentFormPropertyName = parentFormPropertyName, PropertySettings = PropertySettingsList, Validations = ValidationList, IsHelp = formResult.IsHelp, HelpText = formResult.HelpText, HelpDisplayType=formResult.HelpDisplayType, ValidationMessage = formResult.ValidationMessage };
                        FormPropertiesList.Add(formpropreq);
                        
                        // Static controls are also exported as ControlExport entries. No check for
                        // repeats is made, so a control used by several static properties is added
                        // once per property.
                        if (formResult.IsStaticControl)
                        {
                            var controlinfo = await GetControlAsync(sRequest, formResult.ControlUniqueId);
                            var datatypeids = new List<long>();
                            // The data type ids of the control are collected from its data type
                            // control links.
                            var dataTypeControlinfo = await docTypeManager.GetdataTypeControlsAsync(sRequest, controlinfo.Result.ControlId);
                            foreach (var dataType in dataTypeControlinfo.Result)
                            {
                                datatypeids.Add(dataType.DataTypeId);
                            }
                            var Ids = controlinfo.Result.InstalledAppIds;
                            var Installedappuniqueids = "";
                            // InstalledAppIds is a '|'-separated id list where "0" means none.
                            // Each non-empty id is replaced by that app's unique id followed by
                            // '|'. For example "3|7|" becomes "uidOf3|uidOf7|", and the empty last
                            // field is skipped. An empty string splits to one empty field and
                            // yields "".
                            if (Ids != "0")
                            {
                                var fields = Ids.Split('|');
                                for (int i = 0; i < fields.Length; i++)
                                {
                                    if (!string.IsNullOrEmpty(fields[i].ToString()))
                                    {
                                        var appinfo = await appManager.GetInstalledAppAsync(sRequest, Convert.ToInt64(fields[i]));
                                        Installedappuniqueids = Installedappuniqueids + appinfo.Result.UniqueId + "|";
                                    }
                                }
                            }
                            // The unique id is rebuilt from a fixed prefix plus ControlName rather
                            // than copied. ControlName "Grid" gives
                            // "Ellano_Platform_Forms_Forms_Control_Grid".
                            var controlReq = new ControlExport() { ControlName = controlinfo.Result.ControlName, URL = controlinfo.Result.URL, SettingJsVariableName = controlinfo.Result.SettingJsVariableName, ControlUniqueId = "Ellano_Platform_Forms_Forms_Control_" + controlinfo.Result.ControlName, JsVariableName = controlinfo.Result.JsVariableName, IsStaticControl = controlinfo.Result.IsStaticControl, RemoteId = controlinfo.Result.VersionGuid, SettingsPageUrl = controlinfo.Result.SettingsPageUrl, DataTypeIds = datatypeids, InstalledAppUniquids = Installedappuniqueids,Assembly = controlinfo.Result.Assembly };
                            StaticControllist.Add(controlReq);
                        }
                    }
                    //To get SectionProperty based on section for Static control standard property for export
                    var sectionpropinfo = await GetSectionPropertiesAsync(sRequest, data.Result.FormId, section.SectionId);
                    foreach (var sectionprop in sectionpropinfo.Result)
                    {
                        // Section properties are appended to the same list as the form properties,
                        // after them. PropertyType is set to SectionProperty so an importer can
                        // tell them apart.
                        var sectionpropReq = new FormPropertyExport() { FormUniqueId = data.Result.FormUniqueId, FormPropertyName = sectionprop.SectionPropertyName, SectionType = sectionprop.SectionType, RowIndex = sectionprop.RowIndex, PropertyWidth = sectionprop.Width, GroupName = sectionprop.GroupName, PropertyType = PropertyType.SectionProperty.ToString(), RemoteId = sectionprop.VersionGuid, };
                        FormPropertiesList.Add(sectionpropReq);
                    }
                    // SectionType is written as its integer value, not its name.
                    var sectionreq = new SectionExport() { FormUniqueId = data.Result.FormUniqueId, SectionName = section.SectionName, SectionType = (int)section.SectionType, EnableAutoCollapse = section.EnableAutoCollapse, HideSection = section.HideSection, HyperLinkSection = section.HyperLinkSection, FormPropertiesList = FormPropertiesList,RemoteId = section.VersionGuid, ParentDivId = section.ParentDivId };
                    SectionList.Add(sectionreq);
                }
                // IsDefault, Roles, IsDefaultFormChanged and the default viewer script path and
                // variable name are fixed values, not read from the stored form.
                var FormExport = new FormExport()
                {
                    FormName = data.Result.FormName,
                    DocTypeUniqueId = data.Result.DocTypeUniqueId,
                    IsDefault = true,
                    FormUniqueId = data.Result.FormUniqueId,
                    Roles = "0",
                    AppConfigurationUniqueId = AppConfigurationUniqueId,
                    IsDefaultFormChanged = false,
                    DefaultJsUrl = "platform/forms/components/formviewer/formviewer.js",
                    FormJsVariableName = "Ellano.Platform.Forms.Components.FormViewer",
                    Sections = SectionList,
                    IsDuplicateForm = data.Result.IsDuplicateForm,
                    ActionProviders = ActionproviderList,
                    RemoteId = data.Result.VersionGuid,
                    JsUrl = data.Result.JsUrl,
                    ParentFormId = data.Result.ParentFormId,
                    FormTypeId = (FormType)Enum.Parse(typeof(FormType), data.Result.FormTypeId.ToString(), true),
                    FormAppUniqueId = installedappinfo.Result == null ? "" : installedappinfo.Result.UniqueId,
                    Controls = StaticControllist,
                    JsText = data.Result.JsText,
                    TemplateText = data.Result.TemplateText,
                    EditFormName = data.Result.EditFormName,
                    SuccessMessage = data.Result.SuccessMessage,
                    EditFormSuccessMessage = data.Result.EditFormSuccessMessage,
                    OnSuccessFunction = data.Result.OnSuccessFunction
                };
                formRequest = FormExport;
                
            }
            // Role scripts are exported only when a configuration unique id is given and the form
            // is found. The form is reloaded by its unique id to get its FormId.
            if (!string.IsNullOrEmpty(AppConfigurationUniqueId) && data.Result != null)
            {
                //To get formroles based on installedapp,configuration and form for import/Export
                var appconfigurationinfo = await appManager.GetConfigurationAsync(sRequest, AppConfigurationUniqueId);
                // The form is reloaded by its unique id only to get the FormId used for the role
                // lookup.
                var forminfo = await GetFormAsync(sRequest, data.Result.FormUniqueId);
                // Roles are selected by both the configuration's numeric id and the form, so only
                // scripts for that configuration are exported.
                var formroleinfo = await GetFormRolesAsync(sRequest, appconfigurationinfo.Result.AppConfigurationId, forminfo.Result.FormId);
                var identitymanager = DependencyConfig.Resolve<IIdentityManager>();
                foreach (var item in formroleinfo.Result)
                {
                    var formroleRequest = new FormRoleExport();
                    formroleRequest.AppConfigurationUniqueId = AppConfigurationUniqueId;
                    formroleRequest.FormUniqueId = data.Result.FormUniqueId;
                    formroleRequest.JsText = item.JsText;
                    formroleRequest.RemoteId = item.VersionGuid;
                    // RoleId 0 stands for a script that applies to every role. It is exported as
                    // "All" with no internal role fields. Other ids are resolved to names through
                    // the identity manager.
                    if (item.RoleId != 0)
                    {
                        var roleinfo = await identitymanager.GetRoleAsync(sRequest, item.RoleId);
                        formroleRequest.RoleName = roleinfo.Result.RoleName;
                        formroleRequest.InternalRoleId = roleinfo.Result.InternalRoleId;
                        formroleRequest.InternalRoleName = roleinfo.Result.InternalRoleName;
                    }
                    else
                    {
                        formroleRequest.RoleName = "All";
                    }
                    // The list is created on the first role, so a form with no role scripts keeps
                    // whatever FormRoles the FormExport starts with.
                    if (formRequest.FormRoles == null)
                    {
                        formRequest.FormRoles = new List<FormRoleExport>();
                    }
                    formRequest.FormRoles.Add(formroleRequest);
                }
            }
            //To get formvalidation based on form for import/Export
            var Formvalidation = await GetFormValidationsAsync(sRequest, FormId);
            if (Formvalidation.Result != null)
            {
                var FormValidationList = new List<FormValidationExport>();
                foreach (var validation in Formvalidation.Result)
                {
                    var validationsetting = new List<ValidationSettingExport>();
                    // Starts as an empty response, so ReportUniqueId below is null when there is
                    // no report (ReportId 0) or the report lookup returns no Result.
                    var Reportinfo = new SelectResponse<Analytics.Infos.Report>();
                    if (validation.ReportId != 0)
                    {
                        Reportinfo = await reportManager.GetReportAsync(sRequest, validation.ReportId);
                    }
                    var reportreq = new Analytics.Providers.Report();
                    if (validation.ReportId != 0)
                    {
                        // The report is fully exported and embedded in the validation. A failed
                        // export stops the whole form export and returns error code "417" with the
                        // report's message appended.
                        var _reportreq = await reportManager.ExportReportAsync(sRequest, validation.ReportId, null);
                        if (_reportreq.Status == ResponseStatus.Failed)
                        {
                            return SelectResponse<FormExport>.CreateErrorResponse("417", "Report Export Failed :-" + _reportreq.Message);
                        }
                        else
                        {
                            reportreq = _reportreq.Result;
                        }
                    }
                    // As with the report, an empty response leaves MethodProviderUniqueId null
                    // when no method provider is set.
                    var methodproviderinfo = new SelectResponse<DataSources.Infos.MethodProvider>();
                    if (validation.MethodProviderId != 0)
                    {
                        methodproviderinfo = await dataapiManager.GetMethodProviderAsync(sRequest, validation.MethodProviderId);
                    }

                    // FormIds is a '|'-separated list of form ids. Each non-empty entry is
                    // replaced by that form's unique id plus '|'. For example "12|15" gives
                    // "uidOf12|uidOf15|". Unlike InstalledAppIds, "0" is not treated specially
                    // here.
                    var Ids = validation.FormIds;
                    var Formuniqueids = "";
                    var fields = Ids.Split('|');
                    for (int i = 0; i < fields.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(fields[i].ToString()))
                        {
                            var forminfo = await GetFormAsync(sRequest, Convert.ToInt64(fields[i]));
                            Formuniqueids = Formuniqueids + forminfo.Result.FormUniqueId + "|";
                        }
                    }
                    var ValidationSettings = await GetValidationSettingsAsync(sRequest, validation.FormValidationId);
                    foreach (var validationSetting in ValidationSettings.Result)
                    {
                        // Each side of a setting may point at a property on some form. The form's
                        // unique id is exported so the property name can be resolved on import. It
                        // stays empty when the property id is 0 or not found.
                        string FormUniqueId = "";
                        string FormUniqueId2 = "";
                        if (validationSetting.FormPropertyId != 0)
                        {
                            var formPropertyinfo = await GetFormPropertyAsync(sRequest, validationSetting.FormPropertyId);
                            if (formPropertyinfo.Result != null)
                                FormUniqueId = formPropertyinfo.Result.FormUniqueId;
                        }
                        if (validationSetting.FormPropertyId2 != 0)
                        {
                            var formPropertyinfo = await GetFormPropertyAsync(sRequest, validationSetting.FormPropertyId2);
                            if (formPropertyinfo.Result != null)
                                FormUniqueId2 = formPropertyinfo.Result.FormUniqueId;
                        }
                        // The property references are exported by name (FormPropertyName and
                        // FormPropertyName2), paired with the unique ids of their forms found
                        // above.
                        var validationSettingReq = new ValidationSettingExport() { FormValidationName = validation.FormValidationName, ExecutionTypeId = validationSetting.ExecutionTypeId, InfoPropertyName = validationSetting.InfoPropertyName, FormPropertyUniqueId = validationSetting.FormPropertyName, FormUniqueId = FormUniqueId, FormPropertyUniqueId2 = validationSetting.FormPropertyName2, FormUniqueId2 = FormUniqueId2, ExpOperator = validationSetting.ExpOperator, ReportColumnUniqueId = validationSetting.ReportColumnName, ErrorMessage = validationSetting.ErrorMessage, ValidationText = validationSetting.ValidationText, RemoteId = validationSetting.VersionGuid };
                        validationsetting.Add(validationSettingReq);
                    }
                    var formvalidationReq = new FormValidationExport() { FormValidationName = validation.FormValidationName, ReportUniqueId = Reportinfo.Result == null ? null : Reportinfo.Result.UniqueId, ErrorMessage = validation.ErrorMessage, ExecutionTypeId = validation.ExecutionTypeId, FormTypeId = validation.FormTypeId, StaticFilter = validation.StaticFilter, SystemName = validation.SystemName, ValidationTypeId = validation.ValidationTypeId, MethodProviderUniqueId = methodproviderinfo.Result == null ? null : methodproviderinfo.Result.UniqueId, MethodName = validation.MethodName, Parameters = validation.Parameters, FormUniqueIds = Formuniqueids, ValidationSettings = validationsetting, ReportRequest = reportreq,RemoteId = validation.VersionGuid };

                    FormValidationList.Add(formvalidationReq);
                }
                formRequest.FormValidation = FormValidationList;
            }
            // The success response carries only the Result. The error path above is the only other
            // return.
            var formdata = new SelectResponse<FormExport>();
            formdata.Result = formRequest;
            return formdata;
        }
    }
}
