/*
 * Three save routines share one shape. Each one parses a JSON payload for a form property control:
 * a cascading autocomplete, a tag setting, or a list of radio box options. It then turns the
 * unique ids in the payload into numeric ids, using lookups on this manager and on the doctype,
 * report and tag managers, and saves the result. The saved record is returned as a JSON string
 * inside an ActionResponse. Reads use a SelectRequest built from the incoming ActionRequest, and
 * writes receive the original request. Every lookup runs before the main save, and an empty
 * payload ends in a 417 "No Data" error.
 */
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Forms.Requests;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Saving Cascading FormProperty
        /// </summary>
        /// <param name="request">request</param>
        /// <param name="obj">Request Param Message in String</param>
        /// <param name="DocPropertyId">Id of DocProperty</param>
        /// <param name="FormPropertyId">Id of FormProperty</param>
        /// <param name="FormId">Id of Form</param>
        /// <returns>The saved cascading autocomplete setting as JSON</returns>
        public async Task<ActionResponse<string>> CascadingAutocompleteFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            // Stays empty unless a saved result is serialized, and in this method it is only
            // assigned just before the success return.
            var controljson = string.Empty;
            // A null or empty payload skips all work and reaches the "No Data" error at the end.
            if (!string.IsNullOrEmpty(obj))
            {
                var deserializeObj = obj.DeserializeJson<CascadingAutocomplete>();
                var srequest = SelectRequest.FromRequest(request);
                // Fetched up front only to supply the property name for the import error message
                // below.
                var docpropertyinfo = await this.doctypeManager.GetDocPropertybyIdAsync(srequest, DocPropertyId);
                // A ReportId of 0 means the report comes by unique id and is looked up locally. If
                // an embedded ReportRequest is present, it is imported and the imported id
                // replaces the lookup result. For example, a lookup that finds report 12 is
                // overridden by the imported report's id. A non-zero ReportId from the payload is
                // used as it is.
                if (deserializeObj.ReportId == 0)
                {
                    var reportinfo = await this.reportManager.GetReportAsync(srequest, deserializeObj.ReportUniqueId);
                    deserializeObj.ReportId = reportinfo.Result == null ? 0 : reportinfo.Result.ReportId;
                    if (deserializeObj.ReportRequest != null)
                    {
                        var reportdata = await this.reportManager.ImportReportAsync(request, deserializeObj.ReportRequest, false);
                        // A failed import returns before anything is saved.
                        if (reportdata.Result == null) return ActionResponse<string>.CreateErrorResponse("error", "Error while importing " + docpropertyinfo.Result.DocPropertyName + " Cascading AutoComplete Report");
                        deserializeObj.ReportId = reportdata.Result == null ? 0 : reportdata.Result.ReportId;
                    }
                }
                // Starts with a null Result, so when FormId is 0 the CascadingId below becomes 0.
                var autocompleinfo = new SelectResponse<Infos.CascadingAutocomplete>();
                if (FormId != 0)
                {
                    // The cascading record already stored for this property on this form; its
                    // CascadingId is carried into the save request.
                    autocompleinfo = await this.GetCascadingAutoCompleteDataAsync(srequest, DocPropertyId, FormId);
                }

                deserializeObj.CascadingId = autocompleinfo.Result == null ? 0 : autocompleinfo.Result.CascadingId;
                // Turns the control's unique id into its numeric ControlId, and an unknown id
                // aborts the whole save. With no unique id, the payload's ControlId is kept.
                if (!string.IsNullOrEmpty(deserializeObj.ControlUniqueId))
                {
                    var controlinfo = await this.GetControlByUniqueIdAsync(srequest, deserializeObj.ControlUniqueId);
                    if (controlinfo.Result == null) return ActionResponse<string>.CreateErrorResponse("error", "Cascading AutoComplete Not Found");
                    deserializeObj.ControlId = controlinfo.Result.ControlId;
                }
                // Both the parent property name and the form's unique id are required. If the form
                // or the property is not found, ParentDocPropertyId keeps the payload's value
                // without any error.
                if (!string.IsNullOrEmpty(deserializeObj.ParentFormPropertyUniqueId) && !string.IsNullOrEmpty(deserializeObj.FormUniqueId))
                {
                    var forminfo = await this.GetFormAsync(srequest, deserializeObj.FormUniqueId);
                    if (forminfo.Result != null)
                    {
                        var parentformpropertyinfo = await this.GetFormPropertyByNameAsync(srequest, deserializeObj.ParentFormPropertyUniqueId, forminfo.Result.FormId);
                        if (parentformpropertyinfo.Result != null) deserializeObj.ParentDocPropertyId = parentformpropertyinfo.Result.DocPropertyId;
                    }
                }
                // Captured so it can be echoed in the returned JSON, because the save request only
                // carries ParentFormPropertyId.
                var parentDocPropertyId = deserializeObj.ParentDocPropertyId;
                // Maps the parent doc property to its form property on the current form, and
                // ParentFormPropertyId is 0 when none is found.
                var parentPropInfo = await this.GetFormPropertyAsync(srequest, parentDocPropertyId, FormId);
                // DocPropertyId, FormPropertyId and FormId come from the method arguments, not
                // from the payload.
                var cascadingReq = new CascadingAutocomplete()
                {
                    CascadingId = deserializeObj.CascadingId,
                    ControlId = deserializeObj.ControlId,
                    DocPropertyId = DocPropertyId,
                    FormPropertyId = FormPropertyId,
                    FormId = FormId,
                    ReportId = deserializeObj.ReportId,
                    ReportColumnText = deserializeObj.ReportColumnText,
                    ReportColumnValue = deserializeObj.ReportColumnValue,
                    ApplyFor = deserializeObj.ApplyFor,
                    ParentFormPropertyId = parentPropInfo.Result == null ? 0 : parentPropInfo.Result.FormPropertyId
                };
                var result = await this.SaveCascadingAutoCompleteAsync(request, cascadingReq);
                // A failed save returns 417 with the save's own message appended.
                if (result.Status == ResponseStatus.Failure)
                {
                    return ActionResponse<string>.CreateErrorResponse("417", "Failed Saving CascadingAutocomplete : " + "Save Cascading AutoComplete Failed" + " - " + result.Message);
                }
                // A save that does not fail but has a null Result falls through to the "No Data"
                // error.
                if (result.Result != null)
                {
                    // The text column name is also saved as a text form property. If that fails, a
                    // 417 is returned even though the cascading record was already saved.
                    var textpropres = await this.SaveTextFormpropertyForPortabilityAsync(request, FormPropertyId, deserializeObj.ReportColumnText);
                    if (textpropres.Status == ResponseStatus.Failure)
                    {
                        return ActionResponse<string>.CreateErrorResponse("417", "Failed Saving CascadingAutocomplete : Text Formproperty For Portability Failed" + " - " + textpropres.Message);
                    }
                    // These stay 0, or empty for the name, when the report or a matching column is
                    // not found.
                    var reportColumnTextId = 0L;
                    var reportColumnValueId = 0L;
                    var applyForId = 0L;
                    var reportName = "";
                    // The report is re-read by the saved ReportId only to get its display name.
                    var reportInfo = await this.reportManager.GetReportAsync(srequest, result.Result.ReportId);
                    if (reportInfo.Result != null)
                    {
                        reportName = reportInfo.Result.ReportName;
                    }
                    var reportColumnsInfo = await this.reportManager.GetReportColumnsAsync(srequest, result.Result.ReportId);
                    if (reportColumnsInfo.Result != null && reportColumnsInfo.Result.Count > 0)
                    {
                        // Column names are compared with ordinal equality and Find takes the first
                        // match, with 0 when nothing matches. For example, with columns Name (id
                        // 7) and Code (id 5), a text of "Name" and a value of "Code" give 7 and 5.
                        reportColumnTextId = reportColumnsInfo.Result.Find(x => x.ReportColumnName == result.Result.ReportColumnText)?.ReportColumnId ?? 0L;
                        reportColumnValueId = reportColumnsInfo.Result.Find(x => x.ReportColumnName == result.Result.ReportColumnValue)?.ReportColumnId ?? 0L;
                        var applyForresult = reportColumnsInfo.Result.Find(x => x.ReportColumnName == result.Result.ApplyFor);
                        applyForId = applyForresult != null ? applyForresult.ReportColumnId : applyForId;
                    }
                    // The response mirrors the saved record, adding the report name, the resolved
                    // column ids and the parent doc property id captured earlier.
                    var cascInfo = new Infos.CascadingAutocomplete()
                    {
                        CascadingId = result.Result.CascadingId,
                        ControlId = result.Result.ControlId,
                        DocPropertyId = result.Result.DocPropertyId,
                        FormPropertyId = result.Result.FormPropertyId,
                        FormId = result.Result.FormId,
                        ReportId = result.Result.ReportId,
                        ReportName = reportName,
                        ReportColumnText = result.Result.ReportColumnText,
                        ReportColumnTextId = reportColumnTextId,
                        ReportColumnValue = result.Result.ReportColumnValue,
                        ReportColumnValueId = reportColumnValueId,
                        ApplyFor = result.Result.ApplyFor,
                        ApplyForId = applyForId,
                        ParentFormPropertyId = result.Result.ParentFormPropertyId,
                        ParentDocPropertyId = parentDocPropertyId
                    };
                    // Default serializer options, so property names keep their declared casing.
                    controljson = JsonSerializer.Serialize(cascInfo);
                    return ActionResponse<string>.CreateSuccessResponse("success", controljson);
                }
            }
            return ActionResponse<string>.CreateErrorResponse("417", "No Data for CascadingAutocomplete FormProperty Save");
        }
        
        /// <summary>
        /// Saving Tag FormProperty
        /// </summary>
        /// <param name="request">request</param>
        /// <param name="obj">Request Param Message in String</param>
        /// <param name="DocPropertyId">Id of DocProperty</param>
        /// <param name="FormPropertyId">Id of FormProperty</param>
        /// <param name="FormId">Id of Form</param>
        /// <returns>The saved tag setting as JSON</returns>
        public async Task<ActionResponse<string>> TagFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            // Becomes the serialized saved setting, and stays empty if the save returns no result.
            var controljson = string.Empty;
            if (!string.IsNullOrEmpty(obj))
            {
                var deserializeObj = obj.DeserializeJson<TagSetting>();
                var srequest = SelectRequest.FromRequest(request);
                // A category unique id that is found supplies its numeric id. If it is not found,
                // an embedded TagCategoryRequest is needed to create the category, and without one
                // the method returns 417. An empty unique id leaves the payload's TagCategoryId in
                // use.
                if (!string.IsNullOrEmpty(deserializeObj.TagCategoryUniqueId))
                {
                    var tagCategoryInfo = await this.tagManager.GetTagCategoryAsync(srequest, deserializeObj.TagCategoryUniqueId);
                    if (tagCategoryInfo.Result != null)
                    {
                        deserializeObj.TagCategoryId = tagCategoryInfo.Result.TagCategoryId;
                    }
                    else
                    {
                        if (deserializeObj.TagCategoryRequest == null) return ActionResponse<string>.CreateErrorResponse("417", "Tag Form Property Save Failed : Tag Category Not Found");
                        // Built from the embedded category data in the payload.
                        var tagcatReq = new Requests.TagCategory()
                        {
                            TagCategoryId = tagCategoryInfo.Result == null ? 0 : tagCategoryInfo.Result.TagCategoryId,
                            CategoryName = deserializeObj.TagCategoryRequest.CategoryName,
                            DisableGroups = deserializeObj.TagCategoryRequest.DisableGroups,
                            UniqueKey = deserializeObj.TagCategoryRequest.UniqueKey
                        };
                        var tagcategoryresult = await this.tagManager.SaveTagCategoryDetailsAsync(request, tagcatReq);
                        // A failed category save returns before the tag setting is touched.
                        if (tagcategoryresult.Result == null) return ActionResponse<string>.CreateErrorResponse("417", "Tag Form Property Save Failed : Save Tag Category Failed");
                        deserializeObj.TagCategoryId = tagcategoryresult.Result.TagCategoryId;
                    }
                }
                // The payload's TagSettingId is only a fallback, and a setting already stored for
                // this FormId takes precedence.
                var tagsettingid = deserializeObj.TagSettingId;
                var tagsettinginfo = await this.tagManager.GetTagSettingByFormIdAsync(srequest, FormId);
                if (tagsettinginfo.Result != null)
                {
                    tagsettingid = tagsettinginfo.Result.TagSettingId;
                }
                // FormId comes from the argument, and the other fields come from the payload after
                // category resolution.
                var tagSettingReq = new Requests.TagSetting()
                {
                    TagSettingId = tagsettingid,
                    TagCategoryId = deserializeObj.TagCategoryId,
                    TagTypeId = deserializeObj.TagTypeId,
                    AppliedApps = deserializeObj.AppliedApps,
                    IsApplyFilter = deserializeObj.IsApplyFilter,
                    FormId = FormId
                };
                var result = await this.tagManager.SaveTagSettingAsync(request, tagSettingReq);
                // A failure returns 417 without the save's message.
                if (result.Status == ResponseStatus.Failure)
                {
                    return ActionResponse<string>.CreateErrorResponse("417", "Tag Form Property Save Failed : Save Tags Failed ");
                }

                // Unlike the cascading save, a null Result here still returns success, with an
                // empty JSON string.
                if (result.Result != null)
                {
                    var data = result.Result;
                    // Echoes the stored values, including the TagSettingId chosen by the save.
                    TagSetting reqForJson = new()
                    {
                        TagSettingId = data.TagSettingId,
                        TagCategoryId = data.TagCategoryId,
                        TagTypeId = data.TagTypeId,
                        FormId = data.FormId,
                        AppliedApps = data.AppliedApps,
                        IsApplyFilter = data.IsApplyFilter
                    };
                    controljson = System.Text.Json.JsonSerializer.Serialize(reqForJson);
                }
                return ActionResponse<string>.CreateSuccessResponse("success", controljson);
            }
            return ActionResponse<string>.CreateErrorResponse("417", "No Data for Tag FormProperty Save");
        }
        
        /// <summary>
        /// Saving RadioBox FormProperty
        /// </summary>
        /// <param name="request">request</param>
        /// <param name="obj">Request Param Message in String</param>
        /// <param name="DocPropertyId">Id of DocProperty</param>
        /// <returns>The saved radio box options as JSON</returns>
        public async Task<ActionResponse<string>> RadioBoxFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            var controljson = string.Empty;
            if (!string.IsNullOrEmpty(obj))
            {
                // The payload is a JSON array of option rows, and each row becomes one saved
                // option.
                var deserializeObj = obj.DeserializeJson<List<DropDownColumn>>();
                var dropDownList = new List<DropDownColumn>();
                var dropDownReqForJson = new List<DropDownColumn>();
                var srequest = SelectRequest.FromRequest(request);
                // The property's DataTypeId decides below whether ColumnNumber is filled.
                var docpropinfo = await this.doctypeManager.GetPropertyAsync(srequest, DocPropertyId);
                foreach (var dropDwn in deserializeObj)
                {
                    // Only rows with a unique id and no numeric ControlId are resolved. An unknown
                    // control gives 0 rather than an error.
                    if (!string.IsNullOrEmpty(dropDwn.ControlUniqueId) && dropDwn.ControlId == 0)
                    {
                        var controlinfo = await this.GetControlAsync(srequest, dropDwn.ControlUniqueId);
                        dropDwn.ControlId = controlinfo.Result != null ? controlinfo.Result.ControlId : 0;
                    }
                    var ColumnNumber = 0;
                    // Only for DataTypeId 3 is ColumnValue converted to an integer, so "4" gives
                    // 4. Convert.ToInt32 returns 0 for a null string and throws FormatException on
                    // non-numeric text, and every other type gets 0.
                    if (docpropinfo.Result != null && docpropinfo.Result.DataTypeId == 3)
                    {
                        ColumnNumber = Convert.ToInt32(dropDwn.ColumnValue);
                    }
                    // The payload's DropDownColumnId is kept only if a stored column with that id
                    // exists, and otherwise it becomes 0.
                    var DropDownColumnId = 0L;
                    if (dropDwn.DropDownColumnId != 0)
                    {
                        var dropdownresult = await this.GetDropDownColumnAsync(srequest, dropDwn.DropDownColumnId);
                        if (dropdownresult.Result != null) DropDownColumnId = dropdownresult.Result.DropDownColumnId;
                    }
                    // DocPropertyId and FormPropertyId from the arguments are stamped on every
                    // row.
                    var dropDownReq = new DropDownColumn()
                    {
                        DropDownColumnId = DropDownColumnId,
                        DocPropertyId = DocPropertyId,
                        ColumnText = dropDwn.ColumnText,
                        ColumnValue = dropDwn.ColumnValue,
                        ControlId = dropDwn.ControlId,
                        IndexNumber = dropDwn.IndexNumber,
                        DropDownParentId = dropDwn.DropDownParentId,
                        ParentDocPropertyId = dropDwn.ParentDocPropertyId,
                        ColumnNumber = ColumnNumber,
                        FormPropertyId = FormPropertyId
                    };
                    dropDownList.Add(dropDownReq);
                }
                // All rows are saved in one call after every per-row lookup has finished.
                var result = await this.SaveOptionForControlAsync(request, dropDownList);
                if (result.Status == ResponseStatus.Failure)
                {
                    // A failure returns 417 with the save's message appended.
                    return ActionResponse<string>.CreateErrorResponse("417", "RadioBox FormProperty Saving Failed : Save Option For Control Failed" + " - " + result.Message);
                }
                // A null or empty result still returns success, with an empty JSON string.
                if (result.Result != null && result.Result.Count > 0)
                {
                    foreach (var data in result.Result)
                    {
                        var ColumnNumber = 0;
                        // ColumnNumber is recomputed from each saved row's ColumnValue using the
                        // same rule as before the save.
                        if (docpropinfo.Result != null && docpropinfo.Result.DataTypeId == 3)
                        {
                            ColumnNumber = Convert.ToInt32(data.ColumnValue);
                        }
                        DropDownColumn dropDownReq = new()
                        {
                            DropDownColumnId = data.DropDownColumnId,
                            DocPropertyId = DocPropertyId,
                            ColumnText = data.ColumnText,
                            ColumnValue = data.ColumnValue,
                            ControlId = data.ControlId,
                            IndexNumber = data.IndexNumber,
                            DropDownParentId = data.DropDownParentId,
                            ParentDocPropertyId = data.ParentDocPropertyId,
                            ColumnNumber = ColumnNumber,
                            FormPropertyId = FormPropertyId
                        };
                        // The returned list follows the order of the save result, not the
                        // payload's order.
                        dropDownReqForJson.Add(dropDownReq);
                    }
                    controljson = System.Text.Json.JsonSerializer.Serialize(dropDownReqForJson);
                }
                return ActionResponse<string>.CreateSuccessResponse("success", controljson);
            }
            return ActionResponse<string>.CreateErrorResponse("417", "No Data for RadioBox FormProperty Save");
        }
    }
}
