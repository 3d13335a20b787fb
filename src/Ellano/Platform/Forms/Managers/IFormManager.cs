/*
 * Declares the contract for a form manager: the operations callers use to read and save forms, sub
 * forms, form properties, controls, roles, sections, option columns, validations, control-specific
 * settings and dynamic form data, plus import and export. Most reads take a SelectRequest and
 * return a SelectResponse, and most writes take an ActionRequest and return an ActionResponse,
 * with incoming payloads written as Requests types. Many operations are overloads that differ only
 * in how many long ids they take, so the position of each id decides which record it refers to.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using Ellano.Core.Helpers.Files.Infos;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;
using PropertySetting = Ellano.Platform.Forms.Infos.PropertySetting;
using Section = Ellano.Platform.Forms.Infos.Section;
using SectionProperty = Ellano.Platform.Forms.Infos.SectionProperty;
using Validation = Ellano.Platform.Forms.Infos.Validation;
using FormActionProvider = Ellano.Platform.Forms.Infos.FormActionProvider;


namespace Ellano.Platform.Forms.Managers;

/// <summary>
/// Members inherited from IManager are part of this contract too, so an implementation must provide
/// them as well.
/// </summary>
public interface IFormManager : IManager
{
    #region forms
    /// <summary>
    /// A form is looked up by numeric id with an IsUpdate flag, by numeric id alone, or by string
    /// unique id; an int or long argument binds to a long overload and a string to the unique-id
    /// one.
    /// </summary>
    Task<SelectResponse<Form>> GetFormAsync(SelectRequest request, long FormId, bool IsUpdate);
    Task<SelectResponse<Form>> GetFormAsync(SelectRequest request, long FormId);
    Task<SelectResponse<Form>> GetFormAsync(SelectRequest request, string FormUniqueId);
    Task<SelectResponse<List<Form>>> GetFormsAsync(SelectRequest request);

    /// <summary>
    /// SaveFormAsync and SaveAsNewFormAsync take the same Requests.Form payload and both return a
    /// Form inside an ActionResponse, so the caller chooses between them by which method it calls.
    /// </summary>
    Task<ActionResponse<Form>> SaveFormAsync(ActionRequest request, Requests.Form obj);
    Task<ActionResponse<Form>> SaveAsNewFormAsync(ActionRequest request, Requests.Form obj);

    Task<ActionResponse> RefreshFormsAsync(ActionRequest request);
    /// <summary>
    /// Returns a bare string rather than a SelectResponse, so the string itself is the whole
    /// result.
    /// </summary>
    Task<string> GetFormJsonAsync(SelectRequest srequest, long FormId);
    /// <summary>
    /// Builds a form from parts instead of a Requests.Form payload: the installed app, the
    /// configuration and doc type ids, a list of doc property payloads and a FormType.
    /// AppConfigurationId and DocTypeId are adjacent longs, so swapping them still compiles.
    /// </summary>
    Task<ActionResponse<Form>> SaveDefaultFormAsync(ActionRequest request, InstalledApp appInfo, long AppConfigurationId, long DocTypeId, List<Requests.DocProperty> docProperties, FormType formType);
    Task<SelectResponse<List<SubForm>>> GetSubFormsByParentAsync(SelectRequest request, long ParentFormId);
    Task<SelectResponse<List<Form>>> GetFormsByInstalledAppIdAsync(SelectRequest request, long FormInstalledAppId);

    /// <summary>
    /// Returns a plain Task, so completion is the only result; the two adjacent bool flags are
    /// positional, and named arguments keep IsFormJson and IsFormSaveObject apart at call sites.
    /// </summary>
    Task UpdateFormJsonsAsync(ActionRequest arequest, bool IsFormJson, bool IsFormSaveObject, long FormId);
    #endregion
 
    #region SubForms

    /// <summary>
    /// Both sub form lookups take one long, so the method called decides whether it is read as a
    /// SubForm id or a FormProperty id.
    /// </summary>
    Task<SelectResponse<SubForm>> GetSubFormAsync(SelectRequest request, long SubFormId);

    Task<SelectResponse<SubForm>> GetSubFormByFormPropertyIdAsync(SelectRequest request, long FormPropertyId);

    Task<ActionResponse<SubForm>> SaveSubFormAsync(ActionRequest request, Requests.SubForm obj);
    #endregion

    #region FormProperties

    /// <summary>
    /// With a string first, the name overload binds; with two longs, the DocPropertyId-then-FormId
    /// overload binds, so passing FormId first compiles but changes the meaning; a single long is a
    /// FormPropertyId.
    /// </summary>
    Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request, string FormPropertyName, long FormId);
    Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request, long DocPropertyId, long FormId);
    Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request, long FormPropertyId);

    /// <summary>
    /// A lone long here is a DocPropertyId, but two longs are FormId then SectionId, so the first
    /// id changes meaning with the argument count.
    /// </summary>
    Task<SelectResponse<List<FormProperty>>> GetFormPropertiesAsync(SelectRequest request, long DocPropertyId);
    Task<SelectResponse<List<FormProperty>>> GetFormPropertiesAsync(SelectRequest request, long FormId, long SectionId);
    Task<SelectResponse<List<FormProperty>>> GetFormPropertyByFormIdAsync(SelectRequest request, long FormId);

    /// <summary>
    /// The order is FormPropertyId then ControlPropertyId, both long.
    /// </summary>
    Task<SelectResponse<PropertySetting>> GetPropertySettingbyIdAsync(SelectRequest request, long FormPropertyId, long ControlPropertyId);

    Task<SelectResponse<List<FormProperty>>> GetFormPropertiesBySectionIdAsync(SelectRequest request, long SectionId);


    Task<ActionResponse<FormProperty>> SaveFormPropertyAsync(ActionRequest request, Requests.FormProperty obj);

    /// <summary>
    /// Two longs name a doc property within a form; the overload below takes the FormPropertyId
    /// alone.
    /// </summary>
    Task<ActionResponse<FormProperty>> DeleteFormPropertyAsync(ActionRequest request, long DocPropertyId, long FormId);

    Task<ActionResponse<FormProperty>> DeleteFormPropertyAsync(ActionRequest request, long FormPropertyId);
    /// <summary>
    /// With one long the id is a FormPropertyId; with two it is DocPropertyId then FormId, and
    /// GetPropertySettingAsync takes the same pair but returns a single setting.
    /// </summary>
    Task<SelectResponse<List<PropertySetting>>> GetPropertySettingsAsync(SelectRequest request, long FormPropertyId);
    Task<SelectResponse<List<PropertySetting>>> GetPropertySettingsAsync(SelectRequest request, long DocPropertyId, long FormId);
    Task<SelectResponse<PropertySetting>> GetPropertySettingAsync(SelectRequest request, long DocPropertyId, long FormId);
    Task<ActionResponse<List<PropertySetting>>> SavePropertySettingsAsync(ActionRequest request, List<Requests.PropertySetting> obj);
    Task<SelectResponse<List<FormProperty>>> GetFormDocTypesAsync(SelectRequest request, long FormId);

    Task<SelectResponse<List<Option>>> FormPropertiesAutoCompleteByFormIdAsync(SelectRequest srequest, long formid, string term, string authtoken);
    Task<SelectResponse<FormProperty>> GetFormPropertyByNameAsync(SelectRequest request, string FormPropertyName, long FormId);
    Task<SelectResponse<FormProperty>> GetFormPropertyByParentIdAsync(SelectRequest request, long ParentFormPropertyId);

    /// <summary>
    /// Unlike the lookups above, the first long keeps its meaning here: DocTypeId alone, or
    /// DocTypeId followed by FormId.
    /// </summary>
    Task<SelectResponse<List<FormProperty>>> GetFormPropertiesByDocTypeIdAsync(SelectRequest request, long DocTypeId);
    Task<SelectResponse<List<FormProperty>>> GetFormPropertiesByDocTypeIdAsync(SelectRequest request, long DocTypeId, long FormId);
    #endregion
 
    #region Controls

    Task<SelectResponse<Infos.Control>> GetControlByNameAsync(SelectRequest request, string ControlName);

    Task<SelectResponse<ControlProperty>> GetControlPropertyAsync(SelectRequest request, long ControlId, string PropertyName);

    Task<SelectResponse<List<Infos.Control>>> GetControlsAsync(SelectRequest request);

    /// <summary>
    /// A long binds to the ControlId overload and a string to the UniqueId overload;
    /// GetControlByUniqueIdAsync below takes the same string.
    /// </summary>
    Task<SelectResponse<Infos.Control>> GetControlAsync(SelectRequest request, long ControlId);

    Task<SelectResponse<Control>> GetControlAsync(SelectRequest request, string UniqueId);

    Task<SelectResponse<List<ControlProperty>>> GetControlPropertiesAsync(SelectRequest request, long ControlId);

    Task<ActionResponse> RefreshControlsAsync(ActionRequest request);

    /// <summary>
    /// The payload type is named by its full namespace rather than by the Requests prefix the other
    /// saves use, and the result is a plain ActionResponse that carries no saved object.
    /// </summary>
    Task<ActionResponse> SaveControlsAsync(ActionRequest request, Ellano.Platform.Objects.Forms.Requests.Control obj);

    Task<SelectResponse<ControlProperty>> GetOrCreateControlPropertyAsync(SelectRequest request, long ControlId, string PropertyName);

    Task<SelectResponse<ActionProvider>> GetActionAsync(SelectRequest request, string UniqueId);
    Task<SelectResponse<Control>> GetControlByUniqueIdAsync(SelectRequest request, string UniqueId);
    /// <summary>
    /// Returns a bare string, and the autocomplete settings arrive as a Requests payload instead of
    /// an id.
    /// </summary>
    Task<string> GetAutocompleteIdDataAsync(SelectRequest srequest, string ColumnValue, Requests.AutoCompleteProperty autocompleteinfo);

    #endregion

    #region CheckBoxcolumns

    /// <summary>
    /// Checkbox columns are read by doc property id or form property id, fetched or deleted by
    /// column id, and saved as a list that returns a list.
    /// </summary>
    Task<SelectResponse<List<CheckBoxColumn>>> GetCheckBoxColumnbydocpropidAsync(SelectRequest request, long DocPropertyId);
    Task<ActionResponse<CheckBoxColumn>> DeleteOptionForCheckBoxControlAsync(ActionRequest request, long CheckBoxColumnId);
    Task<SelectResponse<CheckBoxColumn>> GetCheckBoxColumnAsync(SelectRequest request, long CheckBoxColumnId);
    Task<ActionResponse<List<CheckBoxColumn>>> SaveCheckBoxForControlAsync(ActionRequest request, List<Requests.CheckBoxColumn> reqobj);
    Task<SelectResponse<List<CheckBoxColumn>>> GetCheckBoxColumnByFormPropertyIdAsync(SelectRequest request, long FormPropertyId);
    #endregion
   
    #region DocumentControlProperty

    /// <summary>
    /// Each control-specific save in this region has one shape: settings arrive as a string obj,
    /// followed by DocPropertyId, FormPropertyId and FormId. All three ids are long, so a call with
    /// them in the wrong order still compiles; named arguments help.
    /// </summary>
    Task<ActionResponse<string>> TextEditorFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> AutoCompleteFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> SubFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> DropDownFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);
    Task<ActionResponse<string>> CascadingAutocompleteFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> TagFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);
    Task<ActionResponse<string>> RadioBoxFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> Select2FormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> CheckBoxFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> SeriesFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    Task<ActionResponse<string>> ScanFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId);

    #endregion

    #region Form Roles

    /// <summary>
    /// Single-role overloads take no ids, three longs in the order AppConfigurationId, FormId,
    /// RoleId, two strings, or one AppConfigurationId; both numeric forms begin with
    /// AppConfigurationId.
    /// </summary>
    Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request);
    Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request, long AppConfigurationId, long FormId, long RoleId);
    Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request, string UniqueId, string AppUniqueId);
    Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request, long AppConfigurationId);
    Task<SelectResponse<List<FormRole>>> GetFormRolesAsync(SelectRequest request);
    Task<SelectResponse<List<FormRole>>> GetFormRolesAsync(SelectRequest request, long AppConfigurationId);

    Task<ActionResponse<FormRole>> SaveFormRoleAsync(ActionRequest request, Requests.FormRole fromRole);

    /// <summary>
    /// The result type here is FormRole, taken from a configuration id alone.
    /// </summary>
    Task<SelectResponse<FormRole>> GetFormByAppConfigurationAsync(SelectRequest srequest, long AppConfigurationId);
    Task<SelectResponse<List<FormRole>>> GetFormRolesByFormIdAsync(SelectRequest request, long FormId);

    Task<ActionResponse<FormRole>> DeleteFormRoleAsync(ActionRequest request, long FormRoleId);

    Task<SelectResponse<List<FormRole>>> GetFormRolesbyconfigidAsync(SelectRequest request, long AppConfigurationId);

    #endregion
  
    #region Sections

    Task<SelectResponse<List<Section>>> GetSectionsAsync(SelectRequest request, long FormId);
    Task<SelectResponse<Section>> GetSectionAsync(SelectRequest request, long SectionId);
    Task<SelectResponse<Section>> GetSectionAsync(SelectRequest request, long FormId, string SectionName);
    Task<ActionResponse<SectionProperty>> SaveSectionPropertyAsync(ActionRequest request, Requests.SectionProperty obj);
    Task<ActionResponse<Section>> DeleteSectionAsync(ActionRequest request, long SectionId);
    Task<ActionResponse<Section>> SaveSectionAsync(ActionRequest request, Requests.Section obj);

    Task<SelectResponse<SectionProperty>> GetSectionPropertyAsync(SelectRequest request, long SectionPropertyId);
    /// <summary>
    /// With one long the id is SectionId; with two it is FormId then SectionId, so SectionId moves
    /// to second place once FormId is given.
    /// </summary>
    Task<SelectResponse<List<SectionProperty>>> GetSectionPropertiesAsync(SelectRequest request, long SectionId);
    Task<SelectResponse<List<SectionProperty>>> GetSectionPropertiesAsync(SelectRequest request, long FormId, long SectionId);
    Task<ActionResponse<SectionProperty>> DeleteSectionPropertybyIdAsync(ActionRequest request, long SectionPropertyId);

    #endregion

    #region dropdowncolumns

    Task<SelectResponse<List<DropDownColumn>>> ParentDocPropertyAsync(SelectRequest request, long DocPropertyId);
    /// <summary>
    /// The order is DocPropertyId then DropDownParentId, both long.
    /// </summary>
    Task<SelectResponse<List<DropDownColumn>>> ChildDropDownColumnsAsync(SelectRequest request, long DocPropertyId, long DropDownParentId);
    Task<ActionResponse<List<DropDownColumn>>> SaveOptionForControlAsync(ActionRequest request, List<Requests.DropDownColumn> reqobj);
    Task<ActionResponse<DropDownColumn>> DeleteOptionForControlAsync(ActionRequest request, long DropDownColumnId);
    Task<SelectResponse<DropDownColumn>> GetDropDownColumnAsync(SelectRequest request, long DropDownColumnId);

    Task<SelectResponse<List<DropDownColumn>>> GetDropDownColumnsByFormPropertyIdAsync(SelectRequest request, long FormPropertyId);
    #endregion

    #region Validations

    Task<ActionResponse<Validation>> SaveValidationAsync(ActionRequest request, Requests.Validation reqobj);
    Task<SelectResponse<Validation>> GetValidationAsync(SelectRequest request, long ValidationId);
    Task<SelectResponse<List<Validation>>> GetValidationsAsync(SelectRequest request);
    Task<SelectResponse<List<Validation>>> GetValidationsAsync(SelectRequest request, long DocPropertyId);

    #endregion

    #region AutoCompleteProperties

    Task<ActionResponse<AutoCompleteProperty>> SaveAutocompletePropertiesAsync(ActionRequest request, Requests.AutoCompleteProperty reqobj);
    Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyAsync(SelectRequest request, long DocPropertyId);
    /// <summary>
    /// After DocPropertyId, Ids, ColumnName, Value and search are all strings, then Pagesize and
    /// PageIndex are ints and FormId is a long, so swapped strings or swapped page values compile
    /// unnoticed.
    /// </summary>
    Task<SelectResponse<Json>> GetDynamicMultiSelectListsAsync(SelectRequest request, long DocPropertyId, string Ids, string ColumnName, string Value,
     string search, int Pagesize, int PageIndex, long FormId);


    /// <summary>
    /// FormPropertyId comes before FormId, and term, authtoken and BindedData are the last three
    /// strings, all positional.
    /// </summary>
    Task<SelectResponse<List<Option>>> GetDynamicAutoCompleteAsync(SelectRequest request, long DocPropertyId, string ColumnName, string Value, long FormPropertyId, long FormId, string term, string authtoken, string BindedData);


    Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyByIdAsync(SelectRequest request, long TextFormPropertyId);
    Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyAsync(SelectRequest request, long DocPropertyId, long FormId);

    Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyByFormPropertyIdAsync(SelectRequest request, long FormPropertyId);

    Task<SelectResponse<CascadingAutocomplete>> GetCascadingAutoCompleteByFormPropertyIdAsync(SelectRequest request, long FormPropertyId);
    Task<ActionResponse<CascadingAutocomplete>> SaveCascadingAutoCompleteAsync(ActionRequest request, Requests.CascadingAutocomplete obj);
    Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropByAutoCompleteIdAsync(SelectRequest request, long AutoCompletePropertyId);
    /// <summary>
    /// A lone long here is a CascadingId, while two longs are DocPropertyId then FormId, so the
    /// first argument changes meaning with the argument count.
    /// </summary>
    Task<SelectResponse<CascadingAutocomplete>> GetCascadingAutoCompleteDataAsync(SelectRequest request, long CascadingId);

    Task<SelectResponse<CascadingAutocomplete>> GetCascadingAutoCompleteDataAsync(SelectRequest request, long DocPropertyId, long FormId);

    #endregion

    #region Summernote Properties

    Task<ActionResponse<SummerNoteProperty>> SaveSummerNotePropertiesAsync(ActionRequest request, Requests.SummerNoteProperty reqobj);

    Task<SelectResponse<SummerNoteProperty>> GetSummerNotePropertyByIdAsync(SelectRequest request, long SummerNotePropertyId);

    #endregion

    /// <summary>
    /// Both dynamic saves take field values as an ExpandoObject, which implements
    /// IDictionary&lt;string, object&gt;, so values are added by key at runtime;
    /// SaveDynamicFormAsync also takes doc parameter payloads, a subFormId and a FromForm flag.
    /// </summary>
    Task<ActionResponse> SaveDynFormAsync(ActionRequest request, long FormId, ExpandoObject obj);
    Task<ActionResponse> SaveDynamicFormAsync(ActionRequest request, long FormId, ExpandoObject reqObj, 
                                                                  List<Requests.DocParameter> docParameters, long subFormId, bool FromForm);
    Task<ActionResponse> ValidateAsync(ActionRequest request, long FormId, ExpandoObject reqobj);

    /// <summary>
    /// The two export overloads return different shapes: the four-argument one yields a bare
    /// FormExport, the two-argument one a SelectResponse; BuildFormRequestAsync wraps a FormExport
    /// in a SelectResponse and adds an IsFormDuplicate flag.
    /// </summary>
    Task<FormExport> ExportFormAsync(SelectRequest request, long InstalledAppId, string AppConfigurationUniqueId, long FormId);
    Task<SelectResponse> ExportFormAsync(SelectRequest srequest, long FormId);

    Task<ActionResponse<Form>> ImportFormAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath);

    Task<SelectResponse<FormExport>> BuildFormRequestAsync(SelectRequest sRequest, long InstalledAppId, string AppConfigurationUniqueId, long FormId, bool IsFormDuplicate);

    /// <summary>
    /// This import takes a FormExport, the type that the export and build methods above produce,
    /// plus two positional bool flags.
    /// </summary>
    Task<ActionResponse<Form>> ImportFormAsync(ActionRequest request, FormExport forminfo, bool Isduplicate, bool IsAppDuplicate);

    /// <summary>
    /// The overload is chosen by integer type: an int binds to the ActionProviderType list lookup
    /// and a long to the single FormActionProviderId lookup. A literal such as 3 is an int, so
    /// looking up by id needs a long variable or 3L.
    /// </summary>
    Task<SelectResponse<List<ActionProvider>>> GetFormActionAsync(SelectRequest request, int ActionProviderType);
    Task<SelectResponse<ActionProvider>> GetFormActionAsync(SelectRequest srequest, long FormActionProviderId);

    Task<SelectResponse<List<FormActionProvider>>> GetAllFormActionProvidersAsync(SelectRequest request);

    Task<ActionResponse> RefreshActionProvidersAsync(ActionRequest request);

    /// <summary>
    /// Returns the list directly rather than a Task, so callers use it without awaiting, and it
    /// takes no request object.
    /// </summary>
    List<IFormActionProvider> GetActionProvidersAsync();
    Task<SelectResponse<ActionProvider>> GetActionProviderByUnqueIdAsync(SelectRequest srequest, string actionproviderUniqueId);

    #region ScanProperty

    Task<ActionResponse<ScanProperty>> SaveScanPropertiesAsync(ActionRequest request, Requests.ScanProperty reqobj);

    Task<SelectResponse<ScanProperty>> GetScanPropertyByIdAsync(SelectRequest request, long ScanPropertyId);
    Task<SelectResponse<ScanProperty>> GetScanPropertyByFormPropertyIdAsync(SelectRequest request, long FormPropertyId);
    #endregion

    /// <summary>
    /// Series settings are read either by doc property id or by the referenced form property id.
    /// </summary>
    Task<SelectResponse<SeriesSetting>> GetSerieSettingByDocpropertyIdAsync(SelectRequest request, long DocpropertyId);
    Task<ActionResponse<SeriesSetting>> SaveSerieSettingsAsync(ActionRequest request, Requests.SeriesSetting reqobj);
    Task<SelectResponse<SeriesSetting>> GetSerieSettingByRefFormpropertyIdAsync(SelectRequest request, long FormpropertyId);


    Task<SelectResponse<ActionProvider>> GetruleFormActionAsync(SelectRequest srequest, string actionprovidername);

    Task<ActionResponse<FormProperty>> SaveTextFormpropertyForPortabilityAsync(ActionRequest arequest, long ParentFormPropertyId, string TextColumnName);

    /// <summary>
    /// The result is SelectResponse&lt;dynamic&gt;, so the data's members are bound at runtime and
    /// a misspelt member fails only when it is accessed; Page and PageSize are ints, and
    /// IsEnableCount is the last positional flag.
    /// </summary>
    Task<SelectResponse<dynamic>> GetDynamicReportDataAsync(SelectRequest srequest, long ReportId, List<DynamicFilters> Parameters, string SearchTerm, int Page, int PageSize, string SelectedIds, string IdColumn, bool IsEnableCount);
}
