/*
 * Builds two views of a stored form and offers a few small query helpers. GetFormJsonAsync loads
 * the form header, then each of its sections in RowIndex order, then each section's regular and
 * section properties with their validations and property settings, and serializes the result to a
 * JSON string. PrepareFormObjectForSaveAsync gathers, from the form's property rows, the related
 * data an entry save needs: app doc types, relations, validations, stages, action providers, sub
 * forms, default settings, series settings and contact columns. Every method works through the
 * caller's SelectRequest and changes its filter before querying, so a request reused across these
 * calls carries those filters along.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Forms.Enums;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Enums;
using System.Text.Json;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Returns the serialized form, an empty string when the form is not found or has no
        /// sections, and null when any step throws. If sections exist but none can be loaded, it
        /// still serializes the header with an empty Sections list.
        /// </summary>
        public async Task<string> GetFormJsonAsync(SelectRequest srequest, long FormId)
        {

            try
            {
                // Stays empty unless the form exists and has at least one section; only then is it
                // replaced by the serialized object.
                var finalJson = "";
                var forminfo = await GetFormAsync(srequest, FormId);
                if (forminfo.Result != null)
                {
                    var formjsonobj = new FormJson();
                    formjsonobj.FormId = forminfo.Result.FormId;
                    formjsonobj.FormName = forminfo.Result.FormName;
                    formjsonobj.DocTypeId = forminfo.Result.DocTypeId;
                    formjsonobj.FormUniqueId = forminfo.Result.FormUniqueId;
                    formjsonobj.JsUrl = forminfo.Result.DefaultJsUrl;
                    formjsonobj.JsText = forminfo.Result.JsText;
                    formjsonobj.FormJsVariableName = forminfo.Result.FormJsVariableName;
                    var sectionsInfo = await GetSectionsAsync(srequest, FormId);
                    // Sections are emitted in layout order; for example, sections with RowIndex 2,
                    // 0 and 1 come out as 0, 1, 2.
                    var sections = sectionsInfo.Result.OrderBy(x => x.RowIndex).ToList();
                    if (sections.Count > 0)
                    {
                        var sectionsjson = new List<Sections>();
                        foreach (var sec in sections)
                        {
                            // The list entry only supplies the id; the full section is fetched
                            // again, and a section that comes back null is left out of the JSON.
                            var section = await GetSectionAsync(srequest, sec.SectionId);
                            if (section.Result != null)
                            {
                                // This list holds the section's regular form properties; the loop
                                // below appends the section's section properties to the same list
                                // so both kinds pass through one loop.
                                var formprops = await GetFormPropertiesAsync(srequest, FormId, sec.SectionId);

                                var sectionprops = await GetSectionPropertiesAsync(srequest, FormId, sec.SectionId);
                                if (sectionprops.Result.Count > 0)
                                {
                                    foreach (var secprop in sectionprops.Result)
                                    {
                                        // Each appended entry is only a marker carrying the
                                        // section property id in both id fields and the
                                        // SectionProperty type; its real data, including RowIndex,
                                        // is loaded later in the loop.
                                        var formpr = new FormProperty();
                                        formpr.DocPropertyId = secprop.SectionPropertyId;
                                        formpr.FormPropertyId = secprop.SectionPropertyId;
                                        formpr.PropertyType = PropertyType.SectionProperty;
                                        formprops.Result.Add(formpr);
                                    }
                                }
                                // This ordering cannot place the markers correctly, since they
                                // carry no RowIndex of their own; the final order is set after all
                                // entries are loaded.
                                var formprList = formprops.Result.OrderBy(x => x.RowIndex).ToList();
                                var Formproperties = new List<Properties>();
                                if (formprList.Count > 0)
                                {
                                    foreach (var formpr in formprList)
                                    {
                                        // Markers are resolved through GetSectionPropertyAsync
                                        // using the id stored in DocPropertyId; every other entry
                                        // is reloaded in full through GetFormPropertyAsync by its
                                        // FormPropertyId.
                                        if (formpr.PropertyType == PropertyType.SectionProperty)
                                        {
                                            var sectionproperties = await GetSectionPropertyAsync(srequest, formpr.DocPropertyId);
                                            if (sectionproperties.Result != null)
                                            {
                                                SectionProperty sinfo = sectionproperties.Result;
                                                // A section property produces a reduced entry with
                                                // no control, validation or setting data; its
                                                // FormPropertyId is the section property id.
                                                Properties secProperty = new Properties()
                                                {
                                                    RowIndex = sinfo.RowIndex,
                                                    DocPropertyName = sinfo.SectionPropertyName,
                                                    DocPropertyId = sinfo.SectionPropertyId,
                                                    SectionType = ((SectionType)sinfo.SectionType).ToString(),
                                                    SectionId = sinfo.SectionId,
                                                    PropertyWidth = sinfo.Width,
                                                    PropertyType = PropertyType.SectionProperty.ToString(),
                                                    GroupName = sinfo.GroupName,
                                                    FormPropertyId = sinfo.SectionPropertyId
                                                };

                                                Formproperties.Add(secProperty);
                                            }
                                        }
                                        else
                                        {
                                            var formproperty = await GetFormPropertyAsync(srequest, formpr.FormPropertyId);
                                            if (formproperty.Result != null)
                                            {
                                                FormProperty finfo = formproperty.Result;
                                                Properties formpropsjson = new Properties();
                                                formpropsjson.DocPropertyId = finfo.DocPropertyId;
                                                formpropsjson.ControlId = finfo.ControlId;
                                                formpropsjson.DocPropertyName = finfo.DocPropertyName;
                                                formpropsjson.FormPropertyName = finfo.FormPropertyName;
                                                formpropsjson.ControlName = finfo.ControlName;
                                                formpropsjson.ControlVariable = finfo.JsVariableName;
                                                formpropsjson.ControlJsUrl = finfo.ControlJsUrl;
                                                formpropsjson.DocTypeName = finfo.DocTypeName;
                                                formpropsjson.IsDefault = finfo.IsDefault;
                                                formpropsjson.RowIndex = finfo.RowIndex;
                                                formpropsjson.Placeholder = finfo.PlaceHolder;
                                                formpropsjson.LabelName = finfo.LabelName;
                                                formpropsjson.IsRequired = finfo.IsRequired;
                                                formpropsjson.DocTypeId = finfo.DocTypeId;
                                                formpropsjson.DataTypeId = finfo.DataTypeId;
                                                formpropsjson.PropertyWidth = finfo.Width;
                                                formpropsjson.SectionId = finfo.SectionId;
                                                formpropsjson.FormPropertyId = finfo.FormPropertyId;
                                                formpropsjson.IncludedStages = finfo.IncludedStages;
                                                formpropsjson.ExcludedStages = finfo.ExcludedStages;
                                                // Regular properties carry the literal "Property",
                                                // while section entries carry the enum name of
                                                // PropertyType.SectionProperty.
                                                formpropsjson.PropertyType = "Property";
                                                formpropsjson.ControlJsonText = finfo.PropertyHtmlText;
                                                formpropsjson.IncludedRoles = finfo.IncludedRoles;
                                                formpropsjson.ExcludedRoles = finfo.ExcludedRoles;
                                                formpropsjson.SettingPageUrl = finfo.SettingsPageUrl;
                                                formpropsjson.SettingJsVariableName = finfo.SettingJsVariableName;
                                                formpropsjson.IsStaticControl = finfo.IsStaticControl;
                                                formpropsjson.ParentFormPropertyId = finfo.ParentFormPropertyId;
                                                formpropsjson.IsHelp = finfo.IsHelp;
                                                formpropsjson.HelpText = finfo.HelpText;
                                                formpropsjson.HelpDisplayType = finfo.HelpDisplayType;
                                                formpropsjson.ValidationMessage = finfo.ValidationMessage;
                                                // Validations are attached only when the property is
                                                // bound to a doc property; with DocPropertyId 0,
                                                // Validations is not assigned at all.
                                                if (finfo.DocPropertyId != 0)
                                                {
                                                    // The FormPropertyId condition is ANDed onto
                                                    // whatever filter srequest already holds, and the
                                                    // changed filter stays on srequest for every later
                                                    // call in this method.
                                                    var exp = srequest.Filter();
                                                    exp &= Exp.Eq(Validation.Property.FormPropertyId.ToString(), finfo.FormPropertyId);
                                                    srequest.Filter(exp);
                                                    var validationinfo = await GetValidationsAsync(srequest);
                                                    var model = new List<Validation>();
                                                    if (validationinfo.Result.Count > 0)
                                                    {
                                                        foreach (var validation in validationinfo.Result)
                                                        {
                                                            if (validation != null)
                                                            {
                                                                // Only id, type, regular expression and error
                                                                // message are copied, so the JSON carries just these
                                                                // four validation fields.
                                                                Validation vdata = new Validation()
                                                                {
                                                                    ValidationId = validation.ValidationId,
                                                                    ValidationType = validation.ValidationType,
                                                                    RegularExp = validation.RegularExp,
                                                                    ErrorMessage = validation.ErrorMessage
                                                                };

                                                                model.Add(vdata);
                                                            }
                                                        }
                                                    }
                                                    formpropsjson.Validations = model;
                                                }
                                                // Property settings are fetched for every regular
                                                // property, bound or not; a property with none gets
                                                // an empty list.
                                                var propertySettingsInfo = await GetPropertySettingsAsync(srequest, formpr.FormPropertyId);
                                                var propSettings = new List<PropertySettingForJson>();
                                                if (propertySettingsInfo.Result.Count > 0)
                                                {
                                                    foreach (var propSetting in propertySettingsInfo.Result)
                                                    {
                                                        if (propSetting != null)
                                                        {
                                                            PropertySettingForJson pdata = new PropertySettingForJson
                                                            {
                                                                ControlPropertyId = propSetting.ControlPropertyId,
                                                                ControlPropertyName = propSetting.PropertyName,
                                                                ControlPropertyValue = propSetting.Value,
                                                                PropertySettingId = propSetting.PropertySettingId
                                                            };
                                                            propSettings.Add(pdata);
                                                        }
                                                    }
                                                }
                                                formpropsjson.PropertySettings = propSettings;
                                                Formproperties.Add(formpropsjson);
                                            }
                                        }

                                    }
                                    // This sort gives the final order, because every entry now
                                    // carries a real RowIndex; for example, a form property at
                                    // RowIndex 1 and a section property at RowIndex 0 end up with
                                    // the section property first.
                                    var FormPropsInRowIndexOrder = Formproperties.OrderBy(s => s.RowIndex);
                                    Formproperties = FormPropsInRowIndexOrder.ToList();
                                }
                                // The section entry is built even when it has no properties, in
                                // which case FormProperties is an empty list.
                                var secionobj = new Sections();
                                secionobj.SectionId = section.Result.SectionId;
                                secionobj.SectionName = section.Result.SectionName;
                                secionobj.SectionType = section.Result.SectionType.ToString();
                                secionobj.EnableAutoCollapse = section.Result.EnableAutoCollapse;
                                secionobj.ParentDivId = section.Result.ParentDivId;
                                secionobj.HideSection = section.Result.HideSection;
                                secionobj.HyperLinkSection = section.Result.HyperLinkSection;
                                secionobj.FormProperties = Formproperties;
                                sectionsjson.Add(secionobj);
                            }
                        }
                        formjsonobj.Sections = sectionsjson;
                        // Uses System.Text.Json with default options, so JSON names match the C#
                        // property names exactly.
                        finalJson = JsonSerializer.Serialize(formjsonobj);
                    }
                }
                return finalJson;
            }
            catch (Exception)
            {
                // Every exception is swallowed; callers can tell a failure, null, from a form
                // without data, an empty string.
                return null;
            }
        }

        public async Task<SelectResponse<List<Form>>> GetFormByParentFormIdAsync(SelectRequest request, long ParentFormId)
        {

            // Sets the request's filter to the parent form id condition, so a list of child forms
            // comes back from the generic list query.
            request.Filter(Exp.Eq(Form.Property.ParentFormId.ToString(), ParentFormId));
            return await GetListAsync<Form>(request);
        }

        /// <summary>
        /// Picks the FormRole row for the given app configuration that applies to the current user:
        /// rows with RoleId 0 or one of the user's roles qualify, and the highest RoleId wins. For
        /// example, with user roles 3 and 7 and rows for roles 0 and 3, the row for role 3 is
        /// returned; if only the role 0 row exists, that one is returned; if none match, the result
        /// is null.
        /// </summary>
        public async Task<FormRole> GetFormRoleAsync(SelectRequest srequest, bool IsDuplicate, long AppConfigurationId)
        {
            var filter = srequest.Filter();
            // Subquery that selects the RoleId values linked to the request identity's user id in
            // the user roles table; it becomes the IN list below.
            var roleQry = new Select("ellanopermissions_userroles").Where(Exp.Eq(UserRole.Property.UserId.ToString(), srequest.Identity.UserId)).Columns(new String[] { "RoleId" });
            var roleExp = Exp.Or(Exp.Eq(FormRole.Property.RoleId.ToString(), 0), Exp.In(FormRole.Property.RoleId.ToString(), roleQry));
            var totalExp = Exp.And(roleExp, Exp.Eq(FormRole.Property.AppConfigurationId.ToString(), AppConfigurationId));
            // The role and configuration conditions are ANDed onto any filter already set on srequest.
            filter &= totalExp;
            srequest.Filter(filter);
            var formRoleInfo = await GetListAsync<FormRole>(srequest);
            // Sorting by RoleId descending ensures a role-specific row is preferred over the
            // RoleId 0 row whenever both match.
            return formRoleInfo.Result.OrderByDescending(x => x.RoleId).FirstOrDefault();

        }

        public async Task<SelectResponse<FormObject>> GetFormObjectByIdAsync(SelectRequest request, long FormId)
        {
            // Sets the request's filter to the form id so the single-record query returns that
            // form's FormObject.
            request.Filter(Exp.Eq(FormObject.Property.FormId.ToString(), FormId));
            return await GetSingleAsync<FormObject>(request);

        }

        /// <summary>
        /// Returns null when the form has no property rows, an empty FormSaveObject when the
        /// property query yields a null result, and otherwise an object filled from the first
        /// property row plus the related lookups below.
        /// </summary>
        public async Task<FormSaveObject> PrepareFormObjectForSaveAsync(SelectRequest srequest, long FormId)
        {
            FormSaveObject saveObject = new FormSaveObject();
            var formpropinfo = await _GetFormPropertiesAsync(srequest, FormId);
            // The stage manager is resolved from the dependency container on every call rather
            // than held in a field.
            IStageManager stageManager = DependencyConfig.Resolve<IStageManager>();


            if (formpropinfo.Result != null)
            {
                if (formpropinfo.Result.Count > 0)
                {
                    // Form-level values such as the primary key column, doc type and success
                    // messages are read from the first property row only.
                    var formpropdata = formpropinfo.Result.FirstOrDefault();

                    if (formpropdata != null)
                    {
                        saveObject.FormId = formpropdata.FormId;
                        saveObject.PrimaryKeyColumn = formpropdata.DefaultPrimaryKeyColumn;
                        saveObject.FormName = formpropdata.FormName;
                        saveObject.DocTypeId = formpropdata.DefaultDocTypeId;
                        saveObject.DocTypeName = formpropdata.DefaultDocTypeName;
                        saveObject.ControlName = formpropdata.ControlName;
                        saveObject.FormInstalledAppId = formpropdata.FormInstalledAppId;
                        saveObject.SuccessMessage = formpropdata.SuccessMessage;
                        saveObject.EditFormSuccessMessage = formpropdata.EditFormSuccessMessage;
                        saveObject.FormProperties = formpropinfo.Result;
                        // App doc types and doc type relations are looked up by the installed app
                        // id that the form's property row carries.
                        var appDoctypesInfo = await doctypeManager.GetAppdoctypeByInstalledAppIdAsync(srequest, formpropdata.FormInstalledAppId);
                        saveObject.AppDoctypes = appDoctypesInfo.Result;
                        var docTypeRelations = await doctypeManager.GetDocTypeRelationsbyInstalledAppAsync(srequest, formpropdata.FormInstalledAppId);
                        saveObject.DocTypeRelations = docTypeRelations.Result;
                        var formValidationInfo = await GetFormValidationsWithSettingsAsync(srequest, FormId);
                        saveObject.FormValidations = formValidationInfo.Result;
                        // Stages are loaded for the same installed app as the doc types, so the
                        // save object's stages and doc types come from one app.
                        var _Stages = await stageManager.GetStagesAsync(srequest, formpropdata.FormInstalledAppId, true);
                        saveObject.Stages = _Stages.Result;
                        var formActionProvidersInfo = await GetActionProvidersAsync(srequest, formpropdata.FormId);
                        saveObject.FormActionProviders = formActionProvidersInfo.Result;
                        var subFormObjectInfo = await GetSubFormsByParentAsync(srequest, formpropdata.FormId);
                        saveObject.SubFormObject = subFormObjectInfo.Result;
                        var defaultEntryPropSettingInfo = await GetPropertySettingsByFormIdAsync(srequest, formpropdata.FormId);
                        saveObject.DefaultEntryPropSetting = defaultEntryPropSettingInfo.Result;
                        // Only the first property whose ControlName is exactly "Series" is used;
                        // its DocPropertyId selects the series settings, and without such a
                        // property SeriesSettings is not assigned.
                        var seriesSetting = formpropinfo.Result.Find(x => x.ControlName == "Series");
                        if (seriesSetting != null)
                        {
                            var SeriesSettings = await GetSerieSettingByDocpropertyIdAsync(srequest, seriesSetting.DocPropertyId);
                            saveObject.SeriesSettings = SeriesSettings.Result;
                        }
                        // Contact columns are looked up by form id through the doc type manager,
                        // like the other related lists, and stored as returned.
                        var contactColumns = await doctypeManager.GetContactPropertiesByFormIdAsync(srequest, formpropdata.FormId);
                        saveObject.ContactColumns = contactColumns.Result;
                    }
                }
                else
                {
                    // This empty-list case returns null, while a null property result falls
                    // through and returns the empty object created at the start.
                    return null;
                }
            }

            return saveObject;
        }
    }
}
