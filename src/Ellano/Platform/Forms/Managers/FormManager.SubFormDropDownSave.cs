/*
 * Saves two kinds of form control settings, sub forms and drop-down option lists, and returns the
 * saved settings as JSON inside a success response. Each kind arrives as a JSON string. Before
 * saving, both methods turn unique ids from that JSON into numeric database ids, and import a
 * missing form, app or report from request data the JSON carries. The sub form path resolves the
 * parent form, then the child form, then its installed app, then the relation property, because
 * each lookup needs ids found by the ones before it. The drop-down path resolves a report per
 * column, saves the whole list in one call, then rebuilds each saved column for the returned JSON.
 */
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FormRequest = Ellano.Platform.Forms.Requests;
using Form = Ellano.Platform.Forms.Infos.Form;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        #region Save SubForm
        /// <summary>
        /// The FormId argument is only a default. A form found by FormUniqueId replaces it, and a
        /// form found by ParentFormUniqueId replaces it again, so the parent form wins when both
        /// resolve. FormPropertyId is passed through unchanged to the saved sub form.
        /// </summary>
        public async Task<ActionResponse<string>> SubFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            // Stays empty when obj is null or empty, so the caller then gets a success response
            // carrying an empty string and nothing is saved.
            var controljson = string.Empty;
            if (!string.IsNullOrEmpty(obj))
            {
                var deserializeObj = JsonHelper.DeserializeJson<FormRequest.SubForm>(obj);
                var appManager = DependencyConfig.Resolve<IAppManager>();

                var srequest = SelectRequest.FromRequest(request);

                // Both ids start at 0 and are only set by the child form lookups below. With no
                // ChildFormUniqueId, DocTypeId stays 0, and the relation property lookup runs with
                // doc type 0.
                long InstalledAppId = 0;
                long DocTypeId = 0;

                if (deserializeObj.FormUniqueId != null)
                {
                    var magr = await GetFormAsync(srequest, deserializeObj.FormUniqueId);
                    if (magr.Result != null)
                    {
                        FormId = magr.Result.FormId;
                    }
                }
               
                // Set only from the child form loaded by ChildFormId further down. It becomes
                // ChildFormUniqueId in the returned JSON, or stays empty.
                var ChildformUniqueid = string.Empty;
                if (!string.IsNullOrEmpty(deserializeObj.ParentFormUniqueId))
                {
                    var frmmagr = await GetFormAsync(srequest, deserializeObj.ParentFormUniqueId);
                    if (frmmagr.Result != null) FormId = frmmagr.Result.FormId;
                }
                if (!string.IsNullOrEmpty(deserializeObj.ChildFormUniqueId))
                {
                    var childmagr = await GetFormAsync(srequest, deserializeObj.ChildFormUniqueId);
                    // No form has the child's unique id yet, so the child must be brought in,
                    // either as a form inside the parent's app or together with its own app.
                    if (childmagr.Result == null)
                    {
                        // The parent form is needed here to find its installed app. A missing
                        // parent or an error status ends the save with code 417.
                        var formdata = await GetFormAsync(srequest, deserializeObj.ParentFormUniqueId);
                        if (formdata.Status == ResponseStatus.Error || formdata.Result == null)
                        {
                            return ActionResponse<string>.CreateErrorResponse("417", "SubForm Save Failed : Form does not exit - " + deserializeObj.ParentFormUniqueId);
                        }
                        var appdata = await appManager.GetInstalledAppAsync(srequest, formdata.Result.FormInstalledAppId);
                        if (appdata.Status == ResponseStatus.Error || appdata.Result == null)
                        {
                            return ActionResponse<string>.CreateErrorResponse("417", "SubForm Save Failed : App does not exit - " + formdata.Result.FormName);
                        }

                        var parentappuniqueid = appdata.Result.UniqueId;

                        // An empty app unique id counts as the parent's app. Example: with parent
                        // app unique id "A", a value of "" or "A" imports only the form, while "B"
                        // takes the app import branch.
                        if (string.IsNullOrEmpty(deserializeObj.Installedappuniqueid) || deserializeObj.Installedappuniqueid == parentappuniqueid)
                        {

                            //ImportForm
                            var formreqinfo = await ImportFormAsync(request, deserializeObj.FormRequest, false, false);
                            // The imported form's id and doc type feed the relation property
                            // lookup and the saved sub form.
                            if (formreqinfo.Result != null)
                            {
                                deserializeObj.ChildFormId = formreqinfo.Result.FormId;
                                DocTypeId = formreqinfo.Result.DocTypeId;
                            }
                            else
                            {
                                return ActionResponse<string>.CreateErrorResponse("417", "SubForm Save Failed : Form Import Failed - " + deserializeObj.FormRequest.FormName);
                            }
                        }
                        else
                        {

                            // ImportApp

                            if (deserializeObj.AppRequest != null)
                            {
                                // The child form comes from another app, so that app is imported
                                // first. The child form is then looked up inside the installed app
                                // by its unique id, or in any app when no app has that unique id.
                                var appinfo = await appManager.BuildImportAppAsync(request, false, deserializeObj.AppRequest);
                                if (appinfo.Status == ResponseStatus.Success)
                                {
                                    // InstalledAppId keeps 0 when no installed app matches, and
                                    // that 0 is what the form lookup below receives.
                                    var chaildappinfo = await appManager.GetInstalledAppAsync(srequest, deserializeObj.Installedappuniqueid);
                                    if (chaildappinfo.Result != null)
                                    {
                                        InstalledAppId = chaildappinfo.Result.InstalledAppId;
                                    }
                                    var chaildforminfo = await GetFormAsync(srequest, InstalledAppId, deserializeObj.ChildFormUniqueId);
                                    // When the child form is still not found after the app import,
                                    // ChildFormId and DocTypeId keep their earlier values.
                                    if (chaildforminfo.Result != null)
                                    {
                                        deserializeObj.ChildFormId = chaildforminfo.Result.FormId;
                                        DocTypeId = chaildforminfo.Result.DocTypeId;
                                    }

                                }
                                else
                                {
                                    return ActionResponse<string>.CreateErrorResponse("417", "SubForm Save Failed : App Import Failed - " + deserializeObj.AppRequest.AppTitle);
                                }
                            }

                        }

                    }
                    else
                    {
                        // The child already exists, so its id and doc type are used directly and
                        // nothing is imported.
                        deserializeObj.ChildFormId = childmagr.Result.FormId;
                        DocTypeId = childmagr.Result.DocTypeId;
                    }


                }
              

                var forminfos = new List<Form>();

                // ChildFormId may come straight from the JSON, from an import or from a lookup
                // above. When it is 0, FormInfo stays an empty list and ChildformUniqueid stays
                // empty.
                if(deserializeObj.ChildFormId != 0)
                {
                         var Childformmagr = await GetFormAsync(srequest, deserializeObj.ChildFormId);
                         var forminfo = Childformmagr.Result;
                         // The lookup result is added before the null check, so FormInfo can hold
                         // a null entry when the id does not resolve.
                         forminfos.Add(forminfo);
                         if (Childformmagr.Result != null)
                         {

                                ChildformUniqueid = Childformmagr.Result.FormUniqueId;
                                // InstalledAppId is taken from the child form's own app. This
                                // replaces any value set during the app import.
                                var fomrinfo = await GetFormAsync(srequest, Childformmagr.Result.FormId);
                                if (fomrinfo.Result != null) InstalledAppId = fomrinfo.Result.FormInstalledAppId;

                         }
                    
                }
               
                // A sub form without its own unique id takes the parent's. That value is also
                // written as ParentFormUniqueId in the returned JSON.
                if(string.IsNullOrEmpty(deserializeObj.FormUniqueId))
                {
                    deserializeObj.FormUniqueId = deserializeObj.ParentFormUniqueId;
                }
                
                // A relation property id of 0 means the property is resolved by
                // RelationPropertyName within DocTypeId. It stays 0 when no property matches.
                if (deserializeObj.RelationPropertyId == 0)
                {
                    var docpropinfo = await doctypeManager.GetDocPropertiesbyUniqueIdAsync(srequest, deserializeObj.RelationPropertyName, DocTypeId);
                    deserializeObj.RelationPropertyId = docpropinfo.Result != null ? docpropinfo.Result.DocPropertyId : 0;
                }
                
                // Names, flags and layout come from the input JSON. ParentFormId, InstalledAppId
                // and FormPropertyId come from the resolution above and the parameters.
                var Autoreq = new FormRequest.SubForm
                {
                    SubFormName = deserializeObj.SubFormName,
                    ChildFormId = deserializeObj.ChildFormId,
                    ChildFormName = deserializeObj.ChildFormName,
                    RelationPropertyName = deserializeObj.RelationPropertyName,
                    RelationPropertyId = deserializeObj.RelationPropertyId,
                    EnableSubFormSettings = deserializeObj.EnableSubFormSettings,
                    EnableListFormSettings = deserializeObj.EnableListFormSettings,
                    ButtonName = deserializeObj.ButtonName,
                    ParentFormId = FormId,
                    InstalledAppId = InstalledAppId,
                    SubFormId = deserializeObj.SubFormId,
                    IsGridView = deserializeObj.IsGridView,
                    SubFormPropertiesListJson = deserializeObj.SubFormPropertiesListJson,
                    TemplateHtml = deserializeObj.TemplateHtml,
                    FormPropertyId = FormPropertyId
                };


                // A null Result is treated as failure, and the save's message is appended to the
                // 417 error text.
                var result = await SaveSubFormAsync(request, Autoreq);
                if (result.Result != null)
                {
                    var data = result.Result;
                    // Ids and flags come from the saved record, so values assigned by the save
                    // appear here. Names, unique ids, grid and template settings are echoed from
                    // the input.
                    var reqForJson = new FormRequest.SubForm
                    {
                        SubFormId = data.SubFormId,
                        SubFormName = data.SubFormName,
                        ChildFormId = data.ChildFormId,
                        EnableSubFormSettings = data.EnableSubFormSettings,
                        EnableListFormSettings = data.EnableListFormSettings,
                        ButtonName = data.ButtonName,
                        ParentFormId = data.ParentFormId,
                        RelationPropertyId = data.RelationPropertyId,
                        InstalledAppId = data.InstalledAppId,

                        ChildFormName = deserializeObj.ChildFormName,
                        RelationPropertyName = deserializeObj.RelationPropertyName,

                        FormUniqueId = deserializeObj.FormUniqueId,

                        ChildFormUniqueId = ChildformUniqueid,
                        ParentFormUniqueId = deserializeObj.FormUniqueId,

                        FormInfo = forminfos,
                        IsGridView = deserializeObj.IsGridView,
                        SubFormPropertiesListJson = deserializeObj.SubFormPropertiesListJson,
                        TemplateHtml = deserializeObj.TemplateHtml,
                        FormPropertyName = deserializeObj.FormPropertyName
                    };
                    // Default System.Text.Json options are used, so property names keep their
                    // declared casing.
                    controljson = System.Text.Json.JsonSerializer.Serialize(reqForJson);
                }
                else
                {
                    return ActionResponse<string>.CreateErrorResponse("417", "SubForm Save Failed : Save Sub Form Failed - " + Autoreq.SubFormName + " : - " + result.Message);
                }
            }
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
        #endregion

        #region Save DropDown
        /// <summary>
        /// Each element of the JSON array becomes one option row. DocPropertyId and FormPropertyId
        /// from the parameters are applied to every row, whatever the JSON held.
        /// </summary>
        public async Task<ActionResponse<string>> DropDownFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            var controljson = string.Empty;
            if (!string.IsNullOrEmpty(obj))
            {

                var srequest = SelectRequest.FromRequest(request);
                var deserializeObj = JsonHelper.DeserializeJson<List<FormRequest.DropDownColumn>>(obj);
                var dropDownList = new List<FormRequest.DropDownColumn>();
                var dropDownReqForJson = new List<FormRequest.DropDownColumn>();
                // Fetched once and read by both loops. Its data type id decides whether
                // ColumnValue is also stored as a column number.
                var docpropinfo = await doctypeManager.GetPropertyAsync(srequest, DocPropertyId);
                foreach (var dropDwn in deserializeObj)
                {
                    // A report is resolved only when the column has no numeric ReportId but does
                    // have a report unique id. A nonzero ReportId is kept as given.
                    if (dropDwn.ReportId == 0 && !string.IsNullOrEmpty(dropDwn.ReportUniqueId))
                    {
                        var reportinfo = await reportManager.GetReportAsync(srequest, dropDwn.ReportUniqueId);
                        dropDwn.ReportId = reportinfo.Result == null ? 0 : reportinfo.Result.ReportId;
                        // The report is imported only when the lookup found nothing and the column
                        // carries import data. If either step yields nothing, ReportId ends as 0.
                        if (reportinfo.Result == null && dropDwn.ReportRequest != null)
                        {
                            //importreport
                            var reportdata = await reportManager.ImportReportAsync(request, dropDwn.ReportRequest, false);
                            dropDwn.ReportId = reportdata.Result == null ? 0 : reportdata.Result.ReportId;
                        }
                    }
                    
                    int ColumnNumber = 0;

                    // Only for a property with data type id 3 and a column with no report at all,
                    // by id or by unique id. Example: ColumnValue "2" gives ColumnNumber 2.
                    // Convert.ToInt32 throws on a value it cannot convert, and nothing here
                    // catches it.
                    if (docpropinfo.Result != null && docpropinfo.Result.DataTypeId == 3 && dropDwn.ReportId == 0 && string.IsNullOrEmpty(dropDwn.ReportUniqueId))
                    {
                        ColumnNumber = Convert.ToInt32(dropDwn.ColumnValue);
                    }

                    // An incoming DropDownColumnId is kept only when an existing column with that
                    // id is found. Otherwise the row is sent with id 0.
                    var DropDownColumnId = 0L;
                    if (dropDwn.DropDownColumnId != 0)
                    {
                        var dropdownresult = await GetDropDownColumnAsync(srequest, dropDwn.DropDownColumnId);
                        if (dropdownresult.Result != null) DropDownColumnId = dropdownresult.Result.DropDownColumnId;
                    }
                    // ControlId, IndexNumber, parent links and EnableSelectOption pass through
                    // from the input unchanged.
                    var dropDownReq = new FormRequest.DropDownColumn
                    {
                        DropDownColumnId = DropDownColumnId,
                        DocPropertyId = DocPropertyId,
                        ColumnText = dropDwn.ColumnText,
                        ColumnValue = dropDwn.ColumnValue,
                        ControlId = dropDwn.ControlId,
                        IndexNumber = dropDwn.IndexNumber,
                        DropDownParentId = dropDwn.DropDownParentId,
                        ParentDocPropertyId = dropDwn.ParentDocPropertyId,
                        ReportId = dropDwn.ReportId,
                        ColumnNumber = ColumnNumber,
                        EnableSelectOption = dropDwn.EnableSelectOption,
                        FormPropertyId = FormPropertyId
                    };
                    dropDownList.Add(dropDownReq);
                }

                // All rows are saved in a single call. The returned JSON is built only when that
                // call returns a list.
                var result = await SaveOptionForControlAsync(request, dropDownList);
                if (result.Result != null)
                {
                    // Runs once per successful save, with the fixed name "DropDownName". Its
                    // response is not inspected before the columns are rebuilt.
                    var textpropRes = await SaveTextFormpropertyForPortabilityAsync(request, FormPropertyId, "DropDownName");
                    foreach (var data in result.Result)
                    {
                        int ColumnNumber = 0;

                        // Here only the saved ReportId is checked. A saved row with ReportId 0
                        // gets its number even if its input had a report unique id that failed to
                        // resolve.
                        if (docpropinfo.Result != null && docpropinfo.Result.DataTypeId == 3 && data.ReportId == 0)
                        {
                            ColumnNumber = Convert.ToInt32(data.ColumnValue);
                        }
                        // Built from the saved rows, so ids assigned by the save appear in the
                        // returned JSON.
                        var dropDownReq = new FormRequest.DropDownColumn
                        {
                            DropDownColumnId = data.DropDownColumnId,
                            DocPropertyId = data.DocPropertyId,
                            ColumnText = data.ColumnText,
                            ColumnValue = data.ColumnValue,
                            ControlId = data.ControlId,
                            IndexNumber = data.IndexNumber,
                            DropDownParentId = data.DropDownParentId,
                            ParentDocPropertyId = data.ParentDocPropertyId,
                            ReportId = data.ReportId,
                            ColumnNumber = ColumnNumber,
                            EnableSelectOption = data.EnableSelectOption,
                            FormPropertyId = FormPropertyId
                        };
                        dropDownReqForJson.Add(dropDownReq);
                    }
                    // The list is serialized in the order the save returned it.
                    controljson = System.Text.Json.JsonSerializer.Serialize(dropDownReqForJson);
                }
            }
            // When obj is empty or the save returns no list, controljson is still empty and the
            // response still reports success.
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
        #endregion
    }
}
