/*
 * Serves the form manager's control-related calls: it reads controls, control properties, action
 * providers and drop-down columns, resolves a single autocomplete entry, pages report data, and
 * fills stage ids and filter placeholders before a save or query. Most readers work the same way:
 * they set or AND an expression into the SelectRequest's filter and then call GetListAsync or
 * GetSingleAsync. Some methods replace the caller's filter and others combine with it, and the
 * filter stays on the request afterwards, so a reused request carries it into later calls. The
 * delete-procedure entry point clears the autocomplete cache, runs three stored procedures in a
 * fixed order, and then clears the cache again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Newtonsoft.Json;
using Ellano.Data.Enums;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Data;
using Ellano.Dependency;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Starts from the default text and lets SuccessMessage override it when it is non-empty.
        /// For edit forms, EditFormSuccessMessage then overrides both, so with IsCreateForm false,
        /// SuccessMessage "A" and EditFormSuccessMessage "B", the message is "B".
        /// defaultPkColumnValue becomes the response result.
        /// </summary>
        private ActionResponse CreateSaveResponse(string SuccessMessage, string EditFormSuccessMessage, bool IsCreateForm, short FormTypeId, object defaultPkColumnValue, string trace)
        {
            string successMessage = "Data saved successfully.";

            if (!String.IsNullOrEmpty(SuccessMessage))
            {
                successMessage = SuccessMessage;
            }

            // The edit-specific text is checked last, so it wins over the general success message
            // whenever both are set and the form is not a create form.
            if (!IsCreateForm && !string.IsNullOrEmpty(EditFormSuccessMessage))
            {
                successMessage = EditFormSuccessMessage;
            }

            return ActionResponse.CreateSuccessResponse(successMessage, defaultPkColumnValue);
        }

        /// <summary>
        /// Writes the resolved stage id into Parameters and returns that same dictionary. Nothing
        /// changes unless FormInfo.Stages has entries. A missing "stageid" key gets the first
        /// stage. A null or "0" stageid is resolved from a matching "stagename", or from the first
        /// stage when the name is blank, "0" or absent. Any other stageid leaves Parameters
        /// untouched.
        /// </summary>
        private async Task<Dictionary<string, object>> AssignStageIdAsync(SelectRequest srequest, IDictionary<string, object> objDict, long InstalledAppId, FormSaveObject FormInfo, Dictionary<string, object> Parameters)
        {
            var stageInfo = FormInfo.Stages;

            var firstStageInfo = stageInfo?.FirstOrDefault();

            if (stageInfo != null && stageInfo.Count > 0)
            {
                if (objDict.ContainsKey("stageid"))
                {
                    // A null stageid and the text "0" both count as "no stage chosen". Any other
                    // value is kept as the caller sent it.
                    if (objDict["stageid"] == null || objDict["stageid"].ToString() == "0")
                    {
                        if (objDict.ContainsKey("stagename"))
                        {
                            if (objDict["stagename"] != null && objDict["stagename"].ToString() != "" && objDict["stagename"].ToString() != "0")
                            {
                                // The stage is matched by exact, case-sensitive StageName
                                // equality. If no stage has that name, Parameters is left without
                                // a stage id.
                                var stagedata = stageInfo.FirstOrDefault(x => x.StageName == objDict["stagename"].ToString());

                                if (stagedata != null && objDict.ContainsKey("stageid"))
                                {
                                    if (Parameters.ContainsKey("stageid"))
                                        Parameters["stageid"] = stagedata.StageId;
                                    else
                                        Parameters.Add("stageid", stagedata.StageId);
                                }
                            }
                            else
                            {
                                // A stage name that is empty or "0" is treated like a missing one,
                                // so the first configured stage is used.
                                if (firstStageInfo != null)
                                {
                                    if (Parameters.ContainsKey("stageid"))
                                        Parameters["stageid"] = firstStageInfo.StageId;
                                    else
                                        Parameters.Add("stageid", firstStageInfo.StageId);
                                }
                            }

                        }
                        else
                        {
                            if (stageInfo.Count > 0)
                            {
                                if (firstStageInfo != null)
                                {
                                    if (objDict.ContainsKey("stageid"))
                                    {
                                        // The enclosing branches have already established that
                                        // stageid is present and null or "0", so this assigns the
                                        // first stage through the indexer, which adds the key or
                                        // overwrites it.
                                        if (objDict["stageid"] == null || objDict["stageid"].ToString() == "0")
                                            Parameters["stageid"] = firstStageInfo.StageId;
                                    }
                                    else
                                        Parameters.Add("stageid", firstStageInfo.StageId);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The incoming data has no stageid at all, so the first configured stage is
                    // the default.
                    if (stageInfo.Count > 0)
                    {
                        if (firstStageInfo != null)
                        {
                            if (Parameters.ContainsKey("stageid"))
                                Parameters["stageid"] = firstStageInfo.StageId;
                            else
                                Parameters.Add("stageid", firstStageInfo.StageId);
                        }
                    }
                }
            }
            // The same Parameters instance that came in is returned, now mutated.
            return Parameters;
        }

        /// <summary>
        /// Fills a "{name}" placeholder in the rule's Value from ReqObj and then recurses into
        /// every child rule, mutating the tree in place. The key is the whole Value with braces
        /// trimmed from both ends, so only a Value that is exactly one token matches. For example,
        /// "{customerid}" with customerid = 42 becomes "42". "{a}-{b}" yields the key "a}-{b",
        /// which is not found, so it stays unchanged.
        /// </summary>
        private async Task<QueryBuilderRule> AssignStaticFilterValuesAsync(QueryBuilderRule staticFilter, IDictionary<string, object> ReqObj)
        {
            if (staticFilter.Value != null && staticFilter.Value != "")
            {
                var key = staticFilter.Value.ToString().TrimEnd('}').TrimStart('{');

                if (ReqObj.ContainsKey(key))
                {
                    object value = ReqObj[key];

                    if (value != null && value != "")
                    {
                        staticFilter.Value = staticFilter.Value.ToString().Replace("{" + key + "}", value.ToString());
                    }
                }
            }

            // Child rules are visited depth-first, so nested groups get the same substitution as
            // the root rule.
            if (staticFilter.Rules != null)
            {
                foreach (var filter in staticFilter.Rules)
                {
                    await AssignStaticFilterValuesAsync(filter, ReqObj);
                }
            }

            return staticFilter;
        }

        /// <summary>
        /// Clears the autocomplete cache, runs three stored procedures in the order shown with an
        /// empty parameter list, and clears the cache again. The procedures depend on this order,
        /// so changing it changes what each one sees.
        /// </summary>
        [ActionMethod(ApiName = "executedeleteprocedures", AppName = "platform", Description = "executedeleteprocedures", UniqueName = "ellano_forms_executedeleteprocedures", MethodName = "executedeleteprocedures", ModuleName = "forms", PackageName = "ellano")]
        public async Task ExecuteDeleteProceduresAsync(ActionRequest arequest)
        {
            // The first clear means no autocomplete setup cached before the procedures run is
            // served while they execute.
            await RefreshAutocompletesAsync(arequest);

            List<Parameter> paramtr = new List<Parameter>();

            await _repository.ExecuteProcedureAsync(arequest, "public.sp_addingConstraintsToForms", paramtr);

            await _repository.ExecuteProcedureAsync(arequest, "public.sp_executedeletequeries", paramtr);

            await _repository.ExecuteProcedureAsync(arequest, "public.sp_addingUniqueConstraintsToForms", paramtr);

            // The second clear drops anything cached during the run, so the next lookup reads the
            // post-procedure state.
            await RefreshAutocompletesAsync(arequest);
        }

        /// <summary>
        /// Drops the cached autocomplete setups (one per doc property), so the next lookups read
        /// them again from the database after the delete procedures changed them.
        /// </summary>
        private async Task RefreshAutocompletesAsync(ActionRequest request)
        {
            cacheHelper.Clear(_autoCompleteUniqueId, 0);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Wraps the report manager for form callers. The zero-based Page becomes the viewer's
        /// one-based page, so Page 0 requests page 1. The literal search strings "undefined" and
        /// "null" are blanked. An error from the report manager becomes an error response carrying
        /// its message. On success, the JSON rows and TotalRecords are returned.
        /// </summary>
        public async Task<SelectResponse<object>> GetDynamicReportDataAsync(SelectRequest srequest, long ReportId, List<DynamicFilters> Parameters, string SearchTerm = "", int Page = 0, int PageSize = 0, string SelectedIds = "", string IdColumn = "", bool IsEnableCount = false)
        {
            IReportManager manager = DependencyConfig.Resolve<IReportManager>();

            ReportViewer reportObj = new ReportViewer();
            reportObj.ReportId = ReportId;
            reportObj.Filter = Parameters;
            reportObj.IsJson = true;
            reportObj.page = Page + 1;
            reportObj.pageSize = PageSize;
            reportObj.SearchTerm = (SearchTerm == "undefined" || SearchTerm == "null") ? "" : SearchTerm;
            reportObj.SelectedIds = SelectedIds;
            reportObj.IdColumn = IdColumn;
            reportObj.IsEnableCount = IsEnableCount;

            // The report call reuses the caller's identity and transaction, so it runs under the
            // same user and transaction context as the select request.
            ActionRequest aRequest = new ActionRequest
            {
                Identity = srequest.Identity,
                Transaction = srequest.Transaction
            };

            var reportData = await manager.GetReportDataAsync(aRequest, reportObj);

            if (reportData.Status == ResponseStatus.Error)
                return SelectResponse<object>.CreateErrorResponse("error", reportData.Message);

            return SelectResponse<object>.CreateSuccessResponse("success", reportData.Result.ReportJsonData.Result, reportData.Result.ReportJsonData.TotalRecords);
        }

        [SelectMethod(ApiName = "get controls", AppName = "platform", Description = "get all controls", UniqueName = "ellano_platform_forms_getcontrols", MethodName = "getcontrols", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Control>>> GetControlsAsync(SelectRequest request)
        {
            return await GetListAsync<Control>(request);
        }

        /// <summary>
        /// Runs two queries on the same request and concatenates the results. The first keeps the
        /// caller's filter and adds "not static, or InstalledAppIds matches this id via Exp.Like".
        /// The second replaces the filter entirely with InstalledAppIds = "0". The request is left
        /// holding that second filter.
        /// </summary>
        [SelectMethod(ApiName = "get controls by appid", ParamName1 = "installedappid", AppName = "platform", Description = "get controls by appid", UniqueName = "ellano_platform_forms_getcontrolsbyappid", MethodName = "controls", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Control>>> GetControlsByAppIdAsync(SelectRequest request, Int64 InstalledAppId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Or(Exp.Eq(Control.Property.IsStaticControl.ToString(), false),
                            Exp.Like(Control.Property.InstalledAppIds.ToString(), InstalledAppId.ToString()));

            request.Filter(exp);

            var controlsInfo = await GetListAsync<Control>(request);

            // This replaces the filter rather than ANDing with it, so the caller's original
            // conditions do not apply to the second query.
            Exp exp2 = Exp.Eq(Control.Property.InstalledAppIds.ToString(), "0");
            request.Filter(exp2);

            var getStaticControls = await GetListAsync<Control>(request);

            // Rows from the second query are appended to the first result list in the order they
            // were returned.
            if (getStaticControls.Result != null && getStaticControls.Result.Count > 0)
            {
                foreach (var item in getStaticControls.Result)
                {
                    controlsInfo.Result.Add(item);
                }
            }

            return controlsInfo;
        }

        /// <summary>
        /// Replaces the request's filter with a ControlId match and returns the response as-is if
        /// no control is found. Otherwise it attaches the control's properties and a comma-joined
        /// list of data type ids. For example, data types 3 and 7 give "3,7".
        /// </summary>
        [SelectMethod(ApiName = "get control", AppName = "platform", Description = "get control based on controlid", UniqueName = "ellano_platform_forms_getcontrolbyid", MethodName = "controls", ModuleName = "forms", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<Control>> GetControlAsync(SelectRequest request, Int64 ControlId)
        {
            request.Filter(Exp.Eq(Control.Property.ControlId.ToString(), ControlId));

            var controlInfo = await GetSingleAsync<Control>(request);

            if (controlInfo.Result == null)
                return controlInfo;

            // The same request is passed on, so the property query ANDs its own ControlId
            // condition onto the filter set above.
            var controlPropInfo = await GetControlPropertiesAsync(request, ControlId);

            var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();

            var dataTypeControlInfo = await docTypeManager.GetdataTypeControlsAsync(request, ControlId);

            string dataTypeIds = "";

            foreach (var item in dataTypeControlInfo.Result)
                dataTypeIds += item.DataTypeId + ",";

            // Only the trailing separator is removed. With no data type links, DataTypeIds ends up
            // as an empty string.
            dataTypeIds = dataTypeIds.TrimEnd(',');

            controlInfo.Result.DataTypeIds = dataTypeIds;

            controlInfo.Result.ControlProperties = controlPropInfo.Result;

            return controlInfo;
        }

        /// <summary>
        /// This overload replaces the caller's filter with the unique id match.
        /// GetControlByUniqueIdAsync instead combines with the existing filter.
        /// </summary>
        public async Task<SelectResponse<Control>> GetControlAsync(SelectRequest request, string UniqueId)
        {
            request.Filter(Exp.Eq(Control.Property.ControlUniqueId.ToString(), UniqueId));
            return await GetSingleAsync<Control>(request);
        }

        /// <summary>
        /// Keeps the caller's filter and adds a subquery condition: ControlId IN (SELECT ControlId
        /// FROM the data type control table WHERE DataTypeId = the given id).
        /// </summary>
        [SelectMethod(ApiName = "get controls by datatypeid", ParamName1 = "datatypeid", AppName = "platform", Description = "get controls by datatypeid", UniqueName = "ellano_forms_datatypecontrolsbydatatypeid", MethodName = "controls", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Control>>> GetControlsByDataTypeIdAsync(SelectRequest request, Int64 DataTypeId)
        {
            Exp exp = request.Filter();

            Exp exp1 = Exp.Eq(DataTypeControl.Property.DataTypeId.ToString(), DataTypeId);

            DataTypeControlsEntity dataTypeControlEntity = new DataTypeControlsEntity();

            Select sql = new Select(dataTypeControlEntity.__TableName).Columns("ControlId").Where(exp1);

            exp &= Exp.In(Control.Property.ControlId.ToString(), sql);

            request.Filter(exp);

            return await GetListAsync<Control>(request);
        }

        /// <summary>
        /// ANDs the ControlId condition onto whatever filter the request already carries.
        /// </summary>
        [SelectMethod(ApiName = "get controlproperties", AppName = "platform", ParamName1 = "controlid", Description = "get controlproperties", UniqueName = "ellano_platform_forms_getcontrolproperties", MethodName = "controlproperties", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<ControlProperty>>> GetControlPropertiesAsync(SelectRequest request, Int64 ControlId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(ControlProperty.Property.ControlId.ToString(), ControlId);
            request.Filter(exp);

            return await GetListAsync<ControlProperty>(request);
        }

        [SelectMethod(ApiName = "get select2data by idcolumn", ParamName1 = "formpropertyid", ParamName2 = "idcolumn", AppName = "platform", Description = "get autocomplete property by docpropertyid", UniqueName = "ellano_platform_forms_getselect2databyidcolumn", MethodName = "getselect2databyidcolumn", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<AutoCompleteProperty>> GetSelect2dataAsync(SelectRequest request, Int64 FormPropertyId, Int64 IdColumn)
        {
            var info = await GetFormPropertyAsync(request, FormPropertyId);

            List<Parameter> parameters = new List<Parameter>();

            IReportManager manager = reportManager;

            var autocompleteinfo = await GetAutoCompletePropertyAsync(request, info.Result.DocPropertyId);

            var reportinfo = await manager.GetReportAsync(request, autocompleteinfo.Result.ReportId);

            string query = reportinfo.Result.ReportQuery;

            IDataListManager datalistmanager = datalistManager;

            var datalistinfo = await datalistmanager.GetDataListAsync(request, reportinfo.Result.DataListId);

            string dataquery = datalistinfo.Result.QueryString;

            // The id filter is set on the request, so GetJsonAsync applies it to the wrapped query
            // along with the sort below.
            Exp exp = Exp.Eq(autocompleteinfo.Result.AutoCompleteIdColumn, IdColumn);

            request.Filter(exp);

            parameters.Add(new Parameter("@" + autocompleteinfo.Result.AutoCompleteIdColumn, IdColumn));

            query = query.Replace("@dataquery", dataquery);

            Select sql = new Select().
                FromQuery(query).
                Columns(autocompleteinfo.Result.AutoCompleteTextColumn, autocompleteinfo.Result.AutoCompleteIdColumn);

            SelectOptions options = new SelectOptions()
            {
                DefaultSort = autocompleteinfo.Result.AutoCompleteTextColumn,
                Parameters = null,
                Query = sql.ToString(),
                __TableName = ""
            };

            request.SortBy(new SortList() { new Sort(autocompleteinfo.Result.AutoCompleteTextColumn, SortOrder.Asc) });

            var jsonResult = await GetJsonAsync(request, "", options);

            // GetJsonAsync returns rows as JSON text, which is turned back into a DataTable with
            // Json.NET.
            DataTable data = (DataTable)JsonConvert.DeserializeObject(jsonResult.Result.Data, typeof(DataTable));

            AutoCompleteProperty autocompletes = new AutoCompleteProperty();

            if (data != null)
            {
                // Column 0 is the text and column 1 is the id, matching the Columns order above.
                // Each row overwrites the previous entry, so only the last row is returned. With
                // no rows, an empty AutoCompleteProperty is returned.
                foreach (DataRow dr in data.Rows)
                    autocompletes = new AutoCompleteProperty()
                    {
                        AutoCompleteTextColumn = dr[0].ToString(),
                        AutoCompleteIdColumn = dr[1].ToString()
                    };
            }

            SelectResponse<AutoCompleteProperty> select2option = new SelectResponse<AutoCompleteProperty>()
            {
                Result = autocompletes
            };

            return select2option;
        }

        /// <summary>
        /// Combines the name match with the caller's existing filter and returns a single control.
        /// </summary>
        public async Task<SelectResponse<Control>> GetControlByNameAsync(SelectRequest request, string ControlName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Control.Property.ControlName.ToString(), ControlName);
            request.Filter(exp);
            return await GetSingleAsync<Control>(request);
        }

        public async Task<SelectResponse<Control>> GetControlByUniqueIdAsync(SelectRequest request, string UniqueId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Control.Property.ControlUniqueId.ToString(), UniqueId);
            request.Filter(exp);
            return await GetSingleAsync<Control>(request);
        }

        /// <summary>
        /// Replaces the request's filter with the unique id match on action providers.
        /// </summary>
        public async Task<SelectResponse<ActionProvider>> GetActionAsync(SelectRequest request, string UniqueId)
        {
            request.Filter(Exp.Eq(ActionProvider.Property.UniqueId.ToString(), UniqueId));
            return await GetSingleAsync<ActionProvider>(request);
        }

        /// <summary>
        /// Replaces the filter with a match on both ControlId and PropertyName, so a property name
        /// is looked up only within its own control.
        /// </summary>
        public async Task<SelectResponse<ControlProperty>> GetControlPropertyAsync(SelectRequest request, Int64 ControlId, string PropertyName)
        {
            request.Filter(Exp.And(Exp.Eq(ControlProperty.Property.ControlId.ToString(), ControlId), Exp.Eq(ControlProperty.Property.PropertyName.ToString(), PropertyName)));
            return await GetSingleAsync<ControlProperty>(request);
        }

        /// <summary>
        /// Looks up the property by control and name inside a transaction. It then saves either a
        /// new entity or the loaded existing one with the name and control set. The commit happens
        /// only if the transaction was opened here. The response's Result is replaced by a
        /// ControlProperty holding just the saved id and name.
        /// </summary>
        public async Task<SelectResponse<ControlProperty>> GetOrCreateControlPropertyAsync(SelectRequest request, Int64 ControlId, string PropertyName)
        {

            try
            {
                SelectResponse<ControlProperty> ControlPropInfo;
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync("GetOrCreateControlPropertyAsync"))
                {
                    // SaveAsync takes an ActionRequest, so one is derived from the select request
                    // that owns the transaction.
                    ActionRequest aRequest = ActionRequest.FromRequest(request);
                    ControlPropInfo = await GetControlPropertyAsync(request, ControlId, PropertyName);

                    Int64 ControlPropertyId = 0;
                    ControlPropertyEntity ControlPropEntity;
                    if (ControlPropInfo.Result == null)
                    {
                        ControlPropEntity = new ControlPropertyEntity();
                        ControlPropEntity.__IsNewEntity = true;
                    }
                    else
                    {
                        ControlPropEntity = await _repository.GetAsync<ControlPropertyEntity>(request, ControlPropInfo.Result.ControlPropertyId);
                        ControlPropertyId = ControlPropEntity.__Id;
                        ControlPropEntity.__IsNewEntity = false;
                    }
                    // The id is 0 for a new entity and the loaded id for an existing one, which
                    // together with __IsNewEntity tells the repository whether to insert or
                    // update.
                    ControlPropEntity.__Id = ControlPropertyId;
                    ControlPropEntity.PropertyName = PropertyName;
                    ControlPropEntity.ControlId = ControlId;
                    var newControlPropEntity = await _repository.SaveAsync<ControlPropertyEntity>(aRequest, ControlPropEntity);
                    ControlPropEntity = newControlPropEntity.Result;

                    // When an outer caller had already started the transaction, StartedLocal is
                    // false and committing is left to that caller.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync("GetOrCreateControlPropertyAsync");

                    ControlPropInfo.Result = new ControlProperty()
                    {
                        ControlPropertyId = ControlPropEntity.__Id,
                        PropertyName = ControlPropEntity.PropertyName
                    };
                }

                return ControlPropInfo;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the filter and lists the drop-down columns whose ParentDocPropertyId equals the
        /// given doc property id.
        /// </summary>
        public async Task<SelectResponse<List<DropDownColumn>>> ParentDocPropertyAsync(SelectRequest request, Int64 DocPropertyId)
        {
            request.Filter(Exp.Eq(DropDownColumn.Property.ParentDocPropertyId.ToString(), DocPropertyId));
            return await GetListAsync<DropDownColumn>(request);
        }

    }
}
