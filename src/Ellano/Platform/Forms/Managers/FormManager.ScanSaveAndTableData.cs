/*
 * Saves scan settings for a form property and supplies the record-level helpers used when a form
 * is saved. Those helpers load an existing row by primary key, copy parent doc-type values into
 * child parameters, write a row, detect a default entry, build a tag pivot and bulk-lock rows by
 * creation date. Where a helper takes DbTypeId, the value 2 routes work to the NoSQL repository
 * (_nsRepository) and any other value to the SQL side. Several helpers mutate the dictionaries and
 * options passed to them and return the same instances, so callers see the changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.NoSql;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Managers;
using System.Text.Json;
using DataTable = System.Data.DataTable;
using DocTypeRelation = Ellano.Platform.Forms.Infos.DocTypeRelation;
using DocProperty = Ellano.Platform.Forms.Infos.DocProperty;
using TagSetting = Ellano.Platform.Forms.Infos.TagSetting;
using TagCategory = Ellano.Platform.Forms.Infos.TagCategory;
using DocType = Ellano.Platform.Forms.Infos.DocType;
using PropertySetting = Ellano.Platform.Forms.Infos.PropertySetting;
using ActionProvider = Ellano.Platform.Forms.Infos.ActionProvider;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Deserializes the scan settings JSON, resolves the action provider and report, saves
        /// through SaveScanPropertiesAsync and returns the saved record re-serialized as JSON. When
        /// obj is null, or the save returns no record, it still reports success with an empty
        /// string.
        /// </summary>
        public async Task<ActionResponse<string>> ScanFormPropertySaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            string controljson = string.Empty;
            SelectRequest srequest = SelectRequest.FromRequest(request);
            Requests.ScanProperty deserializeObj;
            if (obj != null)
            {
                deserializeObj = JsonHelper.DeserializeJson<Requests.ScanProperty>(obj);

                // The id from the JSON is kept unless a lookup by ActionProviderUniqueId finds a
                // record, in which case that record's id replaces it.
                long ActionProviderId = deserializeObj.ActionProviderId;
                if (!string.IsNullOrEmpty(deserializeObj.ActionProviderUniqueId))
                {
                    SelectResponse<ActionProvider> actionproviderinfo = await GetActionProviderByUnqueIdAsync(srequest, deserializeObj.ActionProviderUniqueId);
                    if (actionproviderinfo.Result != null)
                        ActionProviderId = actionproviderinfo.Result.ActionProviderId;
                }



                // The report is resolved only when no numeric id was sent but a unique id was. A
                // lookup by unique id gives 0 when nothing is found, and an attached ReportRequest
                // is then imported, its new id overriding the lookup result.
                if (deserializeObj.ReportId == 0 && deserializeObj.ReportUniqueId != null)
                {
                    // The form property is fetched only to name it in the import error message
                    // below.
                    SelectResponse<FormProperty> formpropertyinfo = await GetFormPropertyAsync(srequest, FormPropertyId);
                    SelectResponse<Report> reportinfo = await reportManager.GetReportAsync(srequest, deserializeObj.ReportUniqueId);

                    deserializeObj.ReportId = ((reportinfo.Result == null) ? 0 : reportinfo.Result.ReportId);
                    if (deserializeObj.ReportRequest != null)
                    {
                        // The import result is checked for both a Failed status and a null result
                        // before its id is used.
                        ActionResponse<Report> reportdata = await reportManager.ImportReportAsync(request, deserializeObj.ReportRequest,false);
                        if (reportdata.Status == ResponseStatus.Failed || reportdata.Result == null)
                        {
                            return ActionResponse<string>.CreateErrorResponse("417", "Error while importing " + formpropertyinfo.Result.DocPropertyName + " AutoComplete Report");  
                        }
                        deserializeObj.ReportId = ((reportdata.Result == null) ? 0 : reportdata.Result.ReportId);  
                    }                   
                }

                // FormPropertyId and DocPropertyId come from the method arguments, not from the
                // JSON, so the saved row is bound to the caller's property even if the payload
                // names another.
                Requests.ScanProperty scanreq = new Requests.ScanProperty()
                {
                    ScanPropertyId = deserializeObj.ScanPropertyId,
                    FormPropertyId = FormPropertyId,
                    SettingMethod = deserializeObj.SettingMethod,
                    MinLength = deserializeObj.MinLength,
                    MaxLength = deserializeObj.MaxLength,
                    DocPropertyId = DocPropertyId,
                    JsUrl = deserializeObj.JsUrl,
                    ReportId = deserializeObj.ReportId,
                    FilterColumn = deserializeObj.FilterColumn,
                    TemplateText = deserializeObj.TemplateText,
                    SumColumn = deserializeObj.SumColumn,
                    EnableCount = deserializeObj.EnableCount,
                    DisplayText = deserializeObj.DisplayText,
                    ActionProviderId = ActionProviderId
                };

                // A failed save ends the call with a 417 error carrying the save's own message.
                ActionResponse<Infos.ScanProperty> result = await SaveScanPropertiesAsync(request, scanreq);
                if (result.Status == ResponseStatus.Failed)
                {
                    return ActionResponse<string>.CreateErrorResponse("417", "Scan FormProperty Save Failed :  " + result.Message);
                }
                if (result.Result != null)
                {
                    Infos.ScanProperty data = result.Result;
                    // The returned JSON is built from the saved record, so it carries server-side
                    // values such as ScanPropertyId, ReportName and ActionName that the request
                    // may not have had.
                    Requests.ScanProperty reqForJson = new Requests.ScanProperty()
                    {
                        FormPropertyId = data.FormPropertyId,
                        DocPropertyId = data.DocPropertyId,
                        SettingMethod = data.SettingMethod,
                        MinLength = data.MinLength,
                        MaxLength = data.MaxLength,
                        ScanPropertyId = data.ScanPropertyId,
                        JsUrl = data.JsUrl,
                        ReportId = data.ReportId,
                        FilterColumn = data.FilterColumn,
                        TemplateText = data.TemplateText,
                        ReportName = data.ReportName,
                        SumColumn = data.SumColumn,
                        EnableCount = data.EnableCount,
                        DisplayText = data.DisplayText,
                        ActionProviderId = data.ActionProviderId,
                        ActionName = data.ActionName
                    };
                    controljson = JsonSerializer.Serialize(reqForJson);                }
            }
                return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }



        /// <summary>
        /// Marks Parameters as an update of an existing row by adding __IsNewEntity = false and
        /// __Id = PkId, then takes statusid and versionguid from the first row of Entity. Entity
        /// must have at least one row. Because Dictionary.Add throws on a duplicate key, Parameters
        /// must not already contain __IsNewEntity or __Id.
        /// </summary>
        private async Task<Dictionary<string, object>> AssignPrevEntityDataAsync(SelectRequest srequest, Dictionary<string, object> Parameters, DataTable Entity, object PkId)
        {
            Parameters.Add("__IsNewEntity", false);
            Parameters.Add("__Id", PkId);
            if (Parameters.ContainsKey("statusid"))
                Parameters["statusid"] = Entity.Rows[0]["statusid"];
            else
                Parameters.Add("statusid", Entity.Rows[0]["statusid"]);

            // versionguid is stored as its string form, whatever column type the table holds.
            if (Parameters.ContainsKey("versionguid"))
                Parameters["versionguid"] = Entity.Rows[0]["versionguid"].ToString();
            else
                Parameters.Add("versionguid", Entity.Rows[0]["versionguid"].ToString());
            return Parameters;
        }


        /// <summary>
        /// Fetches the row whose primary key equals the pk value in objDict, from the NoSQL store
        /// when DbTypeId is 2 and otherwise by a SQL select of all columns.
        /// </summary>
        private async Task<DataTable?> GetTableDataAsync(SelectRequest srequest, IDictionary<string, object> objDict, string pkcolumn, string DatatypeUniqueKey, string TableName, int DbTypeId)
        {
            // The key is read as text and converted to the CLR type named by DatatypeUniqueKey.
            // For example, "System.Int64" with the value 42 yields the long 42, so the comparison
            // matches the column's type.
            object id = Convert.ChangeType(objDict[pkcolumn].ToString(), Type.GetType(DatatypeUniqueKey));
            DataTable? entity;
            if (DbTypeId == 2)
            {
                Ellano.Data.Expressions.Exp exp = Exp.Eq(pkcolumn, id);
                string _filter = exp.ToString(NoSqlDialect.Default());

                // The NoSQL store returns JSON, which is turned into a DataTable with Newtonsoft
                // so both branches give the caller the same shape.
                Json json = await _nsRepository.GetListAsync(srequest, new GetOptions { TableName = TableName, PkColumn = pkcolumn, Filter = _filter });
                entity = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(json.Data, typeof(DataTable));
            }
            else
            {
                Select select = new Select(TableName).AllColumns().Where(Exp.Eq(pkcolumn, id));

                List<Parameter> parameter = new List<Parameter>();
                // The parameter name is "@" followed by the pk column name, matching the column
                // used in the Where expression.
                parameter.Add(new Parameter("@" + pkcolumn, id));

                entity = await GetDataTableAsync(srequest, select, parameter);

            }
            return entity;
        }



        /// <summary>
        /// For each doc-type relation, takes the value of the parent property from the latest
        /// matching parent DocParameter and writes it into parameters under the child property
        /// name. It also writes the value into objDict, but only when objDict already holds the
        /// matching form property name.
        /// </summary>
        private Dictionary<string, object> CheckDocTypeRelations(SelectRequest srequest, Dictionary<string, object> parameters, List<DocParameter> docParameter, List<DocTypeRelation> doctyperelations, ref IDictionary<string, object> objDict, List<SimpleFormProperty> simpleFormProperties)
        {
            if (doctyperelations.Count > 0)
            {
                foreach (DocTypeRelation dtr in doctyperelations)
                {
                    if (docParameter != null && docParameter.Count > 0)
                    {
                        // FindLast makes the most recently added parent parameters win when
                        // several share the same doc type.
                        DocParameter? parentdocType = docParameter.FindLast(x => x.DocType == dtr.ParentDoctypeName);
                        if (parentdocType != null)
                        {
                            object parentVal = parentdocType.Parameters[dtr.ParentDocPropertyName]; 
                            if (parameters.ContainsKey(dtr.DocPropertyName))
                                parameters[dtr.DocPropertyName] = parentVal;
                            else
                                parameters.Add(dtr.DocPropertyName, parentVal);

                            SimpleFormProperty? relationformprop = simpleFormProperties.Find(x => x.DocPropertyName == dtr.DocPropertyName);
                            if (relationformprop != null)
                            {  
                                // Keys are only overwritten here, never added, so objDict keeps
                                // its original set of form fields.
                                if (objDict.ContainsKey(relationformprop.FormPropertyName))
                                {
                                        objDict[relationformprop.FormPropertyName] = parentVal;
                                }
                            }
                        }
                    }
                }
            }
            return parameters;
        }


        /// <summary>
        /// Returns the names of the contact-type doc properties that belong to TableName, or an
        /// empty list when the form has none.
        /// </summary>
        private async Task<List<string>> GetContactColumnsAsync(SelectRequest srequest, string TableName, FormSaveObject FormObject)
        {
            List<string> usercolumns = new List<string>();
            if (FormObject.ContactColumns != null && FormObject.ContactColumns.Count > 0)
            {
                List<DocProperty> contactdocprops = FormObject.ContactColumns.FindAll(s => s.DocTypeTableName == TableName).ToList();
                if (contactdocprops != null)
                {
                    foreach (DocProperty docprop in contactdocprops)
                    {
                        usercolumns.Add(docprop.DocPropertyName);
                    }
                }

            }
            return usercolumns;

        }


        /// <summary>
        /// Writes one row through the NoSQL or SQL repository, then writes a generated key back
        /// into Parameters. When EnablePartition is set, it also saves a copy of the row into the
        /// table named with the "_active" suffix.
        /// </summary>
        private async Task<Dictionary<string, object>> SaveTableDataAsync(ActionRequest arequest, Dictionary<string, object> Parameters, EntityOptions EntityOptions, int EntityCount, string DataTypeUniqueId, bool EnablePartition, int DbTypeId)
        {

            ActionResponse response;
            if (DbTypeId == 2)
            {
                // In the NoSQL branch an Id of "0" is cleared to null before the save.
                if (object.Equals(EntityOptions.Id, "0"))
                    EntityOptions.Id = null;
                response = await _nsRepository.SaveAsync(arequest, EntityOptions, Parameters);
            }
            else
            {
                response = await _repository.SaveAsync(arequest, EntityOptions, Parameters);
            }

            Dictionary<string, object> data = response.Result as Dictionary<string, object>;
            // A generated key is read only for identity tables when EntityCount is 0. The "_Id"
            // value from the save result is converted to DataTypeUniqueId's type and stored under
            // PkColumn, so later steps can reference the new row.
            if (EntityOptions.IsIdentity && EntityCount == 0)
            {
                object pkValue = Convert.ChangeType(data["_Id"], Type.GetType(DataTypeUniqueId));
                if (Parameters.ContainsKey(EntityOptions.PkColumn))
                    Parameters[EntityOptions.PkColumn] = pkValue;
                else
                    Parameters.Add(EntityOptions.PkColumn, pkValue);
            }
            // The partition copy always goes through the SQL repository, whatever DbTypeId is, and
            // reuses the same Parameters without partitionid.
            if (EnablePartition)
            {
                if (Parameters.ContainsKey("partitionid"))
                    Parameters.Remove("partitionid");
                // If Parameters has no pk value, the copy is saved with an id of 0.
                object parent_Pkid = 0;
                if (Parameters.ContainsKey(EntityOptions.PkColumn))
                    parent_Pkid = Parameters[EntityOptions.PkColumn];
                // EntityOptions is changed in place, so after this call the caller's options name
                // the "_active" table, have IsIdentity off and carry the parent key as Id.
                EntityOptions.TableName = EntityOptions.TableName + "_active";
                EntityOptions.IsIdentity = false;
                EntityOptions.Id = parent_Pkid;
                if (Parameters.ContainsKey("__Id"))
                    Parameters["__Id"] = parent_Pkid;

                await _repository.SaveAsync(arequest, EntityOptions, Parameters);
            }
            return Parameters;
        }


        /// <summary>
        /// Runs only when at least one property uses the "Tag" control, and takes the doc type of
        /// the first such property. Nothing happens if the form's tag setting, its category or the
        /// doc type cannot be found.
        /// </summary>
        private async Task CreatingFlatTableForTagAsync(ActionRequest request, List<SimpleFormProperty> tableformprops, long FormId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            List<SimpleFormProperty> tagFormProperty = tableformprops.FindAll(a => a.ControlName == "Tag").Select(a => a).ToList();
            SimpleFormProperty? firsttagFormProperty = tagFormProperty.FirstOrDefault();
            if (tagFormProperty != null && tagFormProperty.Count > 0 && firsttagFormProperty != null)
            {
                // Both managers are resolved from the dependency container on each call.
                ITagManager _tagManager = DependencyConfig.Resolve<ITagManager>();
                IDocTypeManager _doctypeManager = DependencyConfig.Resolve<IDocTypeManager>();
                SelectResponse<TagSetting> tagsettinginfo = await _tagManager.GetTagSettingByFormIdAsync(srequest, FormId);
                if (tagsettinginfo.Result != null)
                {
                    SelectResponse<TagCategory> tagcatinfo = await _tagManager.GetTagCategoryAsync(srequest, tagsettinginfo.Result.TagCategoryId);
                    SelectResponse<DocType> doctypeinfo = await _doctypeManager.GetDocTypeAsync(srequest, firsttagFormProperty.DocTypeId);
                    if (tagcatinfo.Result != null && doctypeinfo.Result != null)
                    {
                        string procedure_tag = "DynamicTagsPivot";
                        IDbContext proc_dbcon = DependencyConfig.Resolve<IDbContext>();
                        List<Parameter> parameters = new List<Parameter>();
                        parameters.Add(new Parameter("p_TagCategoryId", tagcatinfo.Result.TagCategoryId));
                        parameters.Add(new Parameter("p_TagCategoryName", tagcatinfo.Result.CategoryName));
                        parameters.Add(new Parameter("p_TableName", doctypeinfo.Result.DocTypeTableName));
                        parameters.Add(new Parameter("p_ColumnName", doctypeinfo.Result.PrimaryKeyColumn));
                        // The procedure is called as a stored procedure with the category id, category name,
                        // table and primary key column.
                        await proc_dbcon.ExecuteAsync(GetConnection(request), procedure_tag, InstructionType.StoredProcedure, parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsLock to 1 or 0 in the table of every doc type registered under InstalledAppId,
        /// for rows whose CreatedDateTime falls between FromDate and ToDate.
        /// </summary>
        [ActionMethod(
        AppName = "platform",
        UniqueName = "ellano_forms_updatelocktable",
        ApiName = "updatelocktable",
        ModuleName = "forms",
        PackageName = "ellano",
        MethodName = "updatelocktable",
        Description = "updatelocktable",
        ParamName1 = "installedappid",
        ParamName2 = "fromdate",
        ParamName3 = "todate",
        ParamName4 = "islock"
        )]
        public async Task<ActionResponse> UpdateLockTableAsync(ActionRequest request, long InstalledAppId, DateTime FromDate, DateTime ToDate, bool IsLock)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // Lists the table names of all doc types belonging to the installed app, and each name
            // is used directly as the UPDATE target.
            var tablequery = new Select("CoreDocType").Columns("DocTypeTableName").Where(Exp.Eq("installedappid", InstalledAppId));       
            var tables = (await GetDataTableAsync(SelectRequest.FromRequest(request), tablequery)).Rows.Cast<DataRow>().Select(r => r[0].ToString());

            foreach (var table in tables)
            {
                // Both bounds are formatted as invariant yyyy-MM-dd dates and compared with a date
                // cast, so time of day is ignored and BETWEEN includes both end days.
                string query = ("UPDATE " + table + " SET IsLock = " + (IsLock == true ? 1 : 0) + " WHERE \"CreatedDateTime\"::date BETWEEN'" + FromDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'::date AND '" + ToDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'::date; ");
                await ExecuteAsync(srequest, query);
            }          

            // Success is returned even when the app has no doc types and nothing was updated.
            return ActionResponse.CreateSuccessResponse("Success", "data");    
        }

        /// <summary>
        /// Reports whether the form property bound to the primary key column carries a HiddenField
        /// setting named IsDefaultEntry whose value is "true". The method contains no await and so
        /// finishes synchronously.
        /// </summary>
        public async Task<bool> CheckDefaultEntryAsync(SelectRequest srequest, List<SimpleFormProperty> formProperties, string pkcolumn, FormSaveObject FormObject)
        {
            bool isDefaultEntry = false;
            List<PropertySetting> settingInfo = new List<PropertySetting>();
            // If no form property maps to pkcolumn, settingInfo stays empty and the result is
            // false.
            if (formProperties.Find(a => a.DocPropertyName == pkcolumn) != null)
            {
                long FormPropertyId = formProperties.Find(a => a.DocPropertyName == pkcolumn).FormPropertyId;
                settingInfo = FormObject.DefaultEntryPropSetting.FindAll(x => x.FormPropertyId == FormPropertyId);
            }
            if (settingInfo != null && settingInfo.Count != 0)
            {
                PropertySetting? defaultControlPropInfo = settingInfo.Where(x => x.ControlUniqueId == Controls.HiddenField.ToString() && x.PropertyName == "IsDefaultEntry").ToList().FirstOrDefault();
                if (defaultControlPropInfo != null)
                {
                    long defaultControlPropId = defaultControlPropInfo.ControlPropertyId;
                    // The value is taken from the first setting sharing that ControlPropertyId,
                    // which may be the IsDefaultEntry setting itself.
                    PropertySetting? defaultEntryInfo = settingInfo.Find(x => x.ControlPropertyId == defaultControlPropId);
                    // The comparison is exact and case-sensitive, so "True" or "1" gives false.
                    if (defaultEntryInfo != null && defaultEntryInfo.Value == "true")
                    {
                        isDefaultEntry = true;
                    }
                }
            }
            return isDefaultEntry;
        }
    }
}
