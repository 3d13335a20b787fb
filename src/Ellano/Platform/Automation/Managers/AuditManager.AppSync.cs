/*
 * Builds sync settings from an audit entry and pushes tenant master data through a stored
 * procedure. GetAppSyncSettingsAsync deserializes the entry's new entity JSON and treats an empty
 * old entity as a create. For updates it resolves the primary key through ordered fallbacks. It
 * then keeps only fields matching the document type's properties, converted to their declared
 * types. SyncTenantMasterDataToADBAsync takes the database name and password from the "common"
 * connection string and passes them, with the tenant id, to a procedure run through _repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Dynamic;

using Ellano.Core.Helpers;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Data.Sql;
using Newtonsoft.Json;
using Ellano.Helpers;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Automation.Entities;
using Ellano.Dependency;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class AuditManager : BaseManager, IAuditManager
    {
        /// <summary>
        /// When docTypeInfo or its property list is null, the result carries only the lowercased
        /// EntityObject, and every other field keeps its default.
        /// </summary>
        public async  Task<AppSyncSettings> GetAppSyncSettingsAsync(SelectRequest srequest, DocType docTypeInfo, AuditEntity syncItem)
        {
            IDocTypeManager docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();

            AppSyncSettings appSyncObj = new AppSyncSettings();
            
            // Declared dynamic so it can hold a long or whatever type the table lookup returns; 0
            // means the key is still unresolved, and each fallback below runs only while it stays
            // 0.
            dynamic pkId = 0L;
            string pkColumnName = docTypeInfo?.PrimaryKeyColumn.ToLower();
            bool isCreate = false;

            appSyncObj.EntityObject = JsonHelper.DeserializeJson<Dictionary<string, object>>(syncItem.NewEntity);

            // Lowercasing lets "_id" and pkColumnName match whatever casing the JSON used; two
            // keys differing only in case make ToDictionary throw.
            appSyncObj.EntityObject = appSyncObj.EntityObject.ToDictionary(p => p.Key.ToLower(), p => p.Value);
            if (docTypeInfo != null)
            {
                var getDocProps = await docTypeManager.GetDocPropertyByDocTypeIdAsync(srequest, docTypeInfo.DocTypeId);
                List<DocProperty> docPropsInfo = getDocProps.Result;
                if (docPropsInfo != null)
                {
                    // An empty OldEntity marks a creation: the new entity's "_id" value is moved
                    // under the primary key column name, and a missing "_id" throws
                    // KeyNotFoundException.
                    if (syncItem.OldEntity == "")
                    {
                        isCreate = true;
                        pkId = appSyncObj.EntityObject["_id"];
                        appSyncObj.EntityObject[pkColumnName] = pkId;
                        appSyncObj.EntityObject.Remove("_id");
                    }
                    else
                    {
                        var oldEntityObj = new Dictionary<string, object>();
                        isCreate = false;

                        JsonHelper.DeserializeJson<ExpandoObject>(syncItem.OldEntity).ToList().ForEach(x =>
                        {
                            oldEntityObj.Add(x.Key.ToLower(), x.Value);
                        });

                        // Fallback order is "__id", then "_id", then a lookup by RefGuId, then a
                        // lookup by the old versionguid; the first to yield a non-zero key wins.
                        if (oldEntityObj.ContainsKey("__id") && pkId == 0)
                        {
                            // The value goes through its string form, so a non-numeric value
                            // throws FormatException here.
                            pkId = Convert.ChangeType(oldEntityObj["__id"].ToString(), typeof(long));
                        }
                        if (oldEntityObj.ContainsKey("_id") && pkId == 0)
                        {
                            pkId = Convert.ChangeType(oldEntityObj["_id"].ToString(), typeof(long));
                        }
                        if (!string.IsNullOrEmpty(syncItem.RefGuId) && pkId == 0)
                        {
                            Select sqlQuery = new Select().Columns(docTypeInfo.PrimaryKeyColumn)
                                             .From(syncItem.TableName)
                                             .Where(Exp.Eq("versionguid", syncItem.RefGuId));

                            List<Ellano.Data.Parameter> parameters = sqlQuery.GetParameters(SqlDialect.Default());

                            DataTable dt = await GetDataTableAsync(srequest, sqlQuery, parameters);
                            List<Dictionary<string, object>> tabledata = JsonHelper.ToJson(dt);
                            if (tabledata.Count > 0)
                            {
                                // The row is read under the column name in its declared casing,
                                // not under the lowercased pkColumnName.
                                pkId = tabledata[0][docTypeInfo.PrimaryKeyColumn];
                            }
                        }
                        if (oldEntityObj.ContainsKey("versionguid") && pkId == 0)
                        {
                            string versionGuid = oldEntityObj["versionguid"].ToString();
                            Select sqlQuery = new Select().Columns(docTypeInfo.PrimaryKeyColumn)
                                             .From(syncItem.__TableName)
                                             .Where(Exp.Eq("versionguid", versionGuid));

                            List<Ellano.Data.Parameter> parameters = sqlQuery.GetParameters(SqlDialect.Default());

                            DataTable dt = await GetDataTableAsync(srequest, sqlQuery, parameters);
                            List<Dictionary<string, object>> tabledata = JsonHelper.ToJson(dt);
                            if (tabledata.Count > 0)
                            {
                                pkId = tabledata[0][docTypeInfo.PrimaryKeyColumn];
                            }
                        }

                        // If every fallback fails, the entity is stored with key 0.
                        appSyncObj.EntityObject[pkColumnName] = pkId;
                    }
                    // Keys with no DocProperty of the same name, compared case-insensitively,
                    // become null and are dropped below. The primary key column survives only if
                    // such a property exists. Values are converted through ToString to the type
                    // named by DataTypeUniqueId; for example, 42 with "System.Int32" becomes the
                    // int 42.
                    var newEntityObj = appSyncObj.EntityObject.Select(x =>
                    {
                        DocProperty docPropFind = new DocProperty();
                        string key = x.Key.ToLower();
                        object value = x.Value;

                        docPropFind = docPropsInfo.Find(dProp => dProp.DocPropertyName.ToLower() == x.Key.ToLower());
                        if (docPropFind != null)
                        {
                            if (value != null)
                            {
                                value = Convert.ChangeType(value.ToString(), Type.GetType(docPropFind.DataTypeUniqueId));
                            }
                            return new { k = key, v = value };
                        }
                        else { return null; }
                    });
                    appSyncObj.EntityObject = newEntityObj.Where(x => x != null)
                        .ToDictionary(x => x.k, x => x.v);

                    appSyncObj.IsCreate = isCreate;
                    appSyncObj.DocTypeName = syncItem.TableName.ToLower();
                    appSyncObj.PrimaryKeyColumn = pkColumnName;
                    // The dynamic key goes through its string form into a long, so a non-numeric
                    // key throws here.
                    appSyncObj.PrimaryKeyValue = Convert.ToInt64(pkId.ToString());
                    appSyncObj.AuditId = syncItem.AuditId;
                }
            }
            return appSyncObj;
        }

        public async Task SyncTenantMasterDataToADBAsync(ActionRequest sec_aRequest, long tenantId)
        {
            List<Ellano.Data.Parameter> procParams = new List<Ellano.Data.Parameter>();
            string connString = "";
            
            connString = ConfigurationRegistry.GetConnectionString("common");

            // Falls back to splitting on spaces when there is no ';', so both separators are
            // accepted.
            string[] splitConnString = connString.Split(';');
            if (splitConnString.Length == 1)
            {
                splitConnString = connString.Split(' ');
            }
            string cmndbname = string.Empty;
            string cmnpswd = string.Empty;
            // Each segment keeps everything after its first '=', so a value that itself contains
            // '=' stays whole; a later matching segment overwrites an earlier one.
            splitConnString.ToList().ForEach(x =>
            {//Handles both lower and upper cases for every string because of connection string changes.
                if (x.Contains("Database"))
                {
                    var indx = x.IndexOf('=');
                    cmndbname = x.Substring(indx + 1);
                }
                else if (x.Contains("database"))
                {
                    var indx = x.IndexOf('=');
                    cmndbname = x.Substring(indx + 1);
                }
                if (x.Contains("Password"))
                {
                    var indx = x.IndexOf('=');
                    cmnpswd = x.Substring(indx + 1);
                }
                else if (x.Contains("password"))
                {
                    var indx = x.IndexOf('=');
                    cmnpswd = x.Substring(indx + 1);
                }
            });
            procParams.Add(new Ellano.Data.Parameter("p_commondbname", cmndbname));
            procParams.Add(new Ellano.Data.Parameter("p_commonpswd", cmnpswd));
            procParams.Add(new Ellano.Data.Parameter("p_tenantid", tenantId));
            // The procedure's response is not inspected, so a failed run does not stop this
            // method.
            ActionResponse procResult = await _repository.ExecuteProcedureAsync(sec_aRequest, "proc_inserttenantdatatoadb", procParams);
        }
    }
}
