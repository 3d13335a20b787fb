/*
 * Reads and saves the per-control settings of form fields: drop-down options, cascading
 * autocomplete, autocomplete, check-box options, text editor token reports, scan settings and
 * series settings. Each read method puts an Exp filter on the SelectRequest and hands it to
 * GetSingleAsync or GetListAsync. Some read methods AND their condition onto the request's current
 * filter and others set the filter outright, so a SelectRequest reused across calls can carry
 * earlier conditions into later ones. Each save method follows one path: an id of 0 creates a new
 * entity, while any other id loads the stored entity through _repository. It then copies the
 * request fields onto the entity, saves it, and re-reads the stored row through a read method so
 * the caller gets the read model. The multi-step saves run inside a RequestTransaction and commit
 * or roll back only when this call started it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Objects;
using Ellano.Security.Principal;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Utilities;
using System.Data;
using Ellano.Helpers;
using Microsoft.VisualBasic;
using Ellano.Platform.DataSources.Managers;
using Ellano.Dependency;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Analytics.Managers;

namespace Ellano.Platform.Forms.Managers
{
    partial class FormManager
    {

        #region GetChildDropDownColumns
        /// <summary>
        /// GetChildDropDownColumns
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DocPropertyId"></param>
        /// <param name="DropDownParentId"></param>
        /// <returns></returns>
        public async Task<SelectResponse<List<DropDownColumn>>> ChildDropDownColumnsAsync(SelectRequest request, long DocPropertyId, long DropDownParentId)
        {
            // The caller's current filter is kept and two equalities are ANDed onto it. For
            // DocPropertyId 12 and DropDownParentId 3, the query matches rows that pass the
            // existing filter and have DocPropertyId = 12 and DropDownParentId = 3.
            Exp where = request.Filter();
            where &= Exp.And(Exp.Eq(DropDownColumn.Property.DocPropertyId.ToString(), DocPropertyId), Exp.Eq(DropDownColumn.Property.DropDownParentId.ToString(), DropDownParentId));
            request.Filter(where);
            return await GetSingleAsync<List<DropDownColumn>>(request);
        }

        #endregion

        #region Cascading Autocomplete Services

        /// <summary>
        /// GetCascadingAutoCompleteDataAsync
        /// </summary>
        /// <param name="request"></param>
        /// <param name="CascadingId"></param>
        /// <returns></returns>
        public async Task<SelectResponse<CascadingAutocomplete>> GetCascadingAutoCompleteDataAsync(SelectRequest request, long CascadingId)
        {
            // The CascadingId equality is ANDed onto whatever filter the request already carries,
            // so any condition left by an earlier call on the same request still applies.
            Exp where = request.Filter();
            where &= (Exp.Eq(CascadingAutocomplete.Property.CascadingId.ToString(), CascadingId));
            request.Filter(where);
            return await GetSingleAsync<CascadingAutocomplete>(request);
        }

        /// <summary>
        /// GetCascadingAutoCompleteDataAsync
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DocPropertyId"></param>
        /// <param name="FormId"></param>
        /// <returns></returns>
        public async Task<SelectResponse<CascadingAutocomplete>> GetCascadingAutoCompleteDataAsync(SelectRequest request, long DocPropertyId, long FormId)
        {
            // This overload matches on the DocPropertyId and FormId pair.
            // SaveCascadingAutoCompleteAsync uses it to find the existing row, which makes that
            // pair the key that decides between insert and update.
            Exp where = request.Filter();
            where &= Exp.And(Exp.Eq(CascadingAutocomplete.Property.DocPropertyId.ToString(), DocPropertyId), Exp.Eq(CascadingAutocomplete.Property.FormId.ToString(), FormId));
            request.Filter(where);
            return await GetSingleAsync<CascadingAutocomplete>(request);
        }

        /// <summary>
        /// GetCascadingAutoCompleteByFormPropertyIdAsync
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FormPropertyId"></param>
        /// <returns></returns>
        public async Task<SelectResponse<CascadingAutocomplete>> GetCascadingAutoCompleteByFormPropertyIdAsync(SelectRequest request, long FormPropertyId)
        {
            // The FormPropertyId argument is compared with the ParentFormPropertyId column, so
            // this finds the setting whose parent is the given form property, not the setting of
            // that property itself.
            Exp where = request.Filter();
            where &= (Exp.Eq(CascadingAutocomplete.Property.ParentFormPropertyId.ToString(), FormPropertyId));
            request.Filter(where);
            return await GetSingleAsync<CascadingAutocomplete>(request);
        }

        /// <summary>
        /// Save CascadingAutocomplete changes to database.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public async Task<ActionResponse<CascadingAutocomplete>> SaveCascadingAutoCompleteAsync(ActionRequest request, Ellano.Platform.Forms.Requests.CascadingAutocomplete obj)
        {
            // The catch only rethrows, so every exception from the lookup, the save or the commit
            // reaches the caller.
            try
            {
                // This is replaced by the re-read row after a successful save; if that re-read
                // finds nothing, the success response carries null.
                CascadingAutocomplete? info = new CascadingAutocomplete();
                // StartedLocal on the returned transaction decides below whether this method
                // commits or rolls back. When it is false, the enclosing caller finishes the
                // transaction.
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    // The select request is built on request.Transaction, so its reads run inside
                    // the same transaction as the save.
                    SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    // Zero means no row exists yet for this DocPropertyId and FormId, and the
                    // entity will be inserted.
                    long cascadingId = 0;
                    // The id used for the upsert comes from this lookup, not from obj. Saving
                    // twice for the same property and form therefore updates one row instead of
                    // adding a second.
                    var OldCascInfo = await GetCascadingAutoCompleteDataAsync(srequest, obj.DocPropertyId, obj.FormId);
                    if (OldCascInfo.Result != null)
                    {
                        cascadingId = OldCascInfo.Result.CascadingId;
                    }
                    Entities.CascadingAutocompleteEntity entity;
                    if (cascadingId == 0)
                    {
                        entity = new Entities.CascadingAutocompleteEntity { __IsNewEntity = true };
                    }
                    else
                    {
                        // Loading the stored entity keeps any column not assigned below at its
                        // saved value.
                        entity = await _repository.GetAsync<Entities.CascadingAutocompleteEntity>(srequest, cascadingId);
                        entity.__IsNewEntity = false;
                    }
                    // __Id is assigned in both branches; for a new entity it stays 0.
                    entity.__Id = cascadingId;
                    entity.ControlId = obj.ControlId;
                    entity.DocPropertyId = obj.DocPropertyId;
                    entity.FormPropertyId = obj.FormPropertyId;
                    entity.FormId = obj.FormId;
                    entity.ReportId = obj.ReportId;
                    entity.ReportColumnText = obj.ReportColumnText;
                    entity.ReportColumnValue = obj.ReportColumnValue;
                    entity.ApplyFor = obj.ApplyFor;
                    entity.ParentFormPropertyId = obj.ParentFormPropertyId;
                    // The save runs on the action request, while reads go through srequest on the
                    // same transaction.
                    var result = await _repository.SaveAsync<Entities.CascadingAutocompleteEntity>(request, entity);
                    if (result.Status == ResponseStatus.Success)
                    {
                        entity = result.Result;
                        // srequest still holds the DocPropertyId and FormId filter from the
                        // earlier lookup, and this overload ANDs onto it. The re-read therefore
                        // matches on all three conditions, which the saved row meets because those
                        // fields were just written.
                        var cascInfo = await GetCascadingAutoCompleteDataAsync(srequest, entity.__Id);
                        info = cascInfo.Result;
                    }
                    else
                    {
                        // On failure the rollback happens only for a locally started transaction;
                        // otherwise the error response alone tells the caller to abandon its own
                        // transaction.
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<CascadingAutocomplete>.CreateErrorResponse("417", "CascadingAutocomplete save failed");
                    }
                    // The commit is reached only after the save succeeded and the row was re-read.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                return ActionResponse<CascadingAutocomplete>.CreateSuccessResponse("CascadingAutocomplete saved successfully", info);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Save DropDownColumn changes to database.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="reqobj"></param>
        /// <returns></returns>
        public async Task<ActionResponse<List<DropDownColumn>>> SaveOptionForControlAsync(ActionRequest request, List<Ellano.Platform.Forms.Requests.DropDownColumn> reqobj)
        {
            try
            {
                // Options are collected in input order. An option whose re-read returns nothing is
                // left out, so the list can be shorter than reqobj.
                List<DropDownColumn> info = new List<DropDownColumn>();
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    // Options are saved one by one. The first failed save rolls back a local
                    // transaction and returns at once, so earlier options in the list are not kept
                    // either. An empty list commits nothing and returns an empty success list.
                    foreach (var obj in reqobj)
                    {
                        Entities.DropDownColumnEntity entity;
                        // Here the id comes from each request item: DropDownColumnId 0 inserts and
                        // any other value loads that stored option.
                        if (obj.DropDownColumnId == 0)
                        {
                            entity = new Entities.DropDownColumnEntity { __IsNewEntity = true };
                        }
                        else
                        {
                            entity = await _repository.GetAsync<Entities.DropDownColumnEntity>(srequest, obj.DropDownColumnId);
                        }
                        // The request id is written back in both branches, so a new option keeps
                        // __Id 0 until the repository assigns one.
                        entity.__Id = obj.DropDownColumnId;
                        entity.ColumnText = obj.ColumnText;
                        entity.ColumnValue = obj.ColumnValue;
                        entity.DocPropertyId = obj.DocPropertyId;
                        entity.ControlId = obj.ControlId;
                        entity.ParentDocPropertyId = obj.ParentDocPropertyId;
                        entity.DropDownParentId = obj.DropDownParentId;
                        entity.IndexNumber = obj.IndexNumber;
                        entity.ReportId = obj.ReportId;
                        entity.ColumnNumber = obj.ColumnNumber;
                        entity.EnableSelectOption = obj.EnableSelectOption;
                        entity.FormPropertyId = obj.FormPropertyId;
                        var result = await _repository.SaveAsync(request, entity);
                        if (result.Status == ResponseStatus.Success)
                        {
                            entity = result.Result;
                            // GetDropDownColumnAsync sets srequest's filter to a single id
                            // equality. Reusing srequest across loop passes therefore does not
                            // pile up conditions.
                            var ddlinfo = await GetDropDownColumnAsync(srequest, entity.__Id);
                            if (ddlinfo.Result != null)
                            {
                                // The response item is copied from the read model, which also
                                // supplies the name fields (ChildDocPropertyName,
                                // ParentDocPropertyName, ControlName, ParentDropDownColumnName)
                                // that the entity never sets.
                                DropDownColumn ddlColumn = new DropDownColumn()
                                {
                                    DropDownColumnId = ddlinfo.Result.DropDownColumnId,
                                    ColumnText = ddlinfo.Result.ColumnText,
                                    ColumnValue = ddlinfo.Result.ColumnValue,
                                    DropDownParentId = ddlinfo.Result.DropDownParentId,
                                    DocPropertyId = ddlinfo.Result.DocPropertyId,
                                    ChildDocPropertyName = ddlinfo.Result.ChildDocPropertyName,
                                    ParentDocPropertyName = ddlinfo.Result.ParentDocPropertyName,
                                    ParentDocPropertyId = ddlinfo.Result.ParentDocPropertyId,
                                    ControlName = ddlinfo.Result.ControlName,
                                    IndexNumber = ddlinfo.Result.IndexNumber,
                                    ParentDropDownColumnName = ddlinfo.Result.ParentDropDownColumnName,
                                    ControlId = ddlinfo.Result.ControlId,
                                    ReportId = ddlinfo.Result.ReportId,
                                    ColumnNumber = ddlinfo.Result.ColumnNumber,
                                    EnableSelectOption = ddlinfo.Result.EnableSelectOption,
                                    FormPropertyId = ddlinfo.Result.FormPropertyId
                                };
                                info.Add(ddlColumn);
                            }
                        }
                        else
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<List<DropDownColumn>>.CreateErrorResponse("417", "Section Save failed");
                        }
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                return ActionResponse<List<DropDownColumn>>.CreateSuccessResponse("options saved successfully", info);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #endregion

        /// <summary>
        /// Action perform to delete DropDownColumn object from database.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Ellano.Platform.DataSources.Attributes.ActionMethod(ModuleName = "forms", UniqueName = "ellano_platform_forms_deletedropdowncolumn", AppName = "platform", MethodName = "dropdowncolumns", Description = "delete dropdowncolumn", ApiName = "delete dropdowncolumn", PackageName = "ellano", HasIdValue = true)]
        public async Task<ActionResponse<DropDownColumn>> DeleteOptionForControlAsync(ActionRequest request, long DropDownColumnId)
        {
            try
            {
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    // FromRequest derives the select request from the action request for the
                    // existence check.
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    // The option is loaded first. A missing id yields a success response with the
                    // message "Option does not exist" and a null result, so deleting an absent
                    // option is not reported as an error.
                    var result = await _repository.GetAsync<Entities.DropDownColumnEntity>(srequest, DropDownColumnId);
                    if (result != null)
                    {
                        await _repository.DeleteAsync<Entities.DropDownColumnEntity>(request, DropDownColumnId);
                    }
                    else
                    {
                        return ActionResponse<DropDownColumn>.CreateSuccessResponse("Option does not exist", null);
                    }
                    // The commit happens only when this call opened the transaction.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                return ActionResponse<DropDownColumn>.CreateSuccessResponse("Success", null);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Get Autocompleteproperty

        /// <summary>
        /// Gets the AutoCompleteProperty object from database by given AutoCompleteProperty.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DocPropertyId"></param>
        /// <returns></returns>
        public async Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyAsync(SelectRequest request, long DocPropertyId, long FormId)
        {
            // Both DocPropertyId and FormId are ANDed onto the existing filter. Unlike the
            // single-argument overload, this one skips the cache and narrows to one form.
            Exp where = request.Filter();
            where &= (Exp.Eq(AutoCompleteProperty.Property.DocPropertyId.ToString(), DocPropertyId));
            where &= (Exp.Eq(AutoCompleteProperty.Property.FormId.ToString(), FormId));
            request.Filter(where);
            return await GetSingleAsync<AutoCompleteProperty>(request);
        }

        /// <summary>
        /// Gets the AutoCompleteProperty object from database by given AutoCompleteProperty.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DocPropertyId"></param>
        /// <returns></returns>
        [Ellano.Platform.DataSources.Attributes.SelectMethod(ModuleName = "forms", UniqueName = "ellano_platform_forms_getautocompletepropertybydocpropertyid", AppName = "platform", MethodName = "GetAutoCompleteProperty", Description = "get autocomplete property by docpropertyid", ApiName = "get autocomplete property by docpropertyid", PackageName = "ellano", ParamName1 = "docpropertyid")]
        public async Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyAsync(SelectRequest request, long DocPropertyId)
        {
            // The key pairs the property id as text with _autoCompleteUniqueId; for DocPropertyId
            // 42, the key Id is "42".
            CacheKey cacheKey = new CacheKey { Id = DocPropertyId.ToString(), UniqueKey = _autoCompleteUniqueId };
            // On a cache hit, the method returns the stored object without querying and without
            // using the request's filter.
            var autocompleteinfo = cacheHelper.Get<AutoCompleteProperty>(cacheKey);
            if (autocompleteinfo == null)
            {
                // The filter is set to the DocPropertyId equality alone rather than combined with
                // the caller's existing filter.
                request.Filter(Exp.Eq(AutoCompleteProperty.Property.DocPropertyId.ToString(), DocPropertyId));
                var _autocompleteinfo = await GetSingleAsync<AutoCompleteProperty>(request);
                autocompleteinfo = _autocompleteinfo.Result;
                // The looked-up value is stored under the key, so later calls for the same
                // DocPropertyId are served from the cache.
                cacheHelper.Set(cacheKey, autocompleteinfo);
            }
            // A fresh response is built and only Result is set, so other fields of the query
            // response are not passed on.
            var autoResponse = new SelectResponse<AutoCompleteProperty>();
            autoResponse.Result = autocompleteinfo;
            return autoResponse;
        }

        #endregion

        #region DropDownLookupInfoAsync
        [Ellano.Platform.DataSources.Attributes.SelectMethod(ModuleName = "forms", UniqueName = "ellano_platform_forms_getdynamicdropdownbydocpropertyid", AppName = "platform", MethodName = "dynamicdropdowncolumns", Description = "get dropdowncolumns by docpropertyid", ApiName = "get dynamic dropdown", PackageName = "ellano", ParamName1 = "dropdowncolumnid")]
        public async Task<SelectResponse<List<DropDownColumn>>> GetDynamicDropDownAsync(SelectRequest request, long DropDownColumnId)
        {
            // Without an identity the method returns null instead of a response object, so callers
            // must check for null.
            var identity = request.Identity;
            if (identity == null)
            {
                return null;
            }
            // If the drop-down column is not found, this response is returned with Result left
            // null.
            var result = new SelectResponse<List<DropDownColumn>>();
            // The query runs with this empty parameter list, so no values are bound to it.
            var parameters = new List<Ellano.Data.Parameter>();
            // The stored drop-down column supplies the text and value column names and the report
            // that produces the options.
            var drpDwninfo = await this.GetDropDownColumnAsync(request, DropDownColumnId);
            if (drpDwninfo.Result != null)
            {
                string textColumn = drpDwninfo.Result.ColumnText;
                string idColumn = drpDwninfo.Result.ColumnValue;
                // The report and data list managers are resolved from DependencyConfig at call
                // time, not held in fields.
                IReportManager manager = DependencyConfig.Resolve<IReportManager>();
                var reportinfo = await manager.GetReportAsync(request, drpDwninfo.Result.ReportId);
                // The report query serves as a template, and the data list's query is placed into
                // it in the step below.
                string ReportQuery = reportinfo.Result.ReportQuery;
                IDataListManager datalistmanager = DependencyConfig.Resolve<IDataListManager>();
                var DataListInfo = await datalistmanager.GetDataListAsync(request, reportinfo.Result.DataListId);
                string QueryString = DataListInfo.Result.QueryString;
                // String.Replace substitutes every "@dataquery" token in the report query with the
                // data list's QueryString, giving the full source query.
                var Query = ReportQuery.Replace("@dataquery", QueryString) ?? "";
                // The combined query is used as the row source, and only the text and value
                // columns are selected from it, in that order.
                var sql = new Ellano.Data.Sql.Select().FromQuery(Query).Columns(textColumn, idColumn);
                var drpDwnData = await GetDataTableAsync(request, sql, parameters);
                var model = new List<DropDownColumn>();
                // Each row becomes one DropDownColumn that holds only ColumnText and ColumnValue.
                foreach (DataRow dr in drpDwnData.Rows)
                {
                    DropDownColumn drpDwnValues = new DropDownColumn()
                    {
                        ColumnText = dr[1].ToString(),
                        ColumnValue = dr[0].ToString()
                    };
                    model.Add(drpDwnValues);
                }
                result.Result = model;
                return result;
            }
            return result;
        }



        #endregion
    

        #region CheckBoxColumns, DropDownColumns, text editor, scan and series settings
        public async Task<SelectResponse<List<CheckBoxColumn>>> GetCheckBoxColumnbydocpropidAsync(SelectRequest request, long DocPropertyId)
        {
            // The DocPropertyId equality is ANDed onto the caller's filter, and every matching
            // check-box option is returned as a list.
            request.Filter(request.Filter() & Exp.Eq(CheckBoxColumn.Property.DocPropertyId.ToString(), DocPropertyId));
            return await GetListAsync<CheckBoxColumn>(request);
        }

        public async Task<SelectResponse<CheckBoxColumn>> GetCheckBoxColumnAsync(SelectRequest request, long CheckBoxColumnId)
        {
            // The filter is set to the id equality alone, so repeated calls on one request do not
            // accumulate conditions.
            request.Filter(Exp.Eq(CheckBoxColumn.Property.CheckBoxColumnId.ToString(), CheckBoxColumnId));
            return await GetSingleAsync<CheckBoxColumn>(request);
        }

        public async Task<ActionResponse<CheckBoxColumn>> DeleteOptionForCheckBoxControlAsync(ActionRequest request, long CheckBoxColumnId)
        {
            // The option is read before deleting so that a missing id returns success without a
            // delete call, and so that the deleted option's data can be returned.
            var info = await GetCheckBoxColumnAsync(SelectRequest.FromRequest(request), CheckBoxColumnId);
            if (info.Result == null)
                return ActionResponse<CheckBoxColumn>.CreateSuccessResponse("Option does not exist", null);
            // No transaction is opened here; the delete runs on the request as passed in.
            var result = await _repository.DeleteAsync<Entities.CheckBoxColumnEntity>(request, CheckBoxColumnId);
            // A failed delete returns code "417" with the repository's own message.
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<CheckBoxColumn>.CreateErrorResponse("417", result.Message);
            return ActionResponse<CheckBoxColumn>.CreateSuccessResponse("Option deleted successfully", info.Result);
        }

        /// <summary>
        /// Saves the check box options in one transaction; an id of 0 creates the option.
        /// </summary>
        public async Task<ActionResponse<List<CheckBoxColumn>>> SaveCheckBoxForControlAsync(ActionRequest request, List<Ellano.Platform.Forms.Requests.CheckBoxColumn> reqobj)
        {
            // This list collects the re-read options in input order; options whose re-read finds
            // nothing are left out.
            List<CheckBoxColumn> info = new List<CheckBoxColumn>();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // One select request is shared by every pass of the loop below;
                // GetCheckBoxColumnAsync resets its filter each time.
                SelectRequest srequest = SelectRequest.FromRequest(request);
                foreach (var obj in reqobj)
                {
                    // An id of 0 creates a new entity and any other id loads the stored one. __Id
                    // is not assigned here, so a loaded entity keeps its own id.
                    Entities.CheckBoxColumnEntity entity = obj.CheckBoxColumnId == 0 ? new Entities.CheckBoxColumnEntity { __IsNewEntity = true } : await _repository.GetAsync<Entities.CheckBoxColumnEntity>(srequest, obj.CheckBoxColumnId);
                    entity.DocPropertyId = obj.DocPropertyId;
                    entity.ColumnText = obj.ColumnText;
                    entity.ColumnValue = obj.ColumnValue;
                    entity.ControlId = obj.ControlId;
                    entity.IndexNumber = obj.IndexNumber;
                    entity.IsMultiple = obj.IsMultiple;
                    entity.IsSwitch = obj.IsSwitch;
                    entity.FormPropertyId = obj.FormPropertyId;
                    var result = await _repository.SaveAsync(request, entity);
                    // The first failed save rolls back a local transaction and returns the
                    // repository's message, so no option from this call is kept.
                    if (result.Status != ResponseStatus.Success)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<List<CheckBoxColumn>>.CreateErrorResponse("417", result.Message);
                    }
                    // The re-read uses the id returned by the save, which also covers newly
                    // inserted options.
                    var checkboxinfo = await GetCheckBoxColumnAsync(srequest, result.Result.__Id);
                    if (checkboxinfo.Result != null)
                        info.Add(checkboxinfo.Result);
                }
                // The commit is reached only after every option in the list has saved.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<List<CheckBoxColumn>>.CreateSuccessResponse("CheckBox options saved successfully", info);
        }

        public async Task<SelectResponse<DropDownColumn>> GetDropDownColumnAsync(SelectRequest request, long DropDownColumnId)
        {
            // The filter is set to the id equality alone; SaveOptionForControlAsync and
            // GetDynamicDropDownAsync both read through here.
            request.Filter(Exp.Eq(DropDownColumn.Property.DropDownColumnId.ToString(), DropDownColumnId));
            return await GetSingleAsync<DropDownColumn>(request);
        }

        /// <summary>
        /// Saves a text editor's token report; an id of 0 creates the setting.
        /// </summary>
        public async Task<ActionResponse<SummerNoteProperty>> SaveSummerNotePropertiesAsync(ActionRequest request, Ellano.Platform.Forms.Requests.SummerNoteProperty reqobj)
        {
            // This single save opens no transaction of its own and runs on whatever the request
            // already carries.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // An id of 0 creates the setting and any other value loads the stored row;
            // TokenReportId is written to the entity's tokenreportid column.
            Entities.SummerNotePropertyEntity entity = reqobj.TextEditorPropertyId == 0 ? new Entities.SummerNotePropertyEntity { __IsNewEntity = true } : await _repository.GetAsync<Entities.SummerNotePropertyEntity>(srequest, reqobj.TextEditorPropertyId);
            entity.tokenreportid = reqobj.TokenReportId;
            entity.DocPropertyId = reqobj.DocPropertyId;
            entity.FormPropertyId = reqobj.FormPropertyId;
            var result = await _repository.SaveAsync(request, entity);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<SummerNoteProperty>.CreateErrorResponse("417", result.Message);
            // The saved row is re-read by its repository id; if nothing is found, the success
            // response carries null.
            var info = await GetSummerNotePropertyByIdAsync(srequest, result.Result.__Id);
            return ActionResponse<SummerNoteProperty>.CreateSuccessResponse("Text editor property saved successfully", info.Result);
        }

        public async Task<SelectResponse<SummerNoteProperty>> GetSummerNotePropertyByIdAsync(SelectRequest request, long SummerNotePropertyId)
        {
            // The id is matched against the TextEditorPropertyId column, and the filter is set
            // rather than combined.
            request.Filter(Exp.Eq(SummerNoteProperty.Property.TextEditorPropertyId.ToString(), SummerNotePropertyId));
            return await GetSingleAsync<SummerNoteProperty>(request);
        }

        /// <summary>
        /// Saves a scan control's settings; an id of 0 creates them.
        /// </summary>
        public async Task<ActionResponse<ScanProperty>> SaveScanPropertiesAsync(ActionRequest request, Ellano.Platform.Forms.Requests.ScanProperty reqobj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // A ScanPropertyId of 0 creates the settings and any other value loads them, so
            // columns not assigned below keep their stored values.
            Entities.ScanPropertyEntity entity = reqobj.ScanPropertyId == 0 ? new Entities.ScanPropertyEntity { __IsNewEntity = true } : await _repository.GetAsync<Entities.ScanPropertyEntity>(srequest, reqobj.ScanPropertyId);
            entity.SettingMethod = reqobj.SettingMethod;
            entity.DocPropertyId = reqobj.DocPropertyId;
            entity.FormPropertyId = reqobj.FormPropertyId;
            entity.MinLength = reqobj.MinLength;
            entity.MaxLength = reqobj.MaxLength;
            entity.JsUrl = reqobj.JsUrl;
            entity.ReportId = reqobj.ReportId;
            entity.FilterColumn = reqobj.FilterColumn;
            entity.TemplateText = reqobj.TemplateText;
            entity.SumColumn = reqobj.SumColumn;
            entity.EnableCount = reqobj.EnableCount;
            entity.DisplayText = reqobj.DisplayText;
            entity.ActionProviderId = reqobj.ActionProviderId;
            // No transaction is opened; a failed save returns "417" with the repository's message
            // and nothing is re-read.
            var result = await _repository.SaveAsync(request, entity);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<ScanProperty>.CreateErrorResponse("417", result.Message);
            // The re-read by the new or existing id returns the stored view of the scan settings.
            var info = await GetScanPropertyByIdAsync(srequest, result.Result.__Id);
            return ActionResponse<ScanProperty>.CreateSuccessResponse("Scan property saved successfully", info.Result);
        }

        public async Task<SelectResponse<ScanProperty>> GetScanPropertyByIdAsync(SelectRequest request, long ScanPropertyId)
        {
            // The filter is set to the ScanPropertyId equality alone.
            request.Filter(Exp.Eq(ScanProperty.Property.ScanPropertyId.ToString(), ScanPropertyId));
            return await GetSingleAsync<ScanProperty>(request);
        }

        public async Task<SelectResponse<ScanProperty>> GetScanPropertyByFormPropertyIdAsync(SelectRequest request, long FormPropertyId)
        {
            // The lookup is by form property and returns at most one scan setting through
            // GetSingleAsync.
            request.Filter(Exp.Eq(ScanProperty.Property.FormPropertyId.ToString(), FormPropertyId));
            return await GetSingleAsync<ScanProperty>(request);
        }

        public async Task<SelectResponse<SeriesSetting>> GetSerieSettingByDocpropertyIdAsync(SelectRequest request, long DocpropertyId)
        {
            // The filter is set to the DocpropertyId equality alone, so any earlier condition on
            // the request is dropped.
            request.Filter(Exp.Eq(SeriesSetting.Property.DocpropertyId.ToString(), DocpropertyId));
            return await GetSingleAsync<SeriesSetting>(request);
        }

        /// <summary>
        /// Saves a series setting; an id of 0 creates it.
        /// </summary>
        public async Task<ActionResponse<SeriesSetting>> SaveSerieSettingsAsync(ActionRequest request, Ellano.Platform.Forms.Requests.SeriesSetting reqobj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // A SeriesSettingPropertyId of 0 creates the setting and any other value loads it; the
            // entity type here is Entities.SeriesSetting.
            Entities.SeriesSetting entity = reqobj.SeriesSettingPropertyId == 0 ? new Entities.SeriesSetting { __IsNewEntity = true } : await _repository.GetAsync<Entities.SeriesSetting>(srequest, reqobj.SeriesSettingPropertyId);
            entity.FormPropertyId = reqobj.FormPropertyId;
            entity.DocPropertyId = reqobj.DocPropertyId;
            entity.FormPropertyName = reqobj.FormPropertyName;
            entity.IsManualSeries = reqobj.IsManualSeries;
            entity.RefFormPropertyId = reqobj.RefFormPropertyId;
            var result = await _repository.SaveAsync(request, entity);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<SeriesSetting>.CreateErrorResponse("417", result.Message);
            // The re-read filter is set directly on srequest instead of through a read method,
            // matching the id the save returned.
            srequest.Filter(Exp.Eq(SeriesSetting.Property.SeriesSettingPropertyId.ToString(), result.Result.__Id));
            var info = await GetSingleAsync<SeriesSetting>(srequest);
            return ActionResponse<SeriesSetting>.CreateSuccessResponse("Series setting saved successfully", info.Result);
        }
        #endregion
}
}
