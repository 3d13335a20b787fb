/*
 * Saves the configuration of three kinds of form control: a select2 autocomplete, a checkbox
 * option list and a series setting. Each method takes a JSON string from the caller and
 * deserializes it, then fills in ids by looking up records that already exist, and saves through
 * other FormManager and manager calls. It returns the saved configuration serialized back to JSON
 * inside an ActionResponse. Reads go through a SelectRequest built from the ActionRequest, while
 * saves, deletes and imports receive the original ActionRequest. Every error response uses the
 * code "417". The select2 path also moves portability import columns off an old hidden-field text
 * property and adds a "<column>_text" column to the doc type table.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Core.Helpers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Portability.Managers;
using Ellano.Data.Enums;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Objects;
using Ellano.Platform.Portability.Enums;
using Ellano.Platform.Portability.Infos;
using Ellano.Utilities;
using System.Text.Json;
using SeriesSetting = Ellano.Platform.Forms.Requests.SeriesSetting;
using AutoCompleteProperty = Ellano.Platform.Forms.Requests.AutoCompleteProperty;
using CheckBoxColumn = Ellano.Platform.Forms.Requests.CheckBoxColumn;
using DocProperty = Ellano.Platform.Forms.Requests.DocProperty;
using Control = Ellano.Platform.Forms.Infos.Control;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;

namespace Ellano.Platform.Forms.Managers
{
    using Data;
    partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Null or empty obj skips all work and returns success with an empty string. Otherwise the
        /// steps run in this order: resolve the existing autocomplete id and the report, save,
        /// replace the hidden text property, make sure the "_text" doc property exists, and
        /// serialize the saved record.
        /// </summary>
        public async Task<ActionResponse<string>> Select2FormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            // Stays empty unless the autocomplete save returns a record, so callers can get a
            // success response whose payload is an empty string.
            string controljson = string.Empty;

            if (!string.IsNullOrEmpty(obj))
            {
                // Filters set on srequest further down are never cleared, so every later lookup in
                // this method that uses srequest runs with them.
                var srequest = SelectRequest.FromRequest(request);
                var deserializeObj = obj.DeserializeJson<AutoCompleteProperty>();
                // Stays 0 when no autocomplete property is linked to FormPropertyId; that 0 is
                // what goes into the save request.
                var autocompletepropertyid = 0L;
                var autoprop = await GetAutoCompletePropertyByFormPropertyIdAsync(srequest, FormPropertyId);
                if (autoprop.Result != null)
                {
                    autocompletepropertyid = autoprop.Result.AutoCompletePropertyId;
                }
                var docpropertyinfo = await doctypeManager.GetDocPropertybyIdAsync(srequest, DocPropertyId);
                // A ReportId of 0 means the payload identifies the report only by ReportUniqueId.
                // If a ReportRequest is also present, the report is imported and the imported id
                // replaces the looked-up one. For example, unique id lookup gives 0 and the import
                // returns 42, so 42 is saved.
                if (deserializeObj.ReportId == 0)
                {
                    var reportinfo = await reportManager.GetReportAsync(srequest, deserializeObj.ReportUniqueId);
                    deserializeObj.ReportId = reportinfo.Result == null ? 0 : reportinfo.Result.ReportId;
                    if (deserializeObj.ReportRequest != null)
                    {
                        var reportdata = await reportManager.ImportReportAsync(request, deserializeObj.ReportRequest, false);
                        // A failed import stops the whole save before any autocomplete record is
                        // written.
                        if (reportdata.Result == null)
                        {
                            return ActionResponse<string>.CreateErrorResponse("417", "Error while importing " + docpropertyinfo.Result.DocPropertyName + " select2 Report");
                        }
                        deserializeObj.ReportId = reportdata.Result == null ? 0 : reportdata.Result.ReportId;
                    }
                }
                var autocompleinfo = await GetAutoCompletePropertyAsync(srequest, DocPropertyId);
                deserializeObj.AutoCompletePropertyId = autocompleinfo.Result == null ? deserializeObj.AutoCompletePropertyId : autocompleinfo.Result.AutoCompletePropertyId;
                // The request copies the client's settings, but DocPropertyId and FormPropertyId
                // come from the method parameters and AutoCompletePropertyId comes from the lookup
                // by form property. Any ids of these kinds in the payload are ignored. If that
                // lookup found id 12, the save targets 12; if it found nothing, it gets 0.
                var Autoreq = new AutoCompleteProperty()
                {
                    AutoCompleteIdColumn = deserializeObj.AutoCompleteIdColumn,
                    AutoCompleteTextColumn = deserializeObj.AutoCompleteTextColumn,
                    ReportId = deserializeObj.ReportId,
                    DataListName = deserializeObj.DataListName,
                    IsTagSelect = deserializeObj.IsTagSelect,
                    IsIncludeAllOption = deserializeObj.IsIncludeAllOption,
                    FormId = deserializeObj.FormId,
                    AppConfigId = deserializeObj.AppConfigId,
                    DocPropertyId = DocPropertyId,
                    AutoCompleteFilterColumn = deserializeObj.AutoCompleteFilterColumn,
                    AutoCompletePropertyId = autocompletepropertyid,
                    Parameters = deserializeObj.Parameters,
                    FormPropertyId = FormPropertyId
                };

                // An error status stops here, and the save's message is appended to the error
                // text.
                var result = await SaveAutocompletePropertiesAsync(request, Autoreq);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse<string>.CreateErrorResponse("417", "Error while Saving Auto complete properties - " + result.Message);
                }
                // A non-error response with a null Result skips the text-property and doc-property
                // steps and falls through to the empty success response.
                if (result.Result != null)
                {
                    // Text FormPropert Save
                    var textpropRes = await SaveTextFormpropertyForPortabilityAsync(request, FormPropertyId, deserializeObj.AutoCompleteTextColumn);
                    // An error from the text property save is not returned; it only skips the
                    // hidden-field cleanup, and the method goes on to the doc property step.
                    if (textpropRes.Status != ResponseStatus.Error)
                    {
                        // Builds a subquery of control ids whose ControlName equals that
                        // hidden-field name. The IN filter below then limits the name lookup to
                        // form properties that use such a control. The lookup finds the old hidden
                        // property named after AutoCompleteTextColumn in FormId.
                        var controlexp = Exp.Eq(Control.Property.ControlName.ToString(), "Ellano_Platform_Forms_Forms_Control_HiddenField");
                        var select = new Select().Where(controlexp).Columns(Control.Property.ControlId.ToString());


                        var textexp = Exp.In(FormProperty.Property.ControlId.ToString(), select);

                        srequest.Filter(textexp);
                        var oldtextformprop = await GetFormPropertyByNameAsync(srequest, deserializeObj.AutoCompleteTextColumn, FormId);
                        // When such a hidden property exists, its portability import columns are
                        // repointed to the form property returned by the text save, and only then
                        // is it deleted. Deleting first would leave those import columns pointing
                        // at a removed property.
                        if (oldtextformprop.Result != null)
                        {
                            //change portability import column to new textbox
                            var oldimportcolexp = srequest.Filter();
                            // The import-column condition is ANDed onto the hidden-field filter
                            // already on srequest rather than replacing it.
                            oldimportcolexp &= Exp.Eq(ImportColumn.Property.FormPropertyId.ToString(), oldtextformprop.Result.FormPropertyId);

                            srequest.Filter(oldimportcolexp);

                            var oldimportcolumns = await portabilityManager.GetImportColumnsAsync(srequest);
                            if (oldimportcolumns.Result != null && oldimportcolumns.Result.Count > 0)
                            {
                                foreach (var importcol in oldimportcolumns.Result)
                                {
                                    // The first failed update returns an error; updates already
                                    // made earlier in the loop are not reverted by this method.
                                    var _portabilityResult = await portabilityManager.UpdateFormPropertyIdAsync(request, importcol.ImportColumnId, textpropRes.Result.FormPropertyId);
                                    if (_portabilityResult.Status == ResponseStatus.Error)
                                    {
                                        return ActionResponse<string>.CreateErrorResponse("417", "Error while updating portability Import Column" + textpropRes.Result.FormPropertyName);
                                    }
                                }
                            }
                            //delete old text property
                            var delresult = await DeleteFormPropertyAsync(request, oldtextformprop.Result.FormPropertyId);
                            if (delresult.Status == ResponseStatus.Error)
                            {
                                return ActionResponse<string>.CreateErrorResponse("417", delresult.Message);
                            }
                        }
                    }

                    // Reads the select2 form property itself to get its column name, doc type id,
                    // table name and data type for the "_text" companion.
                    var formpropinfo = await GetFormPropertyAsync(srequest, FormPropertyId);
                    if (formpropinfo.Result != null)
                    {
                        // Looks for a doc property whose unique id is the column name plus "_text"
                        // in the same doc type. For a column "customer" it looks for
                        // "customer_text".
                        var docpropinfo = await doctypeManager.GetDocPropertiesbyUniqueIdAsync(srequest, formpropinfo.Result.PropColumnName + "_text", formpropinfo.Result.DocTypeId);
                        if (docpropinfo.Result == null)
                        {
                            // The physical column is added before its DocProperty metadata is
                            // saved. If the metadata save below fails, the method returns an error
                            // but does not remove the added column.
                            Alter RenameCol = new Ellano.Data.Sql.Alter(formpropinfo.Result.DocTypeTableName, formpropinfo.Result.DocTypeTableName);
                            // Adds a string column of length 500 with ModifyType.Add; the
                            // DocProperty below records the same length 500 so the metadata
                            // matches the column.
                            RenameCol.StringColumn(formpropinfo.Result.PropColumnName + "_text", true, 500, null, null, Ellano.Data.Enums.ModifyType.Add, null, false);
                            await _repository.ExecuteAsync(request, RenameCol);
                            // The companion doc property reuses the select2 property's DataTypeId
                            // and table, uses the same "_text" name for DocPropertyName, UniqueId
                            // and PropColumnName, and has ControlId 0 with width "6".
                            var docPropertyObj = new DocProperty();
                            docPropertyObj.DocPropertyName = formpropinfo.Result.PropColumnName + "_text";
                            docPropertyObj.UniqueId = formpropinfo.Result.PropColumnName + "_text";
                            docPropertyObj.DocTypeId = formpropinfo.Result.DocTypeId;
                            docPropertyObj.DataTypeId = formpropinfo.Result.DataTypeId;
                            docPropertyObj.PropTableName = formpropinfo.Result.DocTypeTableName;
                            docPropertyObj.PropColumnName = formpropinfo.Result.PropColumnName + "_text";
                            docPropertyObj.IsDefault = false;
                            docPropertyObj.ControlId = 0;
                            docPropertyObj.PropertyWidth = "6";
                            docPropertyObj.Length = 500;
                            docPropertyObj.Scale = 0;
                            docPropertyObj.NotNull = false;
                            docPropertyObj.IndexNumber = 0;
                            docPropertyObj.IsUnique = false;
                            docPropertyObj.IsContact = false;
                            var docpropertyresult = await doctypeManager.SaveDocPropertyAsync(request, docPropertyObj);
                            if (docpropertyresult.Status == ResponseStatus.Error)
                            {
                                return ActionResponse<string>.CreateErrorResponse("417", "Select2 FormProperty Save Failed : Saving DocProperty Failed - " + docpropertyresult.Message);
                            }
                        }
                    }
                    // The returned JSON mirrors the saved record, except that Parameters comes
                    // from the client payload and FormPropertyId from the method parameter.
                    var data = result.Result;
                    var reqForJson = new AutoCompleteProperty
                    {
                        AutoCompleteIdColumn = data.AutoCompleteIdColumn,
                        AutoCompleteTextColumn = data.AutoCompleteTextColumn,
                        ReportId = data.ReportId,
                        DataListName = data.DataListName,
                        IsTagSelect = data.IsTagSelect,
                        IsIncludeAllOption = data.IsIncludeAllOption,
                        FormId = data.FormId,
                        AppConfigId = data.AppConfigId,
                        DocPropertyId = data.DocPropertyId,
                        AutoCompleteFilterColumn = data.AutoCompleteFilterColumn,
                        AutoCompletePropertyId = data.AutoCompletePropertyId,
                        Parameters=deserializeObj.Parameters,
                        FormPropertyId = FormPropertyId
                    };
                    // System.Text.Json with default options writes the property names exactly as
                    // declared on AutoCompleteProperty.
                    controljson = JsonSerializer.Serialize(reqForJson);
                }

            }
            // Also reached when obj is null or empty, so an empty payload counts as success here,
            // unlike the checkbox save.
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
        /// <summary>
        /// Syncs the checkbox options of a form property with the list sent by the client. It first
        /// deletes stored options that are missing from the list, then fills in control ids, saves
        /// the whole list and returns the saved rows as JSON. A null or empty obj is an error here.
        /// </summary>
        public async Task<ActionResponse<string>> CheckBoxFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            var controljson = string.Empty;
            if (!string.IsNullOrEmpty(obj))
            {
                var deserializeObj = obj.DeserializeJson<List<CheckBoxColumn>>();
                var chkboxList = new List<CheckBoxColumn>();
                var dropDownReqForJson = new List<CheckBoxColumn>();
                var srequest = SelectRequest.FromRequest(request);
                var chkboxinfo = await GetCheckBoxColumnByFormPropertyIdAsync(srequest, FormPropertyId);
                // Ids are compared as strings. New options that arrive with id 0 add "0" to the
                // set. For example, stored 5, 7, 9 and incoming 5, 9, 0 give the set
                // {"5","9","0"}, so only option 7 is deleted.
                HashSet<string> diffids = new HashSet<string>(deserializeObj.Select(p => p.CheckBoxColumnId.ToString()));
                if (chkboxinfo.Result != null && chkboxinfo.Result.Count > 0)
                {
                    List<Ellano.Platform.Forms.Infos.CheckBoxColumn> deleteinfo = chkboxinfo.Result.Where(a => !diffids.Contains(a.CheckBoxColumnId.ToString())).ToList();
                    if (deleteinfo != null && deleteinfo.Count > 0)
                    {
                        foreach (var delinfo in deleteinfo)
                        {
                            // Stored rows with id 0 are skipped, so no delete is ever issued for
                            // id 0.
                            if (delinfo.CheckBoxColumnId != 0)
                            {
                                await DeleteOptionForCheckBoxControlAsync(request, delinfo.CheckBoxColumnId);
                            }
                        }
                    }
                }

                foreach (var dropDwn in deserializeObj)
                {
                    // The control is resolved by unique id only when the payload has no ControlId.
                    // If no control matches, ControlId stays 0.
                    if (!string.IsNullOrEmpty(dropDwn.Controluniqueid) && dropDwn.ControlId == 0)
                    {
                        var controlinfo = await GetControlAsync(srequest, dropDwn.Controluniqueid);
                        dropDwn.ControlId = controlinfo.Result != null ? controlinfo.Result.ControlId : 0;
                    }
                    // A payload id that matches no stored checkbox column is reset to 0, so the
                    // save receives it as a row without an existing id.
                    var checkboxinfo = await GetCheckBoxColumnAsync(srequest, dropDwn.CheckBoxColumnId);
                    if (checkboxinfo.Result == null)
                        dropDwn.CheckBoxColumnId = 0;
                    // DocPropertyId and FormPropertyId come from the method parameters and
                    // override any values in the payload.
                    var checkboxReq = new Ellano.Platform.Forms.Requests.CheckBoxColumn()
                    {
                        CheckBoxColumnId = dropDwn.CheckBoxColumnId,
                        DocPropertyId = DocPropertyId,
                        ColumnText = dropDwn.ColumnText,
                        ColumnValue = dropDwn.ColumnValue,
                        ControlId = dropDwn.ControlId,
                        IndexNumber = dropDwn.IndexNumber,
                        IsMultiple = dropDwn.IsMultiple,
                        IsSwitch = dropDwn.IsSwitch,
                        FormPropertyId = FormPropertyId
                    };
                    chkboxList.Add(checkboxReq);

                }
                // All options go to the save in one call after the deletes have already run, so an
                // error here leaves those deletes in place.
                var result = await SaveCheckBoxForControlAsync(request, chkboxList);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse<string>.CreateErrorResponse("417", "CheckBox FormProperty Saving Failed :  Save CheckBox For Control - " + result.Message);
                }
                // A null Result still returns success with an empty string. Otherwise each saved
                // row is copied into the response with FormPropertyId taken from the parameter.
                if (result.Result != null)
                {
                    foreach (var data in result.Result)
                    {
                        var checkBoxReq = new Ellano.Platform.Forms.Requests.CheckBoxColumn()
                        {
                            CheckBoxColumnId = data.CheckBoxColumnId,
                            DocPropertyId = data.DocPropertyId,
                            ColumnText = data.ColumnText,
                            ColumnValue = data.ColumnValue,
                            ControlId = data.ControlId,
                            IndexNumber = data.IndexNumber,
                            IsMultiple = data.IsMultiple,
                            IsSwitch = data.IsSwitch,
                            FormPropertyId = FormPropertyId
                        };
                        dropDownReqForJson.Add(checkBoxReq);
                    }
                    controljson = JsonSerializer.Serialize(dropDownReqForJson);
                }
                return ActionResponse<string>.CreateSuccessResponse("success", controljson);
            }
            // Reached only for a null or empty obj.
            return ActionResponse<string>.CreateErrorResponse("417", "CheckBox FormProperty Save is empty");
        }
        /// <summary>
        /// Builds a series setting that ties the series control's form property (RefFormPropertyId)
        /// to a code form property (FormPropertyId) on the same form. A save happens only if the
        /// request ends up with a non-zero FormPropertyId, and the method returns success with
        /// either the saved setting as JSON or an empty string.
        /// </summary>
        public async Task<ActionResponse<string>> SeriesFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            string controljson = string.Empty;
            var Autoreq = new SeriesSetting();
            var srequest = SelectRequest.FromRequest(request);
            // Checks only for null, so an empty string still goes to deserialization.
            if (obj != null)
            {
                var deserializeObj = obj.DeserializeJson<SeriesSetting>();
                // The unique id doubles as the property name and is looked up within FormId. When
                // it is found, its id replaces the payload's FormPropertyId; when it is not found,
                // the payload's value is kept.
                if (!string.IsNullOrEmpty(deserializeObj.FormPropertUniqueId))
                {
                    deserializeObj.FormPropertyName = deserializeObj.FormPropertUniqueId;
                    var codeformpropinfo = await GetFormPropertyByNameAsync(srequest, deserializeObj.FormPropertUniqueId, FormId);
                    if (codeformpropinfo.Result != null)
                    {
                        deserializeObj.FormPropertyId = codeformpropinfo.Result.FormPropertyId;
                    }
                }
                var IsManualSeries = deserializeObj.IsManualSeries;

                // Only a manual series builds a save request. For a non-manual payload, Autoreq
                // stays the freshly constructed SeriesSetting.
                if (IsManualSeries == true)
                {
                    long SeriesSettingPropertyId = 0;

                    // The existing setting is found through the series control's own form
                    // property, so saving again reuses its SeriesSettingPropertyId. When none
                    // exists, the id stays 0.
                    var seriessettinginfo = await GetSerieSettingByRefFormpropertyIdAsync(srequest, FormPropertyId);
                    if (seriessettinginfo.Result != null)
                    {
                        SeriesSettingPropertyId = seriessettinginfo.Result.SeriesSettingPropertyId;
                    }


                    // FormPropertyId holds the resolved code property and RefFormPropertyId the
                    // series control's property passed in; the two must not be swapped.
                    Autoreq = new SeriesSetting()
                    {
                        SeriesSettingPropertyId = SeriesSettingPropertyId,
                        FormPropertyId = deserializeObj.FormPropertyId,
                        FormId = FormId,
                        FormPropertyName = deserializeObj.FormPropertyName,
                        IsManualSeries = deserializeObj.IsManualSeries,
                        DocPropertyId = DocPropertyId,
                        RefFormPropertyId = FormPropertyId
                    };
                }
            }
            else
                Autoreq = new SeriesSetting()
                {
                    SeriesSettingPropertyId = 0,
                    FormPropertyId = 0,
                    FormPropertyName = "code",
                    IsManualSeries = false,
                    DocPropertyId = DocPropertyId,
                    RefFormPropertyId = FormPropertyId
                };
            // Skips the save and returns an empty string whenever no code form property id was set
            // on the request.
            if (Autoreq.FormPropertyId != 0)
            {
                // Only a null Result is checked here; in that case controljson stays empty and
                // success is returned.
                var result = await SaveSerieSettingsAsync(request, Autoreq);
                if (result.Result != null)
                {
                    var data = result.Result;
                    // The text property save and the JSON output happen only when a payload was
                    // supplied.
                    if (obj != null)
                    {
                        // Text FormPropert Save
                        var textpropRes = await SaveTextFormpropertyForPortabilityAsync(request, FormPropertyId, "Name");

                        // FormId comes from the method parameter; every other field is read back
                        // from the saved setting.
                        var reqForJson = new SeriesSetting()
                        {
                            FormPropertyId = data.FormPropertyId,
                            DocPropertyId = data.DocPropertyId,
                            FormPropertyName = data.FormPropertyName,
                            SeriesSettingPropertyId = data.SeriesSettingPropertyId,
                            IsManualSeries = data.IsManualSeries,
                            FormId = FormId,
                            RefFormPropertyId = data.RefFormPropertyId
                        };
                        controljson = JsonSerializer.Serialize(reqForJson);
                    }

                }
            }
            // Every path that gets here reports success, including those where no series setting
            // was saved.
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
    }
}
