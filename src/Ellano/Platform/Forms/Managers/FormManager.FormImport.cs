/*
 * Imports an exported form definition and saves it as a form request. The form can reuse the id of
 * the stored form with the same unique id, be saved as a copy under a "_Duplicate" name, or be
 * recreated as part of an app duplication. ImportFormAsync works in a fixed order. It saves the
 * exported controls first, then builds section and property requests that look up those controls,
 * doc types and doc properties by unique id. It then saves the form, and only after that attaches
 * form roles and replaces the form's validations, because both need the saved form's id. The
 * static AppFormUniqueIdList is shared state that is read while subform settings are rewritten to
 * point at duplicated child forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Core.Helpers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Objects.Forms.Requests;
using Ellano.Platform.Themes.Enums;
using Control = Ellano.Platform.Forms.Infos.Control;
using PropertySetting = Ellano.Platform.Forms.Requests.PropertySetting;
using Validation = Ellano.Platform.Forms.Requests.Validation;
using DocType = Ellano.Platform.Forms.Infos.DocType;
using Ellano.Platform.Analytics.Providers;
using Ellano.Dependency;
using Ellano.Platform.Managers;
using System.Xml.Linq;
using Ellano.Data.Expressions;
using SeriesSetting = Ellano.Platform.Forms.Requests.SeriesSetting;
using SubForm = Ellano.Platform.Forms.Requests.SubForm;
using FormActionProvider = Ellano.Platform.Forms.Requests.FormActionProvider;
using Report = Ellano.Platform.Analytics.Infos.Report;
namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Old-to-new form unique ids of the app being duplicated (set by the app import).
        /// </summary>
        public static List<FormRoleExport> AppFormUniqueIdList { get; set; }

        /// <summary>
        /// Forms whose unique id starts with the given one.
        /// </summary>
        public async Task<SelectResponse<List<Infos.Form>>> GetFormsByUniqueIdAsync(SelectRequest request, string FormUniqueId)
        {
            // The prefix condition is ANDed onto any filter the request already carries. With the
            // prefix "Sales_Duplicate" it matches both "Sales_Duplicate" and "Sales_Duplicate3".
            request.Filter(request.Filter() & Exp.Like(Infos.Form.Property.FormUniqueId.ToString(), FormUniqueId, Ellano.Data.Enums.SqlLikes.StartsWith));
            return await GetListAsync<Infos.Form>(request);
        }
       
        /// <summary>
        /// Import Form
        /// </summary>
        /// <param name="request">ActionRequest</param>
        /// <param name="forminfo">FormExport</param>
        /// <param name="Isduplicate">Isduplicate</param>
        /// <param name="IsAppDuplicate">IsAppDuplicate</param>
        /// <returns>ActionResponse of Form</returns>
        public async Task<ActionResponse<Infos.Form>> ImportFormAsync(ActionRequest request, FormExport forminfo,bool Isduplicate,bool IsAppDuplicate)
        {
            // Every lookup below uses this select request, which shares the caller's transaction
            // and identity, while every save uses the original action request.
            var srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            var docManager = DependencyConfig.Resolve<IDocTypeManager>();
            var _formManager = DependencyConfig.Resolve<IFormManager>();
            var appmanager = DependencyConfig.Resolve<IAppManager>();
            var dataapimanager= DependencyConfig.Resolve<IDataApiManager>();
          
            // Collects one section request per exported section, and the list becomes the Sections
            // of the form request.
            List<Requests.Section> SectionList = new List<Requests.Section>();
            // The stored form with the same unique id supplies Id, and Id scopes the section and
            // form property lookups further down.
            var formdata = await GetFormAsync(srequest, forminfo.FormUniqueId);
            long Id = formdata.Result == null ? 0 : formdata.Result.FormId;
            // Clearing IsAppDuplicate for an existing form also skips the series and subform JSON
            // rewriting below. Existing section and property ids are then reused unless
            // Isduplicate forces them to zero.
            if (IsAppDuplicate == true)
                if (Id != 0) // If.. we pass app dublication and the form already existing in the database so we don't want to import the form by the log that we do it already after the App dublication
                    IsAppDuplicate = false;


            // The installed app that owns the form. Its title goes into subform child names and
            // its id becomes FormInstalledAppId, or 0 when the app is not installed here.
            var InstalledAppInfo = await appmanager.GetInstalledAppAsync(srequest, forminfo.FormAppUniqueId);
            // Controls are saved before any section is read, because the property loop looks each
            // control up by unique id and needs the controls carried by this export to exist.
            foreach (ControlExport control in forminfo.Controls)
            {
                // InstalledAppUniquids is a bar-separated list of installed app unique ids that is
                // translated to database ids. For example, "a|b|" yields "12|34|" when both apps
                // are found; the trailing bar is kept, and empty segments or apps not installed
                // here are dropped without error.
                string Ids = control.InstalledAppUniquids;
                string InstalledAppIds = "";
                string[] fields = Ids.Split('|');
                for (int i = 0; i < fields.Length; i++)
                {
                    if (!string.IsNullOrEmpty(fields[i].ToString()))
                    {
                        var appinfo = await appmanager.GetInstalledAppAsync(srequest, fields[i].ToString());
                        if (appinfo.Result != null)
                            InstalledAppIds = InstalledAppIds + appinfo.Result.InstalledAppId.ToString() + '|';
                    }
                }
                // A stored control with the same unique id supplies its ControlId. Otherwise the
                // control is sent with ControlId 0.
                var controlinfo = await GetControlAsync(srequest, control.ControlUniqueId);
                long controlId = controlinfo.Result == null ? 0 : controlinfo.Result.ControlId;


                // Every imported control is saved with IsStaticControl set to true, whatever the
                // export holds.
                Objects.Forms.Requests.Control controlReq = new Objects.Forms.Requests.Control
                {
                    ControlId = controlId,
                    ControlName = control.ControlName,
                    DataTypeIds = control.DataTypeIds,
                    SettingJsVariableName = control.SettingJsVariableName,
                    SettingsPageUrl = control.SettingsPageUrl,
                    JsVariableName = control.JsVariableName,
                    IsStaticControl = true,
                    URL = control.URL,
                    RemoteId = control.RemoteId,
                    ControlUniqueId = control.ControlUniqueId,
                    Assembly= control.Assembly,
                    InstalledAppIds = InstalledAppIds
                };
            
                await SaveControlsAsync(request, controlReq);
            }
            foreach (SectionExport formsec in forminfo.Sections)
            {
                // Filled from the section's exported properties and attached to the section
                // request at the end of this loop.
                List<Requests.FormProperty> FormPropertiesList = new List<Requests.FormProperty>();
                foreach (FormPropertyExport formResult in formsec.FormPropertiesList)
                {
                    List<PropertySetting> PropertySetting = new List<PropertySetting>();
                    List<Validation> ValidationList = new List<Validation>();
                    
                    SelectResponse<Control> Controlinfo = new SelectResponse<Control>();
                    if (!string.IsNullOrEmpty(formResult.ControlUniqueId))
                    {
                        // The resolved control supplies the property's ControlId. When the
                        // property names no control, Controlinfo stays a default response and
                        // ControlId becomes 0.
                        Controlinfo = await _formManager.GetControlAsync(srequest, formResult.ControlUniqueId);
                        if (Controlinfo.Result.ControlUniqueId == "Ellano_Platform_Forms_Forms_Control_Series") // Validate Series setting Json when we dulicate the App in "another" domain; Update the form's unique Id in the "FormUniqueId" Property in json
                        {
                            // Only an app duplication rewrites the series JSON. A plain import or
                            // copy keeps the text as exported.
                            if (IsAppDuplicate && !string.IsNullOrEmpty(formResult.PropertyHtmlText))
                            {
                                var s = JsonHelper.DeserializeJson<SeriesSetting>(formResult.PropertyHtmlText);
                                // The series setting is pointed at the exported unique id of the
                                // form being imported.
                                s.FormUniqueId = forminfo.FormUniqueId;
                                formResult.PropertyHtmlText = JsonSerializer.Serialize(s);
                            }
                        }
                        if (Controlinfo.Result.ControlUniqueId == "Ellano_Platform_Forms_Forms_Control_Subform") // Validate Subform setting Json when we dulicate the App in "another" domain; Update the form's unique Id under the "FormRequest" Property Json
                        {
                            // Subform settings are rewritten only during an app duplication.
                            if (IsAppDuplicate)
                            {
                                // formsec is reused when its property and section requests are
                                // built, so this assignment also changes the FormUniqueId sent
                                // with them.
                                formsec.FormUniqueId = forminfo.FormUniqueId;
                                if (!string.IsNullOrEmpty(formResult.PropertyHtmlText))
                                {
                                    var s = JsonHelper.DeserializeJson<SubForm>(formResult.PropertyHtmlText);
                                    s.Installedappuniqueid = forminfo.FormAppUniqueId;
                                    ///// SubForm of the parent form
                                    s.ParentFormUniqueId = forminfo.FormUniqueId;
                                    // Holds the child title that is applied only when the child
                                    // belonged to the old app.
                                    string childFormName = "";
                                    if (s.ChildFormName.Contains('('))
                                    {
                                        // Example: "Orders (Old App)" becomes "Orders " plus "(New
                                        // App)" when the installed app's title is "New App", or
                                        // just "Orders " when the app is not installed. Names
                                        // without a bracket are kept unchanged.
                                        childFormName = s.ChildFormName.Remove(s.ChildFormName.IndexOf('('));
                                        childFormName += InstalledAppInfo.Result == null ? "" : "(" + InstalledAppInfo.Result.AppTitle + ")";
                                    }
                                    else
                                    {
                                        childFormName = s.ChildFormName;
                                    }
                                    /// if...the subform belonge to the erome Application.. and when we duplicate the App we should update the sub form Id for the new subform with the form in the same new App dublication
                                    if (s.FormRequest.FormAppUniqueId == forminfo.OldAppUniqueId)
                                    {

                                        // Stays empty when AppFormUniqueIdList has no entry for
                                        // the child, and the child then keeps its old unique id.
                                        string newFormUniqueId = string.Empty;
                                        /// Get the new sub form unique Id
                                        if (AppFormUniqueIdList != null && AppFormUniqueIdList.Count > 0 && AppFormUniqueIdList.Any(a => a.FormUniqueId == s.ChildFormUniqueId))
                                            newFormUniqueId = AppFormUniqueIdList.Where(w => w.FormUniqueId == s.ChildFormUniqueId).Select(s => s.DuplicateFormUniqueid).First();


                                        // Example: a child "Crm/Tickets" mapped to "Crm2/Tickets"
                                        // becomes "Crm2/Tickets", and an unmapped child keeps
                                        // "Crm/Tickets". All spaces are removed before the id is
                                        // stored.
                                        string childFormUniqueId = !string.IsNullOrEmpty(newFormUniqueId) ?newFormUniqueId : s.ChildFormUniqueId ;
                                        s.ChildFormUniqueId = childFormUniqueId.Replace(" ", "");
                                       
                                        // The nested form request must name the same child as
                                        // ChildFormUniqueId.
                                        s.FormRequest.FormUniqueId = childFormUniqueId.Replace(" ", "");

                                        s.ChildFormName = childFormName;
                                    }
                                    // Every rewritten subform is pointed at the new app's unique
                                    // id with spaces removed, including a subform whose child is
                                    // in another app.
                                    s.FormRequest.FormAppUniqueId = forminfo.FormAppUniqueId.Replace(" ", "");
                                   
                                    // The rewritten setting replaces the exported JSON and is
                                    // saved as the property's ControlJsonText.
                                    formResult.PropertyHtmlText = JsonSerializer.Serialize(s);
                                }
                            }
                        }
                        
                    }
                    // When the property names no doc type, this default response keeps Result
                    // empty.
                    SelectResponse<DocType> Docinfo = new SelectResponse<DocType>();
                    if (!string.IsNullOrEmpty(formResult.DoctypeUniqueId))
                    {
                        Docinfo = await docManager.GetDocTypeAsync(srequest, formResult.DoctypeUniqueId);
                    }
                   

                    // A property of section type 0 must bind to an existing doc type. The import
                    // stops here before the form is saved, though the controls from the first loop
                    // have already been saved.
                    if (Docinfo.Result == null && formResult.SectionType == 0)
                        return ActionResponse<Infos.Form>.CreateErrorResponse("1", "Error : DocType " + formResult.DoctypeUniqueId+ " is not Existing.");

                    SelectResponse<Infos.DocProperty> docpropertyinfo = new SelectResponse<Infos.DocProperty>();
                    var info1 = await GetFormPropertyByNameAsync(srequest, Id, formsec.SectionName, formResult.FormPropertyName);
                    // Forced to 0 for copies and app duplicates, so their properties are sent as
                    // new. Otherwise a match on form id, section name and property name keeps its
                    // FormPropertyId.
                    var formpropertyid = info1.Result == null || Isduplicate == true || IsAppDuplicate == true ? 0 :info1.Result.FormPropertyId ;
                    if (formResult.DocPropertyUniqueId != null && Docinfo.Result != null)
                    {
                        // When a doc property unique id is given, it is looked up only if its doc
                        // type resolved, because the lookup is scoped by DocTypeId.
                        docpropertyinfo = await docManager.GetDocPropertiesbyUniqueIdAsync(srequest, formResult.DocPropertyUniqueId, Docinfo.Result.DocTypeId);
                    }
                    // Each setting is tied to a control property that
                    // GetOrCreateControlPropertyAsync finds or creates from the control id and
                    // property name.
                    if (formResult.PropertySettings != null && formResult.PropertySettings.Count > 0)
                    {


                        foreach (PropertySettingExport prop in formResult.PropertySettings)
                        {
                            // A setting's control can differ from the property's control, so it is
                            // looked up separately by its own unique id.
                            var propControlinfo = await _formManager.GetControlAsync(srequest, prop.ControlUniqueId);
                            var controlpropertyinfo = await GetOrCreateControlPropertyAsync(srequest, propControlinfo.Result.ControlId, prop.ControlPropertyName);

                            long ControlPropertyId = controlpropertyinfo.Result == null ? 0 : controlpropertyinfo.Result.ControlPropertyId;

                            // An existing setting is matched on formpropertyid and
                            // ControlPropertyId, and its id is reused only when such a match is
                            // found.
                            var proppropertyinfo = await GetPropertySettingbyIdAsync(srequest, formpropertyid, ControlPropertyId);

                            long PropertySettingId = proppropertyinfo.Result == null ? 0 : proppropertyinfo.Result.PropertySettingId;

                            PropertySetting propsetreq = new PropertySetting
                            {
                                PropertySettingId = PropertySettingId,
                                ControlPropertyId = ControlPropertyId,
                                ControlPropertyName = prop.ControlPropertyName,
                                ControlPropertyValue = prop.ControlPropertyValue,
                                RemoteId= prop.RemoteId
                            };
                            PropertySetting.Add(propsetreq);
                        }
                    }
                    // Validation text, message and type are copied as exported, and only the ids
                    // are looked up.
                    if (formResult.Validations != null && formResult.Validations.Count >0)
                    {
                        foreach (ValidationExport validation in formResult.Validations)
                        {
                            // A validation is matched by its regular expression and doc property,
                            // so without a resolved doc property the validation is saved as new.
                            var validationinfo = docpropertyinfo.Result == null ? null : await GetValidationAsync(srequest, validation.RegularExp, docpropertyinfo.Result.DocPropertyId);

                            // validationinfo is null when no doc property resolved, so the
                            // null-conditional access gives ValidationId 0.
                            long validationId = validationinfo?.Result == null ? 0 : validationinfo.Result.ValidationId;
                            Validation validationReq = new Validation
                            {
                                RegularExp = validation.RegularExp,
                                ErrorMessage = validation.ErrorMessage,
                                ValidationType = validation.ValidationType,
                                ValidationId = validationId,
                                RemoteId= validation.RemoteId
                            };
                            ValidationList.Add(validationReq);
                        }


                    }
                    // A zero id here marks a reference that did not resolve: no control, no doc
                    // property or no doc type.
                    Requests.FormProperty formpropreq = new Requests.FormProperty
                    {
                        FormUniqueId = formsec.FormUniqueId,
                        ControlId = Controlinfo.Result == null ? 0 : Controlinfo.Result.ControlId,
                        DocPropertyId = docpropertyinfo.Result == null ? 0 : docpropertyinfo.Result.DocPropertyId,
                        RowIndex = formResult.RowIndex,
                        PropertyWidth = formResult.PropertyWidth,
                        LabelName = formResult.LabelName,
                        PlaceHolder = formResult.PlaceHolder,
                        IsRequired = formResult.IsRequired,
                        IsSwitch = formResult.IsSwitch,
                        DocTypeId = Docinfo.Result == null ? 0 : Docinfo.Result.DocTypeId,
                        ControlJsonText = formResult.PropertyHtmlText,
                        FormPropertyName = formResult.FormPropertyName,
                        IsUnique = formResult.IsUnique,
                        FormPropertyId = formpropertyid,
                        PropertyType = formResult.PropertyType.ToString(),
                        PropertySettings = PropertySetting,
                        SectionType = formResult.SectionType,
                        Validations = ValidationList,
                        GroupName = formResult.GroupName,
                        RemoteId= formResult.RemoteId,
                        ParentFormPropertyName = formResult.ParentFormPropertyName,
                        IsHelp= formResult.IsHelp,
                        HelpText= formResult.HelpText,
                        HelpDisplayType= formResult.HelpDisplayType,
                        ValidationMessage= formResult.ValidationMessage

                    };
                    FormPropertiesList.Add(formpropreq);

                }
                // Sections are matched by form id and section name. As with properties, the id is
                // forced to 0 for copies and app duplicates.
                var secinfo = await GetSectionAsync(srequest, Id, formsec.SectionName);
                var SectionId = secinfo.Result == null || Isduplicate == true || IsAppDuplicate == true ? 0 :secinfo.Result.SectionId;
                Requests.Section sectionreq = new Requests.Section
                {
                    FormUniqueId = formsec.FormUniqueId,
                    SectionName = formsec.SectionName,
                    SectionType = formsec.SectionType,
                    SectionId = SectionId,
                    EnableAutoCollapse = formsec.EnableAutoCollapse,
                    HideSection = formsec.HideSection,
                    HyperLinkSection = formsec.HyperLinkSection,
                    FormPropertiesList = FormPropertiesList,
                    RemoteId = formsec.RemoteId,
                    ParentDivId = formsec.ParentDivId
                };
                SectionList.Add(sectionreq);
            }
            // Stays 0 when the export names no configuration type.
            int appconfigtypeid = 0;
            // The form's own doc type is required on every import, unlike the check for each
            // property, which applies only to section type 0.
            var Doctypeinfo = await docManager.GetDocTypeAsync(srequest, forminfo.DocTypeUniqueId);
            if (Doctypeinfo.Result == null)
                return ActionResponse<Infos.Form>.CreateErrorResponse("1", "Error : DocType " + forminfo.DocTypeUniqueId + " is not Existing.");
            if (!string.IsNullOrEmpty(forminfo.AppConfigType))
            {

                // Enum.Parse throws on a name that is not an AppConfigType member, so an unknown
                // type ends the import with an exception rather than an error response.
                appconfigtypeid = (int)Enum.Parse(typeof(AppConfigType), forminfo.AppConfigType);
            }
            // A missing configuration leaves configurationid at 0, and that also skips the saving
            // of form roles further down.
            var configurationinfo = await appmanager.GetAppConfigurationAsync(srequest, forminfo.AppConfigurationUniqueId, null, appconfigtypeid);
            long configurationid = configurationinfo.Result == null ? 0 : configurationinfo.Result.AppConfigurationId;
            // Copies and app duplicates are sent with FormId 0; a plain import of an existing form
            // carries that form's id.
            var FormId = formdata.Result == null || Isduplicate == true || IsAppDuplicate == true ? 0 :formdata.Result.FormId;
            string FormName = string.Empty;
            string FormUniqueId = string.Empty;


            // A copy gets a suffixed name and unique id, while other imports keep the exported
            // ones.
            if (Isduplicate)
            {
                if (formdata.Result != null)
                {
                    // Counts stored forms whose unique id starts with the source id plus
                    // "_Duplicate".
                    var info1 = await GetFormsByUniqueIdAsync(srequest, forminfo.FormUniqueId + "_Duplicate");
                    // Example: for source "Sales", with "Sales_Duplicate" and "Sales_Duplicate1"
                    // stored, the count is 2 and the copy becomes "Sales_Duplicate2". With none
                    // stored it becomes "Sales_Duplicate". The name takes the same suffix,
                    // although only unique ids were counted.
                    FormName = info1.Result.Count == 0 ? forminfo.FormName + "_Duplicate" : forminfo.FormName + "_Duplicate" + info1.Result.Count;
                    FormUniqueId = info1.Result.Count == 0 ? forminfo.FormUniqueId + "_Duplicate" : forminfo.FormUniqueId + "_Duplicate" + info1.Result.Count;
                }
                else
                {
                    // In this branch formdata.Result is null, so the name and unique id both get
                    // the plain "_Duplicate" suffix.
                    FormName = formdata.Result == null ? forminfo.FormName + "_Duplicate" : forminfo.FormName + "_Duplicate" + formdata.TotalRecords;
                    FormUniqueId = formdata.Result == null ? forminfo.FormUniqueId + "_Duplicate" : forminfo.FormUniqueId + "_Duplicate" + formdata.TotalRecords;
                }
            }
            else
            {
                FormName = forminfo.FormName;
                FormUniqueId = forminfo.FormUniqueId;
            }
            // Action providers are resolved by unique id, and an unknown one is still added with
            // ActionProviderId 0.
            List<FormActionProvider> actionproviderlist = new List<FormActionProvider>();
            foreach (ActionProviderExport actioninfo in forminfo.ActionProviders)
            {
                var FormActionProviderinfo = await GetFormActionAsync(srequest, actioninfo.FormActionUniqueId);
                long ActionProviderId = FormActionProviderinfo.Result == null ? 0 : FormActionProviderinfo.Result.ActionProviderId;
                // FormActionProviderId is always 0, so every provider link is sent as new on each
                // import.
                FormActionProvider actionreq = new FormActionProvider
                {
                    ActionProviderId = ActionProviderId,
                    FormActionProviderId = 0,
                    ActionProviderIndex = actioninfo.ActionProviderIndex,
                    RemoteId= actioninfo.RemoteId,
                    IsActive= actioninfo.IsActive
                };
                actionproviderlist.Add(actionreq);
            }

            // Combines the resolved ids with the exported text. Every imported form gets the same
            // viewer script path and JS variable name and is flagged IsDefault.
            Requests.Form formReq = new Requests.Form()
            {
                FormId = FormId,
                FormName = FormName,
                DocTypeId = Doctypeinfo.Result.DocTypeId,
                FormTypeId = (FormType)Enum.Parse(typeof(FormType), forminfo.FormTypeId.ToString(), true),
                IsDefault = true,
                IsDefaultFormChanged = false,
                AppConfigurationId = Isduplicate == true ? 0 : configurationid,
                FormUniqueId = FormUniqueId,
                Roles = forminfo.Roles,
                Sections = SectionList,
                DefaultJsUrl = "platform/forms/components/formviewer/formviewer.js",
                FormJsVariableName = "Ellano.Platform.Forms.Components.FormViewer",
                FormInstalledAppId = InstalledAppInfo.Result == null ? 0 : InstalledAppInfo.Result.InstalledAppId,
                IsDuplicateForm = Isduplicate,
                ActionProviders = actionproviderlist,
                JsText = forminfo.JsText,
                EditFormName = forminfo.EditFormName,
                SuccessMessage = forminfo.SuccessMessage,
                EditFormSuccessMessage = forminfo.EditFormSuccessMessage,
                OnSuccessFunction = forminfo.OnSuccessFunction,
                RemoteId= forminfo.RemoteId,
                TemplateText = forminfo.TemplateText

            };

            var identitymanager = DependencyConfig.Resolve<IIdentityManager>();
            // Every step after this needs the saved form's id. A failed save goes to the error
            // branch at the end and carries the save message.
            ActionResponse<Infos.Form> result = await SaveAsNewFormFromImportAsync(request, formReq);

            if (result.Result != null)
            {
                // Form roles are restored only for imports that are not copies.
                if (forminfo.FormRoles != null && Isduplicate==false && result.Result != null)
                {
                    if (forminfo.FormRoles.Count > 0)
                    {
                        foreach (FormRoleExport formrole in forminfo.FormRoles)
                        {
                            Requests.FormRole formrolerequest = new Requests.FormRole();
                            // The role name "All" maps to RoleId 0.
                            if (formrole.RoleName == "All")
                            {
                                 formrolerequest.RoleId = 0;

                            }
                            else
                            {
                                // Roles are fetched under the exported internal role and then
                                // matched by exact name. When none matches, RoleId keeps its
                                // default value.
                                var rolesinfo = await identitymanager.GetRolesByInternalRoleAsync(srequest, formrole.InternalRoleId);
                                List<Role> rolename =  rolesinfo.Result.Where(x =>x.RoleName == formrole.RoleName).Select(x =>x).ToList();
                                if (rolename.Count > 0)
                                {
                                  formrolerequest.RoleId = rolename[0].RoleId;
                                }
 
                            }
                            // Form roles are saved only when an app configuration resolved, and
                            // otherwise they are skipped without an error.
                            if (configurationid != 0)
                            {
                                // A stored form role for this configuration, form and role
                                // supplies its FormRoleId, so that role is sent with its existing
                                // id.
                                var formroleinfo = await GetFormRoleAsync(srequest, configurationid, result.Result.FormId, formrolerequest.RoleId);
                                
                                formrolerequest.FormId = result.Result.FormId;
                                formrolerequest.AppConfigurationId = configurationid;
                                formrolerequest.FormRoleId = formroleinfo.Result == null ? 0 : formroleinfo.Result.FormRoleId;
                                formrolerequest.JsText = formrole.JsText;
                                // A failed role save is not reported; only successful saves are
                                // added to the returned form's roles.
                                var formroleres = await SaveFormRoleAsync(request, formrolerequest);
                                if (formroleres.Result != null)
                                {
                                    // The returned form can come back without a role list, so the
                                    // list is created on first use.
                                    if (result.Result.FormRoles == null)
                                    {
                                        result.Result.FormRoles = new List<Infos.FormRole>();

                                    }
                                    result.Result.FormRoles.Add(formroleres.Result);

                                }
                            }
                        }
                    }
                   
                }
                if (result.Result != null)
                {
                    // Validations already on the saved form are deleted first, so the import
                    // replaces them rather than adding to them. The first failed delete ends the
                    // import with its errors, although the form is already saved.
                    var formvalidationinfo = await GetFormValidationsAsync(srequest, result.Result.FormId);
                    if (formvalidationinfo.Result != null && formvalidationinfo.Result.Count > 0)
                    {
                        foreach (var validation in formvalidationinfo.Result)
                        {
                            var deleteformvalidation = await DeleteFormValidationAsync(request, validation.FormValidationId);
                            if (deleteformvalidation.Status == ResponseStatus.Error) return ActionResponse<Infos.Form>.CreateErrorResponse("1", "Error : ", deleteformvalidation.Errors);
                        }
                    }

                }
                // Each exported form validation is rebuilt using ids from this database.
                if (forminfo.FormValidation != null && forminfo.FormValidation.Count > 0 && result.Result != null)
                {
                    foreach (FormValidationExport formvalidation in forminfo.FormValidation)
                    {

                        long ReportId = 0;
                        SelectResponse<Report> reportinfo = new SelectResponse<Report>();
                        if (!string.IsNullOrEmpty(formvalidation.ReportUniqueId))
                        {
                            reportinfo = await reportManager.GetReportAsync(srequest, formvalidation.ReportUniqueId);
                        }
                        
                        ReportId = reportinfo.Result == null ? 0 : reportinfo.Result.ReportId;
                        // A report that the validation names but that is missing here is imported
                        // from the request carried in the export, and the new report's id is used
                        // instead.
                        if(reportinfo.Result == null && !string.IsNullOrEmpty(formvalidation.ReportUniqueId))
                        {
                            var reportimport=await reportManager.ImportReportAsync(request, formvalidation.ReportRequest, false);
                            ReportId = reportimport.Result == null ? 0 : reportimport.Result.ReportId;
                        }

                        List<Requests.ValidationSetting> validationsettingReq = new List<Requests.ValidationSetting>();
                        if (formvalidation.ValidationSettings != null && formvalidation.ValidationSettings.Count > 0)
                        {
                            foreach (ValidationSettingExport validationsetting in formvalidation.ValidationSettings)
                            {
                                // Both property ids stay 0 when their unique ids are empty or do
                                // not resolve.
                                long FormPropertyId = 0;
                                long FormPropertyId2 = 0;
                                if (!string.IsNullOrEmpty(validationsetting.FormPropertyUniqueId))
                                {
                                    // The first property is searched within the form that was just
                                    // saved.
                                    var formpropertyinfo = await GetFormPropertyByNameAsync(srequest, validationsetting.FormPropertyUniqueId, result.Result.FormId);
                                    FormPropertyId = formpropertyinfo.Result == null ? 0 : formpropertyinfo.Result.FormPropertyId;
                                }
                                if (!string.IsNullOrEmpty(validationsetting.FormPropertyUniqueId2))
                                {
                                    // The second property is found by both a property and a form
                                    // unique id, so it can belong to another form.
                                    var formpropertyinfo = await GetFormPropertyByIdAsync(srequest, validationsetting.FormPropertyUniqueId2, validationsetting.FormUniqueId2);
                                    FormPropertyId2 = formpropertyinfo.Result == null ? 0 : formpropertyinfo.Result.FormPropertyId;
                                }
                                long ReportColumnId = 0;
                                if (!string.IsNullOrEmpty(validationsetting.ReportColumnUniqueId))
                                {
                                    // Report columns are looked up within ReportId, which can be
                                    // the report imported just above.
                                    var reportcoulmninfo = await reportManager.GetReportColumnAsync(srequest, ReportId, validationsetting.ReportColumnUniqueId);
                                    ReportColumnId = reportcoulmninfo.Result == null ? 0 : reportcoulmninfo.Result.ReportColumnId;
                                }

                                // ValidationSettingId is always 0, so every setting is sent as
                                // new, in line with the deletion of the old validations above.
                                Requests.ValidationSetting validationReq = new Requests.ValidationSetting
                                {
                                    ValidationSettingId = 0,
                                    ExecutionTypeId = validationsetting.ExecutionTypeId,
                                    FormPropertyId = FormPropertyId,
                                    FormPropertyId2 = FormPropertyId2,
                                    InfoPropertyName = validationsetting.InfoPropertyName,
                                    ReportColumnId = ReportColumnId,
                                    ExpOperator = validationsetting.ExpOperator,
                                    ErrorMessage = validationsetting.ErrorMessage,
                                    ValidationText = validationsetting.ValidationText
                                };
                                validationsettingReq.Add(validationReq);
                            }
                        }
                        // FormUniqueIds is a bar-separated list mapped to saved form ids, and
                        // forms that are not found are dropped.
                        string Ids = formvalidation.FormUniqueIds;
                        string FormIds = "";
                        string[] fields = Ids.Split('|');
                        for (int i = 0; i < fields.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(fields[i].ToString()))
                            {
                                string currentformuniqueid = fields[i].ToString();
                                if (Isduplicate == true)// .. if the import form is this form where should be there no duplication we need to changed the form uniqueid to the new one. ex. -: Mktl/Support - > Mktl/Support_Duplicate
                                {
                                    // The check finds "Duplicate" anywhere in the id. Ids without
                                    // it are swapped for their "_Duplicate" form only when that
                                    // form exists.
                                    bool validate = fields[i].ToString().Contains("Duplicate");
                                    if (validate == false)
                                    {
                                        var info1 = await GetFormAsync(srequest, fields[i].ToString() + "_Duplicate");
                                        if (info1.Result != null)
                                        {
                                            currentformuniqueid = fields[i].ToString() + "_Duplicate";
                                        }
                                    }
                                }
                                // Example: for "Sales|Crm/Tickets|", with both forms stored as 12
                                // and 34, this loop builds "12|34|".
                                var formsinfo = await GetFormAsync(srequest, currentformuniqueid);
                                if (formsinfo.Result != null)
                                    FormIds = FormIds + formsinfo.Result.FormId.ToString() + '|';
                            }
                        }
                        // Unlike the installed app ids above, the trailing bar is removed here,
                        // giving "12|34". An empty list stays empty.
                        if (FormIds.Length > 0)
                            FormIds = FormIds.Remove(FormIds.Length - 1);
                        // Without a method provider unique id, or when none is found,
                        // MethodProviderId is 0 and MethodName is null.
                        var methodproviderinfo = new SelectResponse<DataSources.Infos.MethodProvider>();
                        if (!string.IsNullOrEmpty(formvalidation.MethodProviderUniqueId))
                        {
                            methodproviderinfo = await dataapimanager.GetMethodProviderAsync(srequest, formvalidation.MethodProviderUniqueId);
                        }

                        Requests.FormValidation formvalidationReq = new Requests.FormValidation
                        {
                            FormValidationName = formvalidation.FormValidationName,
                            FormIds = FormIds,
                            ErrorMessage = formvalidation.ErrorMessage,
                            ExecutionTypeId = formvalidation.ExecutionTypeId,
                            FormTypeId = formvalidation.FormTypeId,
                            ValidationTypeId = formvalidation.ValidationTypeId,
                            ReportId = ReportId,
                            StaticFilter = formvalidation.StaticFilter,
                            SystemName = formvalidation.SystemName,
                            MethodProviderId = methodproviderinfo.Result == null ? 0 : methodproviderinfo.Result.MethodProviderId,
                            MethodName = methodproviderinfo.Result == null ? null : methodproviderinfo.Result.MethodName,
                            Parameters = formvalidation.Parameters,
                            ValidationSettings = validationsettingReq
                        };
                        // The first failed save ends the import with its errors, and the
                        // validations saved before it remain.
                        var saveformvalidation = await SaveFormValidationAsync(request, formvalidationReq);
                        if (saveformvalidation.Status == ResponseStatus.Error) return ActionResponse<Infos.Form>.CreateErrorResponse("1", "Error : ", saveformvalidation.Errors);
                    }


                }
               
                // The returned form includes the form roles added above.
                return ActionResponse<Infos.Form>.CreateSuccessResponse("Form saved successfully", result.Result);



            }
            else
            {
                // The error names the form by FormName, which for a copy is the suffixed name.
                return ActionResponse<Infos.Form>.CreateErrorResponse("417", result.Message + " in "+FormName);
            }
        }
    }


}
