/*
 * Stores and resolves autocomplete settings for form properties, and builds select2 option lists
 * from dynamic report data. GetAutocompleteIdDataAsync maps a display text back to its id by
 * running the configured report with a filter on the text column. SaveAutocompletePropertiesAsync
 * inserts or updates the stored setting inside a transaction, re-reads it and refreshes the cache
 * entry keyed by DocPropertyId. AutoCompleteFormPropertySaveAsync takes a JSON configuration,
 * fills in report ids (looking them up or importing them), the existing property id and the app
 * configuration id, then calls the save and returns the stored setting as compact JSON.
 * TextEditorFormPropertySaveAsync follows the same save-then-serialize pattern for text editor
 * settings.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using AutoCompleteProperty = Ellano.Platform.Forms.Infos.AutoCompleteProperty;
using Tag = Ellano.Platform.Forms.Infos.Tag;
using SummerNoteProperty = Ellano.Platform.Forms.Infos.SummerNoteProperty;
using Report = Ellano.Platform.Analytics.Infos.Report;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;
using DataTable = System.Data.DataTable;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Finds the id whose display text equals ColumnValue by running the autocomplete report
        /// with one filter on AutoCompleteTextColumn, then reading AutoCompleteIdColumn from the
        /// first returned row. The result is an empty string when the report call fails or returns
        /// no rows.
        /// </summary>
        public async Task<string> GetAutocompleteIdDataAsync(SelectRequest srequest, string ColumnValue, Requests.AutoCompleteProperty autocompleteinfo)
        {
            string data = "";
           
            //get the text
            var Filter = new List<DynamicFilters>();
            // The filter's parameter name is the text column and its value is the caller's text,
            // so the report only returns rows matching that text.
            Filter.Add(new DynamicFilters { ParameterName = autocompleteinfo.AutoCompleteTextColumn, ParameterValue = ColumnValue, ExpOp = 1 });

            //For item completely based on Dynamic data
            var autoData = await this.GetDynamicReportDataAsync(srequest, autocompleteinfo.ReportId, Filter);
            // A failed report call and an empty result both yield "", so callers cannot tell them
            // apart.
            if (autoData.Status == ResponseStatus.Failed) return data;
            // The report result is read dynamically; its Data member holds a JSON table that
            // Newtonsoft turns into a DataTable whose columns are named after the JSON properties.
            var autocompletedata = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(((dynamic)autoData.Result).Data, typeof(DataTable));

            // Only the first row is used, so if several rows share the same text, the first row's
            // id wins.
            if (autocompletedata != null && autocompletedata.Rows.Count > 0)
            {
                // The DataRow string indexer throws if the named id column is not in the table.
                data = autocompletedata.Rows[0][autocompleteinfo.AutoCompleteIdColumn.ToString()].ToString();
            }
            return data;
        }

        /// <summary>
        /// Inserts or updates one autocomplete setting inside a transaction, then re-reads it,
        /// caches it and returns the stored view. The transaction is committed or rolled back only
        /// when this call started it (StartedLocal), leaving an outer caller's transaction to that
        /// caller.
        /// </summary>
        public async Task<ActionResponse<AutoCompleteProperty>> SaveAutocompletePropertiesAsync(ActionRequest request, Requests.AutoCompleteProperty reqobj)
        {
			try
			{
				using (var requestTrans = await request.BeginTransactionAsync())
				{
					//Identify New request as edit because of docpropertyid
					var rrequest = SelectRequest.FromRequest(request);
					// The entity is either a fresh one flagged as new or the stored row, and the
					// assignments below overwrite it either way.
					AutoCompletePropertyEntity entity;
					// An AutoCompletePropertyId of 0 means insert: for example, id 0 creates a new
					// entity, while id 42 loads row 42 and updates it.
					if (reqobj.AutoCompletePropertyId == 0)
					{
						entity = new AutoCompletePropertyEntity { __IsNewEntity = true };
					}
					else
					{
						entity = await _repository.GetAsync<AutoCompletePropertyEntity>(rrequest, reqobj.AutoCompletePropertyId);
					}

					//Setting Up new autocomplete check for json autoupdate
					entity.__Id = reqobj.AutoCompletePropertyId;
					// Every field is copied from the request unconditionally, so a value left
					// empty in the request replaces the stored one. DataListName is not among the
					// copied fields; the response reads it back from the stored lookup.
					entity.AutoCompleteIdColumn = reqobj.AutoCompleteIdColumn;
					entity.AutoCompleteTextColumn = reqobj.AutoCompleteTextColumn;
					entity.AutoCompleteFilterColumn = reqobj.AutoCompleteFilterColumn;
					entity.ReportId = reqobj.ReportId;
					entity.DocPropertyId = reqobj.DocPropertyId;
					entity.IsTagSelect = reqobj.IsTagSelect;
					entity.FormId = reqobj.FormId;
					entity.AppConfigId = reqobj.AppConfigId;
					entity.Parameters = reqobj.Parameters;
					entity.IsIncludeAllOption = reqobj.IsIncludeAllOption;
					entity.RoleSetting = reqobj.RoleSetting;
					entity.ShowTotalReportData = reqobj.ShowTotalReportData;
					entity.TotalDataReportId = reqobj.TotalDataReportId;
                    entity.MappingIdColumn = reqobj.MappingIdColumn;
                    entity.MappingTextColumn = reqobj.MappingTextColumn;
                    entity.AdditionalDataColumn = reqobj.AdditionalDataColumn;
                    entity.FormPropertyId = reqobj.FormPropertyId;
                    entity.AutoCompleteReturnIdColumn = reqobj.AutoCompleteReturnIdColumn;
                    //Setting Up new autocomplete

                    var result = await _repository.SaveAsync(request, entity);
					// The saved entity replaces the local one, so for an insert entity.__Id now
					// carries the id the repository assigned.
					entity = result.Result;
					if (result.Status == ResponseStatus.Success)
					{
						// Re-reading gives the stored view, which also includes DataListName and
						// TotalDataReportName that the request did not set.
						SelectResponse<AutoCompleteProperty> info = await GetAutoCompletePropByAutoCompleteIdAsync(rrequest, entity.__Id);
						if (info.Result != null)
						{
							// The cache entry is keyed by DocPropertyId plus
							// _autoCompleteUniqueId, so later reads for the same doc property get
							// this setting, and a later save for the same doc property replaces
							// it.
							var cacheKey = new CacheKey { Id = info.Result.DocPropertyId.ToString(), UniqueKey = _autoCompleteUniqueId };
							cacheHelper.Set(cacheKey, info.Result);
						}

						// The response is copied from the re-read record; RoleSetting is not among
						// the copied fields.
						var autoCompleteProperty = new AutoCompleteProperty
						{
							AutoCompletePropertyId = info.Result.AutoCompletePropertyId,
							AutoCompleteIdColumn = info.Result.AutoCompleteIdColumn,
							AutoCompleteTextColumn = info.Result.AutoCompleteTextColumn,
							AutoCompleteFilterColumn = info.Result.AutoCompleteFilterColumn,
							ReportId = info.Result.ReportId,
							DataListName = info.Result.DataListName,
							DocPropertyId = info.Result.DocPropertyId,
							AppConfigId = info.Result.AppConfigId,
							Parameters = info.Result.Parameters,
							IsTagSelect = info.Result.IsTagSelect,
							IsIncludeAllOption = info.Result.IsIncludeAllOption,
							FormId = info.Result.FormId,
							ShowTotalReportData = info.Result.ShowTotalReportData,
							TotalDataReportId = info.Result.TotalDataReportId,
							MappingIdColumn = info.Result.MappingIdColumn,
							MappingTextColumn = info.Result.MappingTextColumn,
                            TotalDataReportName = info.Result.TotalDataReportName,
                            AdditionalDataColumn = info.Result.AdditionalDataColumn,
                            FormPropertyId = info.Result.FormPropertyId,
                            AutoCompleteReturnIdColumn = info.Result.AutoCompleteReturnIdColumn
						};
						// Commit happens only after the re-read and cache update, and only when
						// this call opened the transaction.
						if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
						return ActionResponse<AutoCompleteProperty>.CreateSuccessResponse("AutoCompleteProperties saved successfully", autoCompleteProperty);
					}
					// A save that did not succeed rolls back a locally started transaction and
					// reports error code "417".
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse<AutoCompleteProperty>.CreateErrorResponse("417", "Failed");
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        #region dynamicselect2

        /// <summary>
        /// Exposed as the select2post action of the forms module.
        /// </summary>
        [ActionMethod(AppName = "platform", PackageName = "ellano", ModuleName = "forms", MethodName = "select2post", UniqueName = "ellano_platform_forms_getdynamicselect2bydocpropertyidpost", ApiName = "get dynamicselect2", Description = "get select2 property by docpropertyid and formpropertyid")]
        public async Task<SelectResponse<List<Tag>>> GetDynamicSelect2Async(ActionRequest request, Select2Property Select2Data)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // The selected ids and the select2 search term are passed through to the lookup along
            // with the doc property and form property.
            var data = await GetDynamicAutoCompleteAsync(srequest, Select2Data.DocPropertyId, Select2Data.ColumnName, Select2Data.Value, Select2Data.FormPropertyId, 0, Select2Data.SelectedIds, Select2Data.term, "");
            // Exclusion applies only when SelectedIds is non-empty and is a string containment
            // test on each row's value; for example, with SelectedIds "12" a row whose value is
            // "12" is dropped and one whose value is "5" is kept.
            var exclededData = (Select2Data.SelectedIds != "" && Select2Data.SelectedIds != null) ? data.Result.Where(x => !x.value.Contains(Select2Data.SelectedIds)).Select(x => x).ToList() : data.Result;
            List<Tag> options = new List<Tag>();
            // Each remaining row becomes a tag built from its label and value, keeping the
            // lookup's order.
            if (exclededData.Count > 0) options = exclededData.Select(row=>new Tag(row.label,row.value)).ToList();
            else
            {
                // When nothing remains, a single "No item found" tag with value "0" is returned,
                // so the control always receives at least one option.
                options.Add(new Tag("No item found", "0"));
            }
            // Only Result is set on the response; every other response field keeps its default.
            SelectResponse<List<Tag>> select2option = new SelectResponse<List<Tag>>
            {
                Result = options
            };
            return select2option;
        }
        #endregion

        /// <summary>
        /// Saves text editor settings given as JSON and returns the stored settings as compact
        /// JSON. A null obj saves nothing and returns success with an empty string.
        /// </summary>
        public async Task<ActionResponse<string>> TextEditorFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            string controljson = string.Empty;

            if (obj != null)
            {
                // Only TokenReportId and TextEditorPropertyId are taken from the JSON;
                // DocPropertyId comes from the argument.
                var deserializeObj = Ellano.Core.Helpers.JsonHelper.DeserializeJson<Requests.SummerNoteProperty>(obj);
                var Autoreq = new Requests.SummerNoteProperty()
                {
                    TokenReportId = deserializeObj.TokenReportId,
                    DocPropertyId = DocPropertyId,
                    TextEditorPropertyId = deserializeObj.TextEditorPropertyId

                };
                var result = await SaveSummerNotePropertiesAsync(request, Autoreq);
                // A null result from the save is treated as failure and returned as error "417".
                if (result.Result != null)
                {
                    SummerNoteProperty data = result.Result;
                    // DataListName comes from the incoming JSON, not from the saved record.
                    var reqForJson = new SummerNoteProperty
                    {
                        TokenReportId = data.TokenReportId,
                        DocPropertyId = data.DocPropertyId,
                        TextEditorPropertyId = data.TextEditorPropertyId,
                        DataListName = deserializeObj.DataListName
                    };
                    // System.Text.Json with WriteIndented false produces single-line JSON.
                    controljson = System.Text.Json.JsonSerializer.Serialize(reqForJson, new JsonSerializerOptions { WriteIndented = false });
                }
                else
                {
                    return ActionResponse<string>.CreateErrorResponse("417", "Failed Saving Text Editor Form Property");
                }
            }
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }

		/// <summary>
		/// Turns an autocomplete JSON configuration into a stored setting. It finds any existing
		/// setting for the form property, resolves or imports the main report, resolves the app
		/// configuration, optionally imports the total-data report, then saves and returns the
		/// stored setting as compact JSON. A null or empty obj returns success with an empty
		/// string.
		/// </summary>
		public async Task<ActionResponse<string>> AutoCompleteFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
		{
            string controljson = string.Empty;
            // The app manager is resolved from the dependency container on each call and is used
            // only for the app configuration lookup.
            var appManager = DependencyConfig.Resolve<IAppManager>();

			if (!string.IsNullOrEmpty(obj))
			{
				var deserializeObj = Ellano.Core.Helpers.JsonHelper.DeserializeJson<Requests.AutoCompleteProperty>(obj);

                //update formpropertyid for autocomplete if exists
                long autocompletepropertyid = 0;
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // An existing setting linked to this FormPropertyId supplies the id used in the
                // save below, so the save updates that row instead of inserting a new one.
                var autoprop = await GetAutoCompletePropertyByFormPropertyIdAsync(srequest, FormPropertyId);
                if (autoprop.Result != null) {
                    autocompletepropertyid = autoprop.Result.AutoCompletePropertyId;
                }
                //update formpropertyid for autocomplete if exists ends

                var docpropertyinfo = await doctypeManager.GetDocPropertybyIdAsync(srequest, DocPropertyId);

                //save report and get the reportId from uniqueid
                if (deserializeObj.ReportId == 0)
				{
                    //check if report exists by uniqueid
                    SelectResponse<Report> reportinfo = await reportManager.GetReportAsync(srequest, deserializeObj.ReportUniqueId);
                    // With no ReportId in the JSON, the report is looked up by ReportUniqueId; if
                    // none is found the id falls back to 0.
                    deserializeObj.ReportId = reportinfo.Result == null ? 0 : reportinfo.Result.ReportId;

                    //check if report request exists
                    if (deserializeObj.ReportRequest != null) {

                        //import report
                        var reportdata = await reportManager.ImportReportAsync(request, deserializeObj.ReportRequest, false);
                        // A failed import stops the whole call with error "417", naming the doc
                        // property, the import message and the report's unique id.
                        if (reportdata.Result == null)
                        {
                            return ActionResponse<string>.CreateErrorResponse("417", "Error while importing " + docpropertyinfo.Result.DocPropertyName + " AutoComplete Report : " + reportdata.Message + " For Report : " + deserializeObj.ReportRequest.UniqueId);
                        }
                        // When a report request is present, the imported report's id replaces the
                        // one found by unique id.
                        deserializeObj.ReportId = reportdata.Result == null ? 0 : reportdata.Result.ReportId;
                    }
                    
                }
                //save report and get the reportId from uniqueid ends

                //get autocompleteproperty for this formid
                deserializeObj.FormId = FormId;
                SelectResponse<AutoCompleteProperty> autocompleinfo;
                // A non-zero FormId selects the form-specific lookup; otherwise the lookup is by
                // doc property alone.
                if (deserializeObj.FormId != 0)
                {                    
                    autocompleinfo = await GetAutoCompletePropertyAsync(srequest, DocPropertyId, FormId);
                }
                else
                {                  
                    autocompleinfo = await GetAutoCompletePropertyAsync(srequest, DocPropertyId);
                }
                deserializeObj.AutoCompletePropertyId = autocompleinfo.Result == null ? 0 : autocompleinfo.Result.AutoCompletePropertyId;
                //get autocompleteproperty for this formid

                //get autocomplete app configid
                    if (!string.IsNullOrEmpty(deserializeObj.AppConfigurationUniqueId))
                    {
                        // The app configuration unique id is turned into its numeric id; if no
                        // configuration is found, the AppConfigId from the JSON is kept.
                        var configinfo = await appManager.GetConfigurationAsync(srequest, deserializeObj.AppConfigurationUniqueId);
                        if (configinfo.Result != null) deserializeObj.AppConfigId = configinfo.Result.AppConfigurationId;
                    }
                //get autocomplete app configid ends

                //show total data report
                if (deserializeObj.ShowTotalReportData && deserializeObj.TotalReportDataReportRequest != null) {

                    //import report and get the reportId from uniqueid
                    var reportdata = await reportManager.ImportReportAsync(request, deserializeObj.TotalReportDataReportRequest, false);
                    // A failed import of the total-data report stops the call with error code
                    // "error".
                    if (reportdata.Result == null)
                    {
                        return ActionResponse<string>.CreateErrorResponse("error", "Error while importing " + docpropertyinfo.Result.DocPropertyName + "show total data AutoComplete Report");
                    }
                    // The total-data report id is set only when ShowTotalReportData is true and a
                    // report request is supplied; otherwise the value from the JSON stays.
                    deserializeObj.TotalDataReportId = reportdata.Result == null ? 0 : reportdata.Result.ReportId;
                    //import report and get the reportId from uniqueid ends
                }

                //save autocompleteproperty and properties if reportid exists
                if (deserializeObj.ReportId != 0) {
                    // Nothing is saved unless a report id was resolved. For example, ReportId 0
                    // with an unknown ReportUniqueId and no ReportRequest skips the save and
                    // returns success with an empty string.
                    var Autoreq = new Requests.AutoCompleteProperty()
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
                        RoleSetting = deserializeObj.RoleSetting,
                        ShowTotalReportData = deserializeObj.ShowTotalReportData,
                        TotalDataReportId = deserializeObj.TotalDataReportId,
                        MappingIdColumn = deserializeObj.MappingIdColumn,
                        MappingTextColumn = deserializeObj.MappingTextColumn,
                        AdditionalDataColumn = deserializeObj.AdditionalDataColumn,
                        FormPropertyId = FormPropertyId,
                        AutoCompleteReturnIdColumn = deserializeObj.AutoCompleteReturnIdColumn
                    };
                    // The save handles its own transaction, commit and cache refresh; its Result
                    // is non-null only when the save succeeded.
                    var result = await SaveAutocompletePropertiesAsync(request, Autoreq);

                    //update textformproperty for Portability
                    if (result.Result != null)
                    {
                        // The text form property is updated with the autocomplete text column; its
                        // response does not affect the returned JSON.
                        ActionResponse<FormProperty> textpropRes = await SaveTextFormpropertyForPortabilityAsync(request, FormPropertyId, deserializeObj.AutoCompleteTextColumn);
                        
                        AutoCompleteProperty data = result.Result;
                        // The returned JSON mirrors the saved record, except that Parameters comes
                        // from the incoming JSON and FormPropertyId from the argument.
                        var reqForJson = new Requests.AutoCompleteProperty
                        {
                            AutoCompleteIdColumn = data.AutoCompleteIdColumn,
                            AutoCompleteTextColumn = data.AutoCompleteTextColumn,
                            AutoCompleteReturnIdColumn = data.AutoCompleteReturnIdColumn,
                            ReportId = data.ReportId,
                            DataListName = data.DataListName,
                            IsTagSelect = data.IsTagSelect,
                            IsIncludeAllOption = data.IsIncludeAllOption,
                            FormId = data.FormId,
                            AppConfigId = data.AppConfigId,
                            DocPropertyId = data.DocPropertyId,
                            AutoCompleteFilterColumn = data.AutoCompleteFilterColumn,
                            AutoCompletePropertyId = data.AutoCompletePropertyId,
                            Parameters = deserializeObj.Parameters,
                            RoleSetting = data.RoleSetting,
                            ShowTotalReportData = data.ShowTotalReportData,
                            TotalDataReportId = data.TotalDataReportId,
                            MappingIdColumn = data.MappingIdColumn,
                            MappingTextColumn = data.MappingTextColumn,
                            TotalDataReportName = data.TotalDataReportName,
                            AdditionalDataColumn = data.AdditionalDataColumn,
                            FormPropertyId = FormPropertyId
                        };
                        controljson = System.Text.Json.JsonSerializer.Serialize(reqForJson, new JsonSerializerOptions { WriteIndented = false });
                    }
                    //save autocompleteproperty ends
                }

            }
            // Success is returned even when no save happened; in that case the JSON string is
            // empty.
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
	}
}
