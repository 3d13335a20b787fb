/*
 * Reads and saves the metadata behind forms: doc types, their doc properties, data types and their
 * controls, and the action providers linked to doc properties. Nearly every read method ANDs its
 * own condition onto the filter already on the caller's SelectRequest and writes the result back
 * with request.Filter. The request is therefore changed in place, and a request reused across
 * calls carries the earlier conditions forward. The save methods open a request transaction, load
 * or create the entity, copy fields across, save through _repository and then re-read the row
 * through a select method. Two refresh methods find provider classes by reflection and store one
 * row per provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class DocTypeManager : BaseManager_Ext, IDocTypeManager, IManager
    {
        /// <summary>
        /// An InstalledAppId of zero or less is rejected. A FormId of 0 is allowed and means no
        /// form: the doc property list is returned without any form-property data.
        /// </summary>
        [SelectMethod(ApiName = "get unassigned properties", ParamName1 = "installedappid", ParamName2 = "formid", AppName = "platform", Description = "get the list of all properties which are not assigned in form", UniqueName = "ellano_forms_getunassignedproperties", MethodName = "unassignedproperties", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<DocProperty>>> GetUnAssignedPropertiesAsync(SelectRequest request, long InstalledAppId, long FormId)
        {
            if (InstalledAppId <= 0)
                return SelectResponse<List<DocProperty>>.CreateErrorResponse("11", "InstalledAppId is required");
            if (FormId < 0)
                return SelectResponse<List<DocProperty>>.CreateErrorResponse("11", "FormId cannot be negative");

            // The caller's filter is kept and ANDed with the app and visibility conditions. It is
            // then replaced on the request by the combined filter before the first query runs.
            Exp exp = request.Filter();
            AppDoctypeEntity appDoctypeEntity = new AppDoctypeEntity();
            FormPropertyEntity formPropEntity = new FormPropertyEntity();
            // Subquery for the ids of all doc types registered to the installed app. Doc
            // properties are matched against it with IN, so properties of several doc types can
            // come back together.
            Select docTypesSql = new Select(appDoctypeEntity.__TableName).Columns(new[] { "DocTypeId" }).Where(Exp.Eq(AppDoctypeEntity.Property.InstalledAppId.ToString(), InstalledAppId));
            // Only properties with ShowOnForm false are kept here. The next line also drops those
            // flagged IsMetaInfo.
            Exp filter = exp & Exp.And(Exp.In(DocProperty.Property.DocTypeId.ToString(), docTypesSql), Exp.Eq(DocProperty.Property.ShowOnForm.ToString(), false));
            Exp filter1 = Exp.And(filter, Exp.Eq(DocProperty.Property.IsMetaInfo.ToString(), false));
            request.Filter(filter1);
            SelectResponse<List<DocProperty>> allProps = await base.GetListAsync<DocProperty>(request);


            // A FormId of 0 skips the form lookup and returns the first query's response as it is.
            if (FormId != 0)
            {
                // Form-property rows of this form whose ControlTypeId is 2. The same condition is
                // used as the WHERE of the DocPropertyId subquery below, so both parts select the
                // same rows.
                Exp formExp = Exp.And(Exp.Eq(FormProperty.Property.FormId.ToString(), FormId), Exp.Eq(FormProperty.Property.ControlTypeId.ToString(), 2));
                Select sql = new Select(formPropEntity.__TableName).Columns(new[] { "DocPropertyId" }).Where(formExp);
                Exp formPropFilter = formExp
                                             & Exp.In(FormProperty.Property.DocPropertyId.ToString(), sql);
                // This replaces the doc-property filter on the shared request, so the second query
                // sees only the form-property conditions, without the caller's original filter.
                // The first query reset the request's paging, so this one reads every matching row.
                request.Filter(formPropFilter);
                SelectResponse<List<FormProperty>> filteredDocPropsInfo = await base.GetListAsync<FormProperty>(request);
                // When the form has no matching form-property rows, the branch is skipped and the
                // unchanged first response is returned.
                if (filteredDocPropsInfo.Result.Count > 0)
                {
                    // Set of doc property ids that have a form-property row on this form. Each
                    // listed property gets HasFormProperty true when its id is in this set.
                    HashSet<long> diffids = new HashSet<long>(filteredDocPropsInfo.Result.Select(s => s.DocPropertyId));
                    // Each doc property is rebuilt as a new object. Only the fields listed here
                    // carry over; any other DocProperty field keeps its default. ControlId,
                    // SectionId and SectionName come from the first form-property row with the
                    // same DocPropertyId, or 0, 0 and "" when there is none. For example, property
                    // 7 with a form row of ControlId 3 and SectionId 5 gets 3 and 5, while
                    // property 8 with no form row gets 0, 0 and "".
                    List<DocProperty> info = allProps.Result.Select(x => new DocProperty
                    {
                        DocPropertyId = x.DocPropertyId,
                        DocPropertyName = x.DocPropertyName,
                        HasFormProperty = diffids.Contains(x.DocPropertyId),
                        DocTypeId = x.DocTypeId,
                        DataTypeName = x.DataTypeName,
                        PrimaryKeyColumn = x.PrimaryKeyColumn,
                        IsRequired = x.IsRequired,
                        ControlId = filteredDocPropsInfo.Result.Find(y => y.DocPropertyId == x.DocPropertyId) == null ? 0 : filteredDocPropsInfo.Result.Find(y => y.DocPropertyId == x.DocPropertyId).ControlId,
                        ControlName = x.ControlName,
                        RowIndex = x.RowIndex,
                        PropertyWidth = x.PropertyWidth,
                        PropTableName = x.PropTableName,
                        PropColumnName = x.PropColumnName,
                        DocTypeName = x.DocTypeName,
                        IsDefault = x.IsDefault,
                        IsMultiple = x.IsMultiple,
                        JsVariableName = x.JsVariableName,
                        DocTypeViewName = x.DocTypeViewName,
                        IsExcludeFromForm = x.IsExcludeFromForm,
                        DataTypeId = x.DataTypeId,
                        ControlJsonText = x.ControlJsonText,
                        SectionId = filteredDocPropsInfo.Result.Find(y => y.DocPropertyId == x.DocPropertyId) == null ? 0 : filteredDocPropsInfo.Result.Find(y => y.DocPropertyId == x.DocPropertyId).SectionId,
                        SectionName = filteredDocPropsInfo.Result.Find(y => y.DocPropertyId == x.DocPropertyId) == null ? "" : filteredDocPropsInfo.Result.Find(y => y.DocPropertyId == x.DocPropertyId).SectionName,
                        DocTypeUniqueId = x.DocTypeUniqueId,
                        Uniqueid = x.Uniqueid,
                        IncludedStages = x.IncludedStages,
                        ExcludedStages = x.ExcludedStages,
                        IncludedRoles = x.IncludedRoles,
                        ExcludedRoles = x.ExcludedRoles,
                        Length = x.Length,
                        IndexNumber = x.IndexNumber,
                        IsUnique = x.IsUnique,
                        IsContact = x.IsContact
                    }).ToList();

                    // The total is the count reported by the first query, as on the form-less
                    // path; when that query made no count (it reports 0), it is the number of rows
                    // here (info.Count).
                    return SelectResponse<List<DocProperty>>.CreateSuccessResponse("Success", info, allProps.TotalRecords > 0 ? allProps.TotalRecords : info.Count);
                }

                // The form has no matching form-property rows, so the doc property list goes back
                // with its original count and status.
                return allProps;
            }
            else
                return allProps;
        }

        /// <summary>
        /// Single doc property by id. Only 0 is rejected; a negative id still runs the query.
        /// </summary>
        [SelectMethod(ApiName = "get docproperty", AppName = "platform", Description = "get docproperty by docpropertyid", UniqueName = "ellano_platform_forms_getdocpropertybyid", MethodName = "docproperties", ModuleName = "forms", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<DocProperty>> GetPropertyAsync(SelectRequest request, long DocPropertyId)
        {
            if (DocPropertyId == 0)
                return SelectResponse<DocProperty>.CreateErrorResponse("11", "DocPropertyId is required");
            // The id condition is ANDed onto the caller's filter, so a row that fails the caller's
            // conditions returns no result, even when the id exists.
            Exp exp = request.Filter();
            exp &= Exp.Eq(DocProperty.Property.DocPropertyId.ToString(), DocPropertyId);
            request.Filter(exp);
            return await base.GetSingleAsync<DocProperty>(request);
        }

        /// <summary>
        /// Looks up a property by doc type and exact name, with no validation. SaveDocPropertyAsync
        /// uses it with the lower-cased name to find an existing row before saving.
        /// </summary>
        public async Task<SelectResponse<DocProperty>> GetDocPropertyAsync(SelectRequest request, long DocTypeId, string DocPropertyName)
        {
            Exp exp = request.Filter();
            exp &= Exp.And(Exp.Eq(DocProperty.Property.DocTypeId.ToString(), DocTypeId), Exp.Eq(DocProperty.Property.DocPropertyName.ToString(), DocPropertyName));
            request.Filter(exp);
            return await base.GetSingleAsync<DocProperty>(request);
        }

        /// <summary>
        /// Both names are required. They are compared as given, while SaveDocPropertyAsync stores
        /// both in lower case, so callers should pass lower-case values to match saved rows.
        /// </summary>
        public async Task<SelectResponse<DocProperty>> GetDocPropertyAsync(SelectRequest request, string PropTableName, string PropColumnName)
        {
            if (string.IsNullOrEmpty(PropTableName))
                return SelectResponse<DocProperty>.CreateErrorResponse("11", "PropTableName is required");
            if (string.IsNullOrEmpty(PropColumnName))
                return SelectResponse<DocProperty>.CreateErrorResponse("11", "PropColumnName is required");
            Exp exp = request.Filter();
            exp &= Exp.And(Exp.Eq(DocProperty.Property.PropTableName.ToString(), PropTableName), Exp.Eq(DocProperty.Property.PropColumnName.ToString(), PropColumnName));
            request.Filter(exp);
            return await base.GetSingleAsync<DocProperty>(request);
        }

        public async Task<SelectResponse<DocProperty>> GetDocPropertyAsync(SelectRequest request, long DocTypeId, long DocPropertyId)
        {
            Exp exp = request.Filter();
            exp &= Exp.And(Exp.Eq(DocProperty.Property.DocTypeId.ToString(), DocTypeId), Exp.Eq(DocProperty.Property.DocPropertyId.ToString(), DocPropertyId));
            request.Filter(exp);
            return await base.GetSingleAsync<DocProperty>(request);
        }

        public async Task<SelectResponse<List<DocProperty>>> GetAssignedPropertiesAsync(SelectRequest request, long FormId)
        {
            // FormId must be positive. The doc properties returned are those placed on the form
            // with control type 2.
            if (FormId <= 0)
                return SelectResponse<List<DocProperty>>.CreateErrorResponse("11", "FormId is required");
            // The caller's filter is folded into the subquery's WHERE, so its conditions apply to
            // the form-property table. The outer doc property query is then given only the IN
            // filter, replacing whatever was on the request.
            Exp exp = request.Filter();
            exp &= Exp.And(Exp.Eq(FormProperty.Property.FormId.ToString(), FormId), Exp.Eq(FormProperty.Property.ControlTypeId.ToString(), 2));
            Select sql = new Select(new FormPropertyEntity().__TableName).Columns(new[] { "DocPropertyId" }).Where(exp);
            Exp filter = Exp.In(DocProperty.Property.DocPropertyId.ToString(), sql);
            request.Filter(filter);
            return await GetListAsync<DocProperty>(request);
        }

        [SelectMethod(ApiName = "get docpropertiesbyappid", AppName = "platform", ParamName1 = "installedappid", Description = "get all app related docproperties", UniqueName = "ellano_platform_forms_getdocpropertiesbyappid", MethodName = "docproperties", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<DocProperty>>> GetDocPropertiesByAppIdAsync(SelectRequest request, long InstalledAppId)
        {
            // The caller's filter is replaced, not combined, by the doc-type-of-app condition. The
            // response is built new and carries only Result: TotalRecords and the status message
            // of the inner query are not passed on.
            List<DocProperty> data = new List<DocProperty>();
            AppDoctypeEntity appDoctypeEntity = new AppDoctypeEntity();
            Select docTypesSql = new Select(appDoctypeEntity.__TableName).Columns(new[] { "DocTypeId" }).Where(Exp.Eq(AppDoctypeEntity.Property.InstalledAppId.ToString(), InstalledAppId));
            Exp filter = Exp.In(DocProperty.Property.DocTypeId.ToString(), docTypesSql);
            request.Filter(filter);
            SelectResponse<List<DocProperty>> propertydata = await GetDocPropertiesAsync(request);

            data.AddRange(propertydata.Result);

            return new SelectResponse<List<DocProperty>>
            {
                Result = data
            };

        }

        /// <summary>
        /// Matches UniqueId within one doc type. SaveDocPropertyAsync sets UniqueId to the
        /// lower-cased property name, so this is effectively a lookup by name inside the doc type.
        /// </summary>
        public async Task<SelectResponse<DocProperty>> GetDocPropertiesbyUniqueIdAsync(SelectRequest request, string UniqueId, long DoctypeId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DocProperty.Property.UniqueId.ToString(), UniqueId);
            exp &= Exp.Eq(DocProperty.Property.DocTypeId.ToString(), DoctypeId);
            request.Filter(exp);
            return await base.GetSingleAsync<DocProperty>(request);
        }

        /// <summary>
        /// Matches UniqueId across all doc types. If several doc types share the name, which row
        /// comes back is up to GetSingleAsync.
        /// </summary>
        public async Task<SelectResponse<DocProperty>> GetDocPropertiesbyUniqueIdAsync(SelectRequest request, string UniqueId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DocProperty.Property.UniqueId.ToString(), UniqueId);
            request.Filter(exp);
            return await base.GetSingleAsync<DocProperty>(request);
        }

        /// <summary>
        /// Properties of one doc type flagged IsContact. SaveDocPropertyAsync sets that flag for
        /// any property named createdby.
        /// </summary>
        public async Task<SelectResponse<List<DocProperty>>> GetContactColumnPropertiesAsync(SelectRequest request, long DocTypeId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DocProperty.Property.DocTypeId.ToString(), DocTypeId);
            exp &= Exp.Eq(DocProperty.Property.IsContact.ToString(), true);
            request.Filter(exp);
            return await GetListAsync<DocProperty>(request);
        }

        [SelectMethod(ApiName = "get all DocProperties AutoComplete", AppName = "platform", Description = "get all DocPropertiesAutoComplete", UniqueName = "ellano_platform_forms_DocPropertiesAutoComplete",
            MethodName = "docpropertiesautocomplete", ModuleName = "doctypes", PackageName = "ellano", ParamName1 = "doctypeid", ParamName2 = "term", ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Ellano.Core.Helpers.AutoComplete.Option>>> DocPropertiesAutoCompleteAsync(SelectRequest request, long DoctypeId, string term, string authtoken)
        {
            // Returns autocomplete options of property names for one doc type. A DoctypeId of zero
            // or less is rejected. The authtoken parameter is not used in the body.
            if (DoctypeId <= 0)
                return SelectResponse<List<Ellano.Core.Helpers.AutoComplete.Option>>.CreateErrorResponse("11", "DoctypeId is required");

            Exp exp = request.Filter();
            // An empty term, or the literal text "undefined", adds no name condition, so the list
            // is filtered by doc type only.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
                exp &= Exp.Like(DocProperty.Property.DocPropertyName.ToString(), term);
            exp &= Exp.Eq(DocProperty.Property.DocTypeId.ToString(), DoctypeId);

            request.Filter(exp);
            // Paging is forced to (0, 10) whatever the caller asked for, so the suggestion list
            // stays short.
            request.SetPaging(0, 10);
            SelectResponse<List<DocProperty>> data = await GetDocPropertiesAsync(request);
            List<Ellano.Core.Helpers.AutoComplete.Option> options = new List<Ellano.Core.Helpers.AutoComplete.Option>();
            // Each option uses the property name as its label and the id, as text, as its value.
            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Ellano.Core.Helpers.AutoComplete.Option
                   (obj.DocPropertyName, obj.DocPropertyId.ToString()))
               .ToList();
            else
            {
                // With no matches, a single "No Data found" option with an empty value is
                // returned. TotalRecords is then 1, not 0, so callers cannot tell an empty result
                // from one match by the count alone.
                options.Add(new Ellano.Core.Helpers.AutoComplete.Option("No Data found", "", "0"));
            }
            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }

        /// <summary>
        /// Single property by id, ANDed onto the caller's filter. Unlike GetPropertyAsync, an id of
        /// 0 is not rejected and simply queries for id 0.
        /// </summary>
        public async Task<SelectResponse<DocProperty>> GetDocPropertybyIdAsync(SelectRequest request, long DocPropertyId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(DocProperty.Property.DocPropertyId.ToString(), DocPropertyId) & Exp.Eq(DocProperty.Property.DocPropertyId.ToString(), DocPropertyId);
            request.Filter(exp);
            return await base.GetSingleAsync<DocProperty>(request);
        }

        /// <summary>
        /// Saves a doc property by name: an existing row with the same lower-case name in the same
        /// doc type is updated, else a new row is added. The saved row is then read back in the
        /// DocProperty shape.
        /// </summary>
        public async Task<ActionResponse<DocProperty>> SaveDocPropertyAsync(ActionRequest request, Requests.DocProperty obj)
        {
            // System columns. A property whose lower-cased name is in this list is flagged
            // IsDefault on every save, and is excluded from audit when it is first created.
            var defaultProperties = new string[] {"tenantid", "versionguid", "statusid", "createddate", "createdby", "lastupdatedby", "lastupdateddate", "latid", "lngid", "ownerid",
                                              "sourceid", "ipaddress", "deviceid", "installedappid"};
            string propertyName = obj.DocPropertyName.ToLower();
            obj.IsDefault = defaultProperties.Where(p => p == propertyName).Any();
            if (propertyName == "createdby")
            {
                obj.IsContact = true;
            }
            // The commit below runs only when StartedLocal is true, that is, when this call opened
            // the transaction. If a transaction was already open on the request, this method does
            // not commit.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);

                // Finding an existing row by doc type and name turns the save into an update,
                // whatever DocPropertyId the caller sent. For example, saving "CreatedBy" for doc
                // type 4, when "createdby" is stored with id 12, updates row 12. This lookup also
                // leaves its filter on srequest, which the later reads reuse.
                SelectResponse<DocProperty> docpropinfo = await GetDocPropertyAsync(srequest, obj.DocTypeId, obj.DocPropertyName.ToLower());
                if (docpropinfo.Result != null)
                {
                    obj.DocPropertyId = docpropinfo.Result.DocPropertyId;
                }
                DocPropertyEntity entity;
                // The audit exclusion for default properties is applied only when the row is
                // created. On update, IsExcludeFromAudit is taken from the request as sent.
                if (obj.DocPropertyId == 0)
                {
                    entity = new DocPropertyEntity { __IsNewEntity = true };
                    //System defined properties are not audited
                    if (defaultProperties.Contains(propertyName))
                    {
                        obj.IsExcludeFromAudit = true;
                    }

                }
                else
                {
                    // Loads the stored row so fields not assigned below keep their saved values.
                    entity = await _repository.GetAsync<DocPropertyEntity>(srequest, obj.DocPropertyId);
                }
                entity.DocTypeId = obj.DocTypeId;
                entity.DocPropertyName = obj.DocPropertyName.ToLower();
                // UniqueId is always the lower-cased name, so renaming a property also changes its
                // UniqueId.
                entity.UniqueId = obj.DocPropertyName.ToLower();

                entity.IsRequired = obj.IsRequired;
                entity.ControlId = obj.ControlId;
                entity.PropertyWidth = obj.PropertyWidth;
                entity.IsRequired = obj.IsRequired;
                // Table and column names are stored lower case to match the lower-case property
                // names.
                entity.PropTableName = obj.PropTableName.ToLower();
                entity.PropColumnName = obj.PropColumnName.ToLower();
                entity.IsMultiple = obj.IsMultiple;
                entity.DataTypeId = obj.DataTypeId;
                entity.IncludedRoles = obj.IncludedRoles;
                entity.ExcludedRoles = obj.ExcludedRoles;
                entity.IncludedStages = obj.IncludedStages;
                entity.ExcludedStages = obj.ExcludedStages;
                entity.SectionId = obj.SectionId;
                entity.PlaceHolder = obj.PlaceHolder;
                entity.Scale = obj.Scale;
                entity.Length = obj.Length;
                entity.Not_Null = obj.NotNull;
                entity.IndexNumber = obj.IndexNumber;
                entity.IsDefault = obj.IsDefault;
                entity.IsUnique = obj.IsUnique;
                entity.IsContact = obj.IsContact;
                entity.IsExcludeFromAudit = obj.IsExcludeFromAudit;

                // The saved entity from the repository replaces the local one, so its __Id holds
                // the id of a newly added row.
                ActionResponse<DocPropertyEntity> _entity = await _repository.SaveAsync<DocPropertyEntity>(request, entity);
                entity = _entity.Result;
                // Reads the row back by its id. srequest still carries the doc type and name
                // filter from the lookup above, and the saved row matches those conditions too.
                SelectResponse<DocProperty> docpropresult = await GetPropertyAsync(srequest, entity.__Id);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<DocProperty>.CreateSuccessResponse("DocProperty saved successfully", docpropresult.Result);

            }
        }
    
        /// <summary>
        /// Each getter from here on ANDs one condition onto the caller's filter, writes it back to
        /// the request and runs a single or list query. Passing one request to two getters in a row
        /// combines both conditions in the second query.
        /// </summary>
        public async Task<SelectResponse<DataType>> GetDataTypeAsync(SelectRequest request, string DataTypeUniqueId)
        {
            request.Filter(request.Filter() & Exp.Eq(DataType.Property.DataTypeUniqueId.ToString(), DataTypeUniqueId));
            return await GetSingleAsync<DataType>(request);
        }

        public async Task<SelectResponse<DataType>> GetDataTypeAsync(SelectRequest request, long DataTypeId)
        {
            request.Filter(request.Filter() & Exp.Eq(DataType.Property.DataTypeId.ToString(), DataTypeId));
            return await GetSingleAsync<DataType>(request);
        }

        /// <summary>
        /// All data type/control pairings that use this control.
        /// </summary>
        public async Task<SelectResponse<List<DataTypeControl>>> GetdataTypeControlsAsync(SelectRequest request, long ControlId)
        {
            request.Filter(request.Filter() & Exp.Eq(DataTypeControl.Property.ControlId.ToString(), ControlId));
            return await GetListAsync<DataTypeControl>(request);
        }

        /// <summary>
        /// The pairing of one data type with one control, if stored.
        /// </summary>
        public async Task<SelectResponse<DataTypeControl>> GetDataTypeControlAsync(SelectRequest request, long DataTypeId, long ControlId)
        {
            request.Filter(request.Filter() & Exp.Eq(DataTypeControl.Property.DataTypeId.ToString(), DataTypeId) & Exp.Eq(DataTypeControl.Property.ControlId.ToString(), ControlId));
            return await GetSingleAsync<DataTypeControl>(request);
        }

        public async Task<SelectResponse<DocType>> GetDocTypeAsync(SelectRequest request, long DocTypeId)
        {
            request.Filter(request.Filter() & Exp.Eq(DocType.Property.DocTypeId.ToString(), DocTypeId));
            return await GetSingleAsync<DocType>(request);
        }

        public async Task<SelectResponse<DocType>> GetDocTypeAsync(SelectRequest request, string UniqueId)
        {
            request.Filter(request.Filter() & Exp.Eq(DocType.Property.UniqueId.ToString(), UniqueId));
            return await GetSingleAsync<DocType>(request);
        }

        /// <summary>
        /// Looks up a doc type by the exact table name stored for it.
        /// </summary>
        public async Task<SelectResponse<DocType>> GetDocTypeByTableAsync(SelectRequest request, string tableName)
        {
            request.Filter(request.Filter() & Exp.Eq(DocType.Property.DocTypeTableName.ToString(), tableName));
            return await GetSingleAsync<DocType>(request);
        }

        /// <summary>
        /// Runs the request's own filter and paging as given, with nothing added.
        /// </summary>
        public async Task<SelectResponse<List<DocType>>> GetDocTypesAsync(SelectRequest request)
        {
            return await GetListAsync<DocType>(request);
        }

        public async Task<SelectResponse<List<DocType>>> GetEnablePartitionDocTypesAsync(SelectRequest request)
        {
            request.Filter(request.Filter() & Exp.Eq(DocType.Property.EnablePartition.ToString(), true));
            return await GetListAsync<DocType>(request);
        }

        /// <summary>
        /// Selects doc types whose IsExcludeFromAudit equals the flag passed in, so false lists the
        /// audited ones.
        /// </summary>
        public async Task<SelectResponse<List<DocType>>> GetAuditedDocTypesAsync(SelectRequest request, bool IsExcludeFromAudit)
        {
            request.Filter(request.Filter() & Exp.Eq(DocType.Property.IsExcludeFromAudit.ToString(), IsExcludeFromAudit));
            return await GetListAsync<DocType>(request);
        }

        public async Task<SelectResponse<List<DocProperty>>> GetDocPropertiesAsync(SelectRequest request)
        {
            return await GetListAsync<DocProperty>(request);
        }

        /// <summary>
        /// This overload adds the doc type condition; the one-argument overload adds nothing.
        /// </summary>
        public async Task<SelectResponse<List<DocProperty>>> GetDocPropertiesAsync(SelectRequest request, long DocTypeId)
        {
            request.Filter(request.Filter() & Exp.Eq(DocProperty.Property.DocTypeId.ToString(), DocTypeId));
            return await GetListAsync<DocProperty>(request);
        }

        /// <summary>
        /// Same query as GetDocPropertiesAsync(request, DocTypeId).
        /// </summary>
        public async Task<SelectResponse<List<DocProperty>>> GetDocPropertyByDocTypeIdAsync(SelectRequest request, long DocTypeId)
        {
            return await GetDocPropertiesAsync(request, DocTypeId);
        }

        /// <summary>
        /// Same query as GetDocPropertybyIdAsync.
        /// </summary>
        public async Task<SelectResponse<DocProperty>> GetDocPropertyByDocProperyIdAsync(SelectRequest request, long DocPropertyId)
        {
            return await GetDocPropertybyIdAsync(request, DocPropertyId);
        }

        /// <summary>
        /// Contact-flagged properties that have a form-property row of any control type on the
        /// form, unlike GetAssignedPropertiesAsync, which uses only control type 2.
        /// </summary>
        public async Task<SelectResponse<List<DocProperty>>> GetContactPropertiesByFormIdAsync(SelectRequest request, long FormId)
        {
            Select docPropertiesSql = new Select(new FormPropertyEntity().__TableName).Columns(new[] { "DocPropertyId" }).Where(Exp.Eq(FormProperty.Property.FormId.ToString(), FormId));
            request.Filter(request.Filter() & Exp.Eq(DocProperty.Property.IsContact.ToString(), true) & Exp.In(DocProperty.Property.DocPropertyId.ToString(), docPropertiesSql));
            return await GetListAsync<DocProperty>(request);
        }

        public async Task<ActionResponse<DocType>> SaveDocTypeAsync(ActionRequest request, Requests.DocType obj)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // DocTypeId 0 creates a new doc type. Any other id loads the stored row, and every
                // field below is overwritten from the request.
                DocTypeEntity entity = obj.DocTypeId == 0 ? new DocTypeEntity { __IsNewEntity = true } : await _repository.GetAsync<DocTypeEntity>(srequest, obj.DocTypeId);
                entity.DocTypeName = obj.DocTypeName;
                entity.IsCustom = obj.IsCustom;
                entity.JSPath = obj.JSPath;
                entity.UniqueId = obj.UniqueId;
                entity.DataListId = obj.DataListId;
                entity.DocTypeTableName = obj.DocTypeTableName;
                entity.DocTypeViewName = obj.DocTypeViewName;
                entity.PrimaryKeyColumn = obj.PrimaryKeyColumn;
                entity.DbType = obj.DbType;
                entity.DbTypeId = obj.DbTypeId;
                entity.Identitycolumn = obj.identityColumn;
                entity.PackageName = obj.PackageName;
                entity.IsIdentity = obj.IsIdentity;
                entity.IsExcludeFromAudit = obj.IsExcludeFromAudit;
                entity.PartitionColumn = obj.PartitionColumn;
                entity.ParentDocTypeId = obj.ParentDocTypeId;
                entity.EnablePartition = obj.EnablePartition;
                ActionResponse<DocTypeEntity> saved = await _repository.SaveAsync<DocTypeEntity>(request, entity);
                // Re-read by the id returned from the save, so a newly added doc type comes back
                // with its generated id.
                SelectResponse<DocType> doctype = await GetDocTypeAsync(srequest, saved.Result.__Id);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<DocType>.CreateSuccessResponse("DocType saved successfully", doctype.Result);
            }
        }

        #region data types and doc type lists

        /// <summary>
        /// Stores every data type found by reflection (IDataType), under the provider's own id:
        /// the stored row is updated, else one is added; nothing is deleted.
        /// </summary>
        public async Task<ActionResponse> RefreshDataTypesAsync(ActionRequest request)
        {
            // No transaction is opened here. Rows saved before a failure stay saved, and the loop
            // stops at the first failed save.
            var reflection = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Core.Helpers.IReflectionHelper>();
            foreach (var type in reflection.FindClassesOfType<Providers.IDataType>())
            {
                // The true argument lets Activator use a non-public parameterless constructor of
                // the provider class.
                var provider = (Providers.IDataType)System.Activator.CreateInstance(type, true);
                var stored = await GetDataTypeAsync(SelectRequest.FromRequest(request), provider.DataTypeId);
                // The provider's own DataTypeId becomes the row's key. Whether the stored row is
                // inserted or updated depends only on whether GetDataTypeAsync found one with that
                // id.
                var entity = new DataTypeEntity
                {
                    __IsNewEntity = stored.Result == null,
                    __Id = provider.DataTypeId,
                    DataTypeId = provider.DataTypeId,
                    DataTypeName = provider.DataTypeName,
                    DataTypeUniqueId = provider.DataTypeUniqueId,
                    DbDataType = provider.DbDataType
                };
                var result = await _repository.SaveAsync(request, entity);
                // The error names the provider whose save failed, followed by the repository's
                // message.
                if (result.Status != ResponseStatus.Success)
                    return ActionResponse.CreateErrorResponse("417", provider.DataTypeName + " : " + result.Message);
            }
            return ActionResponse.CreateSuccessResponse("Data types configured");
        }

        /// <summary>
        /// Creates (or replaces) the form's view, vw_ and the form name in lower case with
        /// anything but letters and digits as _, over its doc type's table. A form without a doc
        /// type table gets none.
        /// </summary>
        public async Task<ActionResponse> CreateOrAlterViewAsync(ActionRequest request, long FormId, string FormName)
        {
            try
            {
                var srequest = SelectRequest.FromRequest(request);
                // No form, or a form with DocTypeId 0, counts as success with no view created.
                var form = await Ellano.Dependency.DependencyConfig.Resolve<IFormManager>().GetFormAsync(srequest, FormId);
                if (form.Result == null || form.Result.DocTypeId == 0)
                    return ActionResponse.CreateSuccessResponse("No view");
                var docType = await GetDocTypeAsync(SelectRequest.FromRequest(request), form.Result.DocTypeId);
                if (docType.Result == null || string.IsNullOrEmpty(docType.Result.DocTypeTableName))
                    return ActionResponse.CreateSuccessResponse("No view");

                // For example, FormName "Sales Order-2" gives vw_sales_order_2. A null FormName
                // falls back to the id, so FormId 15 gives vw_15.
                string viewName = "vw_" + System.Text.RegularExpressions.Regex.Replace((FormName ?? FormId.ToString()).ToLower(), "[^a-z0-9]", "_");
                // Only lower-case letters, digits, underscore and dot are kept in the table name,
                // so "Crm.Leads" becomes crm.leads.
                string table = System.Text.RegularExpressions.Regex.Replace(docType.Result.DocTypeTableName.ToLower(), "[^a-z0-9_.]", "");
                // Dropping the view before creating it lets a rerun replace an existing view with
                // the same name.
                await ExecuteAsync(srequest, "drop view if exists " + viewName + "; create view " + viewName + " as select * from " + table + ";");
                return ActionResponse.CreateSuccessResponse("View " + viewName + " created");
            }
            catch (System.Exception ex)
            {
                // Any exception, from the lookups or the SQL, is returned as a 417 error carrying
                // the exception message instead of being thrown.
                return ActionResponse.CreateErrorResponse("417", ex.Message);
            }
        }

        #endregion

        #region doc property action providers

        /// <summary>
        /// Action-provider links of one installed app, ANDed onto the caller's filter.
        /// </summary>
        public async Task<SelectResponse<List<DocPropertyActionProvider>>> DocPropertyActionProvidersAsync(SelectRequest request, long InstalledAppId)
        {
            request.Filter(request.Filter() & Exp.Eq(DocPropertyActionProvider.Property.InstalledAppId.ToString(), InstalledAppId));
            return await GetListAsync<DocPropertyActionProvider>(request);
        }

        /// <summary>
        /// Stores every doc property action provider found by reflection in the action provider
        /// table (type DocPropertyActionProvider).
        /// </summary>
        public async Task<ActionResponse> RefreshDocPropertyActionProvidersAsync(ActionRequest request)
        {
            var reflection = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Core.Helpers.IReflectionHelper>();
            // Each provider class is instantiated and saved through FormManager as an action
            // provider of the DocPropertyActionProvider type. Its UniqueId is stored as text.
            foreach (var type in reflection.FindClassesOfType<Providers.IDocPropertyActionProvider>())
            {
                var provider = (Providers.IDocPropertyActionProvider)System.Activator.CreateInstance(type, true);
                var response = await FormManager.SaveActionProviderAsync(request, new ActionProviderEntity
                {
                    ActionName = provider.FormActionName,
                    Description = provider.Description,
                    UniqueId = provider.UniqueId.ToString(),
                    ControllerClass = provider.ControllerClass,
                    ActionType = provider.ActionType,
                    ActionProviderType = (int)Enums.ActionProviderType.DocPropertyActionProvider
                });
                // The first error response is returned as it is and ends the loop. Providers saved
                // before it stay saved.
                if (response.Status == ResponseStatus.Error)
                    return response;
            }
            return ActionResponse.CreateSuccessResponse("Doc property action providers configured");
        }

        /// <summary>
        /// Links an action provider to a doc property of an installed app: a new row for id 0, else
        /// the stored one.
        /// </summary>
        public async Task<ActionResponse> SaveDocPropertyActionProviderAsync(ActionRequest request, Requests.DocPropertyActionProvider obj)
        {
            // A missing stored row for a non-zero id is not checked here before its fields are
            // assigned.
            var entity = obj.DocPropertyActionProviderId == 0
                ? new DocPropertyActionProviderEntity { __IsNewEntity = true }
                : await _repository.GetAsync<DocPropertyActionProviderEntity>(SelectRequest.FromRequest(request), obj.DocPropertyActionProviderId);
            entity.InstalledAppId = obj.InstalledAppId;
            entity.DocPropertyId = obj.DocPropertyId;
            entity.ActionProviderId = obj.ActionProviderId;
            entity.ActionType = obj.ActionType;
            entity.ActionIndex = obj.ActionIndex;
            var result = await _repository.SaveAsync(request, entity);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse.CreateErrorResponse("417", result.Message);
            // The success response carries the saved row's id, which for a new link is the
            // generated one.
            return ActionResponse.CreateSuccessResponse("Doc property action provider saved", result.Result.__Id);
        }

        /// <summary>
        /// Deletes the link row by id. On success the response carries no entity.
        /// </summary>
        public async Task<ActionResponse<DocPropertyActionProvider>> DeletedocpropertyactionproviderAsync(ActionRequest request, long id)
        {
            // A failed delete is returned as a 417 error with the repository's message.
            var result = await _repository.DeleteAsync<DocPropertyActionProviderEntity>(request, id);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<DocPropertyActionProvider>.CreateErrorResponse("417", result.Message);
            return ActionResponse<DocPropertyActionProvider>.CreateSuccessResponse("Doc property action provider deleted", null);
        }

        #endregion
}
}
