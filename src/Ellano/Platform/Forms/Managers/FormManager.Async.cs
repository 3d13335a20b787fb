/*
 * Saves a posted dynamic form inside one request transaction, and deletes a record of a form's doc
 * type by id. The save takes the form definition from the cache, else from its stored JSON, else
 * by building it. It then stores dropped files, fills hidden fields from their parent controls,
 * validates and runs pre-action providers. Next it saves each doc type table in index order, links
 * uploaded documents to the saved key and runs post-action providers. The posted values (objDict)
 * and the saved parameters (docParameters) pass from one table save to the next. Each commit or
 * rollback happens only when this request began the transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Files.Requests;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Analytics.Managers;
using System.Linq;
using System;
using Ellano.Core.Helpers;
using Ellano.Platform.Managers;

using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Files.Entities;
using System.Diagnostics;
using Ellano.Platform.Files;
using FormActionProvider = Ellano.Platform.Forms.Enums.FormActionProvider;



namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager, IManager

    {

        /// <summary>
        /// Returns a save response holding the form's main record key. The key comes from a
        /// pre-action provider, else from the saved parameters of the form's doc type, and a
        /// post-action provider's nonzero key replaces it. Every error path returns an error
        /// response; most of them first roll back when the transaction is local.
        /// </summary>
        public async Task<ActionResponse> SaveDynamicFormAsync(ActionRequest request, long FormId, ExpandoObject reqObj, List<DocParameter> docParameters, long subFormId, bool FromForm)
        {
            // Collects timing checkpoints from the stopwatch below; the finished string goes to
            // CreateSaveResponse.
            StringBuilder finalmessage = new StringBuilder();
            finalmessage.Append(" RequestStarted - " + DateTime.UtcNow.ToString());

            string innnermessage = "";

            // Wall-clock start used only for the total RequestTime, which is taken separately from
            // the stopwatch milliseconds.
            var startticks = DateTime.Now.Ticks;

            Stopwatch watch = Stopwatch.StartNew();


            // StartedLocal tells whether this call opened the transaction. When it did not, commit
            // and rollback are left to whoever did.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // One cached FormSaveObject per form id, unique key and tenant, so tenants never
                // share a cached definition.
                var cachekey = new CacheKey()
                {
                    Id = FormId.ToString(),
                    UniqueKey = Variables.CacheUniqueKey,
                    TenantId = request.Identity.TenantId
                };

                FormSaveObject formObj = cacheHelper.Get<FormSaveObject>(cachekey);
                if (formObj == null)
                {
                    // On a cache miss, the form's stored FormSaveObject JSON is used when present;
                    // otherwise the object is prepared. The result is cached for later saves of
                    // the same form.
                    var formobject = await GetFormObjectByIdAsync(srequest, FormId);
                    formObj = (formobject != null && formobject.Result != null && !string.IsNullOrEmpty(formobject.Result.FormSaveObject))
                             ? JsonHelper.DeserializeJson<FormSaveObject>(formobject.Result.FormSaveObject)
                             : await PrepareFormObjectForSaveAsync(srequest, FormId);
                    cacheHelper.Set<FormSaveObject>(cachekey, formObj);
                }


                // IsSyncEnabled comes from the first app doc type only. With no doc types, the
                // settings carry an empty name list and the default sync flag.
                var syncSettings = new SyncSettings();
                var firstAppDocType = formObj.AppDoctypes.FirstOrDefault();
                if (firstAppDocType != null)
                {
                    syncSettings = new SyncSettings()
                    {
                        AppDocTypeNames = formObj.AppDoctypes.Select(x => x.DocTypeName).ToList(),
                        IsSyncEnabled = firstAppDocType.IsSyncEnabled,
                        FormId = formObj.FormId,
                        InstalledAppId = formObj.FormInstalledAppId
                    };

                }
                else
                {
                    syncSettings = new SyncSettings()
                    {
                        AppDocTypeNames = formObj.AppDoctypes.Select(x => x.DocTypeName).ToList(),
                        FormId = formObj.FormId,
                        InstalledAppId = formObj.FormInstalledAppId
                    };
                }
                // Both requests get the same settings, so calls made with either one see them.
                srequest.SyncSettings = syncSettings;
                request.SyncSettings = syncSettings;

                // A null or empty list becomes a new list; saveAsync appends one DocParameter per
                // saved table to it.
                List<DocParameter> _docParameters = (docParameters != null && docParameters.Count > 0) ? docParameters : new List<DocParameter>();
                List<SimpleFormProperty> formProperties = new List<SimpleFormProperty>();
                // A copy of the definition's property list, so cached FormSaveObject data is not
                // changed through this list.
                formProperties.AddRange(formObj.FormProperties);

                var forminfo = formObj;
                string defaultPkColumnName = forminfo != null ? forminfo.PrimaryKeyColumn : "";
                string DefaultDoctype = forminfo.DocTypeName;
                // Starts as a create. Only the save of the form's own doc type table can change it
                // (see saveAsync).
                bool isCreateForm = true;
                // Stays 0 unless a pre-action provider supplies a key or the key is read back
                // after the table saves.
                long defaultPkColumnValue = 0;
                // A form without properties skips all steps and goes straight to commit, returning
                // a create response with key 0.
                if (formProperties != null && formProperties.Count > 0)
                {
                    // Calls that did not come from a form get file storing and hidden-field
                    // filling first.
                    if (!FromForm)
                    {
                        var portabilityDocumentProperty = formProperties.FindAll(x => x.ControlName == "FileDragNDrop").Select(x => x)?.ToList();
                        if (portabilityDocumentProperty != null && portabilityDocumentProperty.Any())
                        {
                            // Only the posted "Document" key is processed, and the loop breaks
                            // after its first pass. The files are therefore stored once, however
                            // many FileDragNDrop properties the form has.
                            foreach (var documentProperty in portabilityDocumentProperty)
                            {
                                var _reqObj = (IDictionary<string, object>)reqObj;
                                var property = _reqObj.ContainsKey("Document") ? _reqObj["Document"].ToString() : "";
                                if (!string.IsNullOrEmpty(property))
                                {
                                    // The value must be a JSON list of files; a FileDragNDrop
                                    // entry without a name or type stops the whole save with 417.
                                    var _documentData = JsonHelper.DeserializeJson<List<Ellano.Platform.Files.Requests.File>>(property);
                                    if (_documentData != null && _documentData.Count > 0)
                                    {
                                        for (int i = 0; i < _documentData.Count; i++)
                                        {
                                            if (!string.IsNullOrEmpty(_documentData[i].FileName) && !string.IsNullOrEmpty(_documentData[i].FileType))
                                            {
                                                // The stored name joins name and type with a dot,
                                                // e.g. FileName "report" and FileType "pdf" give
                                                // "report.pdf".
                                                var fileObj = new Ellano.Core.Helpers.Files.Requests.File(_documentData[i].FileData, _documentData[i].FileName + "." + _documentData[i].FileType);

                                                var _path = await fileHelper.SaveFileAsync(fileObj, request.Identity.TenantId);
                                                
                                                // When storing gives a path, the inline file data is
                                                // cleared and replaced by that path. An empty path
                                                // leaves the entry as posted.
                                                if (!string.IsNullOrEmpty(_path))
                                                {
                                                    _documentData[i].FileData = string.Empty;
                                                    _documentData[i].FilePath = _path;
                                                }
                                            }
                                            else
                                            {
                                                return ActionResponse.CreateErrorResponse("417", "Mandatory fields are missing for document");
                                            }
                                        }
                                        // The list is written back as a JSON string under the same
                                        // "Document" key.
                                        _reqObj["Document"] = JsonSerializer.Serialize(_documentData);
                                        reqObj = _reqObj as ExpandoObject;
                                    }
                                }
                                break;
                            }
                        }
                        //Updating ohter add form value to the reqobj;

                        var portabilityprops = formProperties.FindAll(x => x.ControlName == "HiddenField" && x.DocPropertyId == 0).Select(x => x)?.ToList();
                        // Hidden fields with DocPropertyId 0 have no column of their own; their
                        // values come from their parent control's provider.
                        if (portabilityprops != null && portabilityprops.Any())
                        {
                            List<string> errors = new List<string>();
                            // Ordered by parent property id, and each result replaces reqObj. A
                            // later hidden field therefore sees values written by an earlier one.
                            var sortportabilityprops = portabilityprops.OrderBy(p => p.ParentFormPropertyId);
                            foreach (var portabilityobj in sortportabilityprops)
                            {
                                var portabilityvalues = await GetIdColumnForPortabilityAsync(request, formProperties, reqObj, portabilityobj, formObj);
                                if (portabilityvalues.Status == ResponseStatus.Error)
                                {
                                    errors.Add(portabilityvalues.Message.ToString());
                                }
                                if (portabilityvalues.Result != null)
                                    reqObj = portabilityvalues.Result as ExpandoObject;
                            }
                            // Errors from all hidden fields are gathered first and returned
                            // together as one response.
                            if (errors.Any())
                            {
                                if (requestTrans.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("error", errors);
                            }
                        }

                    }
                    finalmessage.Append(" Validation start - " + watch.ElapsedMilliseconds.ToString());
                    // The validated object returned here, not the posted reqObj, is what the later
                    // steps use.
                    var automation = await FormValidationAsync(srequest, FormId, reqObj, _docParameters, subFormId, formObj);
                    if (automation.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("error", automation.Message.ToString());
                    }
                    ExpandoObject obj = automation.Result;
                    IDictionary<string, object> objDict = obj;
                    finalmessage.Append(" Validation end - " + watch.ElapsedMilliseconds.ToString());

                    //write Pre Action Methods
                    var preAction = await ExecuteActionProvidersAsync(request, FormId, FormActionProvider.PreAction, obj, _docParameters, defaultPkColumnValue, formObj, isCreateForm);

                    if (preAction.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("error", preAction.Message.ToString());
                    }
                    // A pre-action result without an ExpandoObject ends the save early. The
                    // transaction is committed, no table is saved, and the response carries the
                    // provider's key.
                    if (preAction.Result != null && preAction.Result?.ExpandoObject == null)
                    {
                        defaultPkColumnValue = preAction.Result.defaultPKValue != 0 ? preAction.Result.defaultPKValue : 0;
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();
                        return ActionResponse.CreateSuccessResponse(preAction.Message.ToString(), defaultPkColumnValue);
                    }
                    // A non-empty object from the pre-action provider replaces the validated
                    // values for the server validation and table saves.
                    if (preAction != null && preAction.Result != null && preAction.Result.ExpandoObject != null && preAction.Result.ExpandoObject.Any())
                        objDict = preAction.Result.ExpandoObject;
                    finalmessage.Append(" PreAction end - " + watch.ElapsedMilliseconds.ToString());

                    //write Server Validation

                    var result = await ValidationAsync(request, objDict as ExpandoObject, formObj);
                    if (result.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", result.Errors);
                    }
                    finalmessage.Append(" PreAction end - " + watch.ElapsedMilliseconds.ToString());
                    // Runs before any table save.
                    await CreatingFlatTableForTagAsync(request, formProperties, FormId);
                    // Distinct table names of the form's properties; only app doc types named in
                    // this list are saved below.
                    List<string> tables = formProperties.Select(a => a.DocTypeTableName).Distinct().ToList();
                    // Taken before the saves. After the saves, these properties' values hold
                    // document ids that are linked to the saved record.
                    List<SimpleFormProperty> fileDragNDropFormProperties = formProperties.FindAll(y => y.ControlName == "FileDragNDrop").Select(a => a).ToList();
                    var appdoctypelist = forminfo.AppDoctypes;
                    if (appdoctypelist.Count > 0)
                    {
                       Stopwatch innerwatch1 = Stopwatch.StartNew();
                        long installedAppId = forminfo.FormInstalledAppId;
                        // Doc types are saved in ascending Index order. When a later table's
                        // relations are resolved, the parameters of every table saved before it
                        // are already in docParameters.
                        appdoctypelist = appdoctypelist.Where(p => tables.Contains(p.DocTypeName)).OrderBy(p => p.Index).ToList();
                        foreach (var appdoctypes in appdoctypelist)
                        {
                            innnermessage = innnermessage + appdoctypes.DocTypeName + " : " + innerwatch1.ElapsedMilliseconds.ToString();
                            // File and folder drop values become long document ids before the
                            // save, so the columns receive numbers and the linking loop below can
                            // unbox them.
                            objDict = await PrepareFileDragNDropObjAsync(srequest, formProperties, appdoctypes, objDict, installedAppId);
                            objDict = await PrepareFolderDragNDropObjAsync(srequest, formProperties, appdoctypes, objDict, installedAppId);
                            // Each save writes the record key back into objDict and adds its
                            // parameters to docParameters. Both carry forward to the next doc
                            // type.
                            var data = await saveAsync(request, appdoctypes, formProperties, FormId, objDict, _docParameters, forminfo, installedAppId, isCreateForm, defaultPkColumnName, defaultPkColumnValue, FromForm);
                            if (data.Status == ResponseStatus.Error)
                            {
                                if (requestTrans.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("error", data.Message.ToString());
                            }
                            innnermessage = innnermessage + " - " + innerwatch1.ElapsedMilliseconds.ToString() + " | ";
                            if (data.Result != null)
                            {
                                _docParameters = data.Result.DocParameter;
                                isCreateForm = data.Result.IsCreateForm;
                            }
                        }
                    }
                    finalmessage.Append(" FormDoctypes Save end - " + watch.ElapsedMilliseconds.ToString());
                    // Without a pre-action key, the key is read from the saved parameters of the
                    // form's own doc type under its primary key column. For example, doc type
                    // "orders" saved with orderid 57 gives 57.
                    if (defaultPkColumnValue == 0 && _docParameters != null)
                    {
                        var doctypeparams = _docParameters.Where(y => y.DocType == DefaultDoctype).Select(y => y).FirstOrDefault();
                        if (doctypeparams != null)
                        {
                            var pkvalue = doctypeparams.Parameters[defaultPkColumnName];
                            defaultPkColumnValue = Convert.ToInt64(pkvalue);
                        }
                    }
                    finalmessage.Append(" Assigning pkColumn - " + watch.ElapsedMilliseconds.ToString());

                    // The post action gets the dictionary as the saved tables left it, including
                    // the keys written back by saveAsync.
                    obj = objDict as ExpandoObject;

                    var postAction = await ExecuteActionProvidersAsync(request, FormId, FormActionProvider.PostAction, obj, _docParameters, defaultPkColumnValue, formObj, isCreateForm);

                    if (postAction.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("error", postAction.Message.ToString());
                    }
                    // A nonzero key from a post-action provider replaces the one found above; 0
                    // keeps it.
                    if (postAction.Result != null && postAction.Result.defaultPKValue != 0)
                    {
                        defaultPkColumnValue = postAction.Result.defaultPKValue;
                    }
                    finalmessage.Append(" Post Action Providers - " + watch.ElapsedMilliseconds.ToString());


                    // A stored document id of 0 means no upload. The cast needs the boxed long
                    // that PrepareDragNDropObjAsync wrote.
                    foreach (var fileProp in fileDragNDropFormProperties)
                    {
                        if ((long)objDict[fileProp.FormPropertyName] != 0)
                        {
                            var documentInfo = await fileManager.GetDocumentAsync(srequest, (long)objDict[fileProp.FormPropertyName]);
                            // Only documents not yet linked (RefId 0) get the form's record key,
                            // so an existing link is never overwritten.
                            if (documentInfo.Result.RefId == 0)
                            {
                                DocumentEntity documentEntity = new DocumentEntity();
                                Update updateRefId = new Update(documentEntity.__TableName);
                                updateRefId.Value("RefId", defaultPkColumnValue);
                                updateRefId.Where(Exp.Eq("DocumentId", objDict[fileProp.FormPropertyName]));
                                await _repository.ExecuteAsync(request, updateRefId);
                            }
                        }
                    }

                }
                // Reached on success, and also when the form has no properties.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                finalmessage.Append(" Commit - " + watch.ElapsedMilliseconds.ToString());


                watch.Stop();

                // Total elapsed wall-clock time for the request; e.g. a 1.5 second save appends
                // "RequestTime - 00:00:01.5000000".
                var endticks = DateTime.Now.Ticks;
                var difticks = endticks - startticks;

                var span = TimeSpan.FromTicks(difticks);

                finalmessage.Append(" RequestCompleted - " + DateTime.UtcNow.ToString());

                finalmessage.Append(" RequestTime - " + span.ToString());

                var finalmessagestr = finalmessage.ToString();




                // Chooses between the create and the edit success message from isCreateForm; the
                // timing string is passed along with the key.
                return CreateSaveResponse(forminfo.SuccessMessage, forminfo.EditFormSuccessMessage, isCreateForm, forminfo.FormTypeId, Convert.ToInt64(defaultPkColumnValue), finalmessagestr);


            }
        }




        /// <summary>
        /// Fills a hidden field that has no column of its own from its parent property's control
        /// type: the values that type's GetIdColumnForPortability gives are written into the
        /// posted object. A control type that gives none leaves the object as posted.
        /// </summary>
        private async Task<ActionResponse<ExpandoObject>> GetIdColumnForPortabilityAsync(ActionRequest request, List<SimpleFormProperty> formProperties, ExpandoObject reqObj, SimpleFormProperty formProperty, FormSaveObject formObj)
        {
            try
            {
                // objDict and reqObj are the same object, so the provider's values written through
                // objDict are in the returned reqObj.
                IDictionary<string, object> objDict = reqObj;
                var parentProperty = formProperties.Find(x => x.FormPropertyId == formProperty.ParentFormPropertyId);
                // With no parent property, or a parent without an assembly name, the object comes
                // back unchanged as a success.
                if (parentProperty == null || string.IsNullOrEmpty(parentProperty.Assembly))
                    return ActionResponse<ExpandoObject>.CreateSuccessResponse("Success", reqObj);

                // The parent's control type is created by reflection from its assembly name. A
                // null provider means no values, so the object is unchanged.
                var provider = reflectionHelper.Create<Ellano.Platform.Forms.Providers.FormProperty>(parentProperty.Assembly);
                var values = provider?.GetIdColumnForPortability(SelectRequest.FromRequest(request), formProperty.ParentFormPropertyId, objDict, formProperty);
                if (values != null)
                {
                    foreach (var value in values)
                        objDict[value.Key] = value.Value;
                }
                // No awaited work is done; this only keeps the method async.
                await Task.CompletedTask;
                return ActionResponse<ExpandoObject>.CreateSuccessResponse("Success", reqObj);
            }
            catch (Exception ex)
            {
                // Any exception becomes a 417 error prefixed with the hidden field's label; the
                // caller gathers these into one list.
                return ActionResponse<ExpandoObject>.CreateErrorResponse("417", formProperty.LabelName + " : " + ex.Message);
            }
        }

        /// <summary>
        /// The FileDragNDrop values of this doc type's table as the document id (long) the upload
        /// gave, which the link to the saved record reads after the save; an empty value is 0.
        /// </summary>
        private async Task<IDictionary<string, object>> PrepareFileDragNDropObjAsync(SelectRequest srequest, List<SimpleFormProperty> formProperties, AppDoctype appDoctype, IDictionary<string, object> objDict, long installedAppId)
        {
            return await PrepareDragNDropObjAsync("FileDragNDrop", formProperties, appDoctype, objDict);
        }

        /// <summary>
        /// The FolderDragNDrop values of this doc type's table as the document id (long), as for
        /// files.
        /// </summary>
        private async Task<IDictionary<string, object>> PrepareFolderDragNDropObjAsync(SelectRequest srequest, List<SimpleFormProperty> formProperties, AppDoctype appDoctype, IDictionary<string, object> objDict, long installedAppId)
        {
            return await PrepareDragNDropObjAsync("FolderDragNDrop", formProperties, appDoctype, objDict);
        }

        /// <summary>
        /// Turns every property of the given control on this doc type's table into a long document
        /// id in objDict. A numeric string is parsed, e.g. "42" gives 42. A JSON object gives its
        /// DocumentId, and a JSON array gives the first element's. An empty or null value gives 0.
        /// Properties without a posted key are left out.
        /// </summary>
        private async Task<IDictionary<string, object>> PrepareDragNDropObjAsync(string controlName, List<SimpleFormProperty> formProperties, AppDoctype appDoctype, IDictionary<string, object> objDict)
        {
            foreach (var property in formProperties.FindAll(x => x.ControlName == controlName && x.DocTypeTableName == appDoctype.DocTypeName))
            {
                if (!objDict.ContainsKey(property.FormPropertyName))
                    continue;
                var value = objDict[property.FormPropertyName]?.ToString();
                long documentId = 0;
                // A failed TryParse leaves documentId at 0 before the JSON is read, so a document
                // that deserializes to null gives 0.
                if (!string.IsNullOrEmpty(value) && !long.TryParse(value, out documentId))
                {
                    // A posted document object (or a list of them) carries its id.
                    var document = value.TrimStart().StartsWith("[")
                        ? JsonHelper.DeserializeJson<List<Ellano.Platform.Files.Infos.Document>>(value)?.FirstOrDefault()
                        : JsonHelper.DeserializeJson<Ellano.Platform.Files.Infos.Document>(value);
                    documentId = document == null ? 0 : document.DocumentId;
                }
                // Always stored as a boxed long, even when the posted value was text or JSON.
                objDict[property.FormPropertyName] = documentId;
            }
            await Task.CompletedTask;
            return objDict;
        }

        /// <summary>
        /// Saves the posted values of one doc type's table: an update of the record whose key was
        /// posted and exists, else a new record. Values are written under the doc property names,
        /// converted to their data types; parent keys come from the doc type relations. The saved
        /// parameters are added to docParameters for the tables and sub forms after it, and the
        /// record key is written back into the posted object.
        /// </summary>
        private async Task<ActionResponse<SaveAsync>> saveAsync(ActionRequest request, AppDoctype appDoctype, List<SimpleFormProperty> formProperties, long FormId, IDictionary<string, object> objDict, List<DocParameter> docParameters, FormSaveObject forminfo, long installedAppId, bool isCreateForm, string defaultPkColumnName, long defaultPkColumnValue, bool FromForm)
        {
            // Any exception becomes a 417 error prefixed with the doc type name, which
            // SaveDynamicFormAsync returns after a rollback.
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                docParameters = docParameters ?? new List<DocParameter>();
                var tableformprops = formProperties.FindAll(a => a.DocTypeTableName == appDoctype.DocTypeName);
                // A doc type with no properties on this form is skipped; the list and the create
                // flag pass through unchanged.
                if (tableformprops.Count == 0)
                    return ActionResponse<SaveAsync>.CreateSuccessResponse("Success", new SaveAsync { DocParameter = docParameters, IsCreateForm = isCreateForm });

                // The first property of the table supplies the table name, key column, database
                // type, partition flag, audit flag and the fallback identity flag.
                var first = tableformprops[0];
                string table = first.DocTypeTableName;
                string pkcolumn = first.PrimaryKeyColumn;
                var pkprop = tableformprops.Find(a => a.DocPropertyName == pkcolumn);
                // The key is treated as a long when it has no form property or no data type.
                string pkType = string.IsNullOrEmpty(pkprop?.DataTypeUniqueId) ? "System.Int64" : pkprop.DataTypeUniqueId;
                // The key is read under the form property name when that was posted, else under
                // the column name. saveAsync writes the saved key back under the same name.
                string pkKey = pkprop != null && objDict.ContainsKey(pkprop.FormPropertyName) ? pkprop.FormPropertyName : pkcolumn;

                var parameters = new Dictionary<string, object>();
                foreach (var prop in tableformprops)
                {
                    // Fields without a column, the key itself and sub forms are left out; the key
                    // and sub forms are handled after the record save.
                    if (prop.DocPropertyId == 0 || prop.DocPropertyName == pkcolumn || prop.ControlName == "SubForm")
                        continue;
                    // A value is found under the form property name first, then under the column
                    // name; a field posted under neither is not written.
                    string key = objDict.ContainsKey(prop.FormPropertyName) ? prop.FormPropertyName : prop.DocPropertyName;
                    if (!objDict.ContainsKey(key))
                        continue;
                    parameters[prop.DocPropertyName] = ToColumnValue(objDict[key], prop.DataTypeUniqueId);
                }
                // Only relations of this doc type are applied; a null list counts as none.
                var relations = forminfo.DocTypeRelations?.FindAll(x => x.DocTypeId == appDoctype.DocTypeId) ?? new();
                // May add parent keys from earlier saved tables, and may change objDict through
                // the ref argument.
                parameters = CheckDocTypeRelations(srequest, parameters, docParameters, relations, ref objDict, formProperties);

                // An existing record is one whose posted key is found in the table.
                object pkValue = objDict.ContainsKey(pkKey) ? ToColumnValue(objDict[pkKey], pkType) : null;
                int entityCount = 0;
                // A missing, null or "0" key makes a new record without any lookup; e.g. a posted
                // id of 0 inserts.
                if (pkValue != null && pkValue.ToString() != "0")
                {
                    var entity = await GetTableDataAsync(srequest, new Dictionary<string, object> { { pkcolumn, pkValue } }, pkcolumn, pkType, table, first.DbTypeId);
                    if (entity != null && entity.Rows.Count > 0)
                    {
                        entityCount = entity.Rows.Count;
                        // An existing row's data is merged into the parameters for the update.
                        parameters = await AssignPrevEntityDataAsync(srequest, parameters, entity, pkValue);
                    }
                }
                if (entityCount == 0)
                {
                    // New-record markers for the save; statusid defaults to 0 only when no status
                    // was posted.
                    parameters["__IsNewEntity"] = true;
                    parameters["__Id"] = 0;
                    if (!parameters.ContainsKey("statusid"))
                        parameters["statusid"] = 0;
                }
                // A new record of the app's default doc type enters the app's default stage (or the posted stagename's).
                if (entityCount == 0 && appDoctype.IsDefault)
                    parameters = await AssignStageIdAsync(srequest, objDict, installedAppId, forminfo, parameters);

                bool isIdentity = pkprop != null ? pkprop.IsIdentity : first.IsIdentity;
                var entityOptions = new EntityOptions
                {
                    TableName = table,
                    PkColumn = pkcolumn,
                    IsIdentity = isIdentity,
                    IsNewEntity = entityCount == 0,
                    Id = entityCount == 0 && isIdentity ? 0 : pkValue,
                    IsExcludeFromAudit = first.IsExcludeFromAudit,
                    IsSyncEnabled = appDoctype.IsSyncEnabled,
                    IsDynamicSave = true,
                    UserColumns = await GetContactColumnsAsync(srequest, table, forminfo)
                };
                parameters = await SaveTableDataAsync(request, parameters, entityOptions, entityCount, pkType, first.EnablePartition, first.DbTypeId);
                // When the save does not return the key column, the posted key value is kept.
                if (!parameters.ContainsKey(pkcolumn))
                    parameters[pkcolumn] = pkValue;
                // The saved key is written back under the name it was read from, e.g. a new orders
                // row saved as 57 sets objDict["orderid"] to 57. Later tables, sub forms and the
                // document link read it there.
                objDict[pkKey] = parameters[pkcolumn];

                docParameters.Add(new DocParameter
                {
                    DocType = appDoctype.DocTypeName,
                    PrimaryKeyColumn = pkcolumn,
                    Pk_DatatypeUniqueKey = pkType,
                    Parameters = parameters
                });
                // Only the form's own doc type decides between create and edit; other tables' new
                // rows do not change it.
                if (appDoctype.DocTypeName == forminfo.DocTypeName)
                    isCreateForm = entityCount == 0;

                var subformprops = tableformprops.FindAll(a => a.ControlName == "SubForm");
                if (subformprops.Count > 0)
                {
                    // Sub forms are saved after the parent record, so the parent key and this
                    // table's parameters are already available to them.
                    var subformResult = await SaveDynamicSubformDataAsync(request, subformprops, FormId, objDict, forminfo, docParameters, FromForm);
                    if (subformResult.Status == ResponseStatus.Error)
                        return ActionResponse<SaveAsync>.CreateErrorResponse("417", subformResult.Message?.ToString());
                }
                return ActionResponse<SaveAsync>.CreateSuccessResponse("Success", new SaveAsync { DocParameter = docParameters, IsCreateForm = isCreateForm });
            }
            catch (Exception ex)
            {
                return ActionResponse<SaveAsync>.CreateErrorResponse("417", appDoctype.DocTypeName + " : " + ex.Message);
            }
        }

        /// <summary>
        /// A posted value in the CLR type its data type names ("System.Int64", ...); empty is null,
        /// a value that does not convert is kept as posted.
        /// </summary>
        private static object ToColumnValue(object value, string dataTypeUniqueId)
        {
            // A null value, or a JSON null, is stored as null whatever the data type.
            if (value == null || value is JsonElement { ValueKind: JsonValueKind.Null }) return null;
            // A JsonElement of a number or boolean kind gives its raw text, e.g. 12 gives "12"; a
            // JSON string gives its string value.
            var text = value is JsonElement element && element.ValueKind != JsonValueKind.String ? element.GetRawText() : value.ToString();
            // The data type name is resolved as a CLR type name; one that does not resolve keeps
            // the posted value.
            var type = string.IsNullOrEmpty(dataTypeUniqueId) ? null : Type.GetType(dataTypeUniqueId);
            if (type == null) return value is JsonElement ? text : value;
            // Empty text stays an empty string for a string column and becomes null for any other
            // type.
            if (string.IsNullOrEmpty(text)) return type == typeof(string) ? text : null;
            try
            {
                // Guid is parsed on its own path. Other types use the invariant culture, so "1.5"
                // as System.Decimal gives 1.5 on any server culture.
                return type == typeof(Guid) ? Guid.Parse(text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // A failed conversion, e.g. "abc" as System.Int64, keeps the text for a
                // JsonElement and the posted value otherwise.
                return value is JsonElement ? text : value;
            }
        }

        /// <summary>
        /// Deletes record Id from the table of the first form role's doc type. The roles are found
        /// through the configuration AppConfigId points to, and the widget configuration of its
        /// installed app.
        /// </summary>
        [ActionMethod(ApiName = "Dynamic Delete", AppName = "platform", ParamName1 = "id", ParamName2 = "appconfigid", Description = "Delete",
     UniqueName = "ellano_forms__DynamicDelete", MethodName = "DynamicDelete", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse> DynamicDeleteAsync(ActionRequest arequest, long Id, long AppConfigId)
        {

            SelectRequest srequest = SelectRequest.FromRequest(arequest);

            // Resolved from the dependency container on each call.
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();

            var appconfiginfo = await appManager.GetConfigurationAsync(srequest, AppConfigId);

            // A missing configuration, or one with WidgetId 0, deletes nothing and falls through
            // to the final response.
            if (appconfiginfo.Result != null && appconfiginfo.Result.WidgetId != 0)
            {
                var configinfo = await appManager.GetAppConfigurationAsync(srequest, appconfiginfo.Result.InstalledAppId, appconfiginfo.Result.WidgetId, 1);
                if (configinfo != null)
                {
                    var info = await GetFormRolesAsync(srequest, configinfo.Result.AppConfigurationId);
                    if (info.Result != null && info.Result.Any())
                    {
                        // The first form role's doctype is taken as the one to delete from. An
                        // empty role list skips the lookup.
                        long DefaultDoctype = info.Result[0].DocTypeId;
                        var defaultdoctypeinfo = await doctypeManager.GetDocTypeAsync(srequest, DefaultDoctype);
                        if (defaultdoctypeinfo.Result != null)
                        {
                            var table = defaultdoctypeinfo.Result.DocTypeTableName;
                            var pk_Column = defaultdoctypeinfo.Result.PrimaryKeyColumn;
                            var entityoptions = new EntityOptions()
                            {
                                TableName = table,
                                PkColumn = pk_Column,
                                Id = Id
                            };

                            // The delete runs on the caller's request, so it joins any transaction
                            // that request holds.
                            var deleteinfo = await _repository.DeleteAsync(arequest, entityoptions);

                            if (deleteinfo.Status == ResponseStatus.Error)
                            {
                                return ActionResponse.CreateErrorResponse("Error", deleteinfo.Message);
                            }
                            return ActionResponse.CreateSuccessResponse("Record Deleted", deleteinfo.Message);


                        }
                    }
                }
            }

            // Reached whenever a lookup above finds nothing; no delete was run, but the response
            // is the same success message.
            return ActionResponse.CreateSuccessResponse("Record Deleted");
        }

    }
}
