/*
 * Exports and imports portability data between files and the database. Export_old builds a CSV
 * whose header row is the columns that _ImportColumns_old derives from a provider's import column
 * definitions, and returns its bytes under the provider's name. The Import_old overloads all lead
 * to the seven-argument form. That form checks for connected forms, then either bulk-copies the
 * file into the provider's flat table, or loads it into a DataTable, checks its headers against
 * those same derived columns, saves a pending Import record and processes the rows now or as a
 * background task. ImportAllMasterData_old reads an XML list of provider names and runs each
 * provider's import in its own transaction.
 */
using Ellano.Core.Rendering;
using Manager = Ellano.Platform.Managers;
using Ellano.Platform.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Xml.Serialization;
using Ellano.Platform.Co;
using Ellano.Helpers.FileHelper.Infos;
using Ellano.Core.Configurations;
using Ellano.Configurations;
using Ellano.Platform.WorkQueues.Requests;
using Ellano.Dependency;
using Ellano.Platform.Rules.Managers.SDK;
using Ellano.Core.Messages;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.XForms.Forms.Requests;
using Ellano.Platform.Portability.Requests;
using Ellano.Core.Messages.Codes;
using Ellano.Platform.Infos;
using Ellano.Platform.Portability.Providers;
using Ellano.Enumurations;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Dependency.Requests;
using Ellano.Data.Query;
using Ellano.Core.Security;
using Ellano.Core.Rendering.Objects;
using Ellano.Data.Resource;
using Ellano.Data.Executors;
using Ellano.Data.Resource.Drivers;
using Ellano.Data.Resource.Irapper;
using System.Collections;
using Ellano.Platform.Rules.Managers.SDK.Hooks;
using Ellano.Platform.Rules.Managers.SDK.Actions.XForms;
using Ellano.Platform.Rules.Infos;
using Ellano.Platform.FileHelper.Managers;
using Ellano.Platform.Infos.Enumurations;
using Ellano.Platform.XForms.Forms.Infos;
using Ellano.Platform.FileHelper.Infos;
using Ellano.Data.Sql;
using Ellano.Platform.Import.Managers;
using Ellano.Platform.Import.Requests;
using Ellano.Helpers.FileHelper;
using Ellano.Core.Helpers.FileHelper.Object;
using off = Ellano.Core.Helpers.FileHelper.Object;
using System.Dynamic;
using Ellano.Platform.Import.Infos;
using Ellano.Platform.Portability.Infos.Enumerations;
using Ellano.Platform.Config;
using Ellano.Platform.XForms.Forms.Enumurations;
using Ellano.Core.MessageConsumer;
using System.Runtime.CompilerServices;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.XForms.Forms.Consumers;
using Ellano.Platform.XForms.Forms.Hooks.Events;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : Manager.BaseManager_Ext, IPortabilityManager
    {

        /// <summary>
        /// Returns an import template for provider Id: a CSV written from the table
        /// _ImportColumns_old builds, which has columns but no rows.
        /// </summary>
        public SelectResponse<Ellano.Helpers.FileHelper.Infos.File> Export_old(SelectRequest srequest, Int64 Id)
        {
            IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
            var portInfo = this.GetPortabilityProvider_old(srequest, Id);
            var Columns = this._ImportColumns_old(srequest, Id);

            // Each export gets its own GUID folder under the tenant's temp directory, so two
            // exports for one tenant never share a folder; tenant 7 writes under
            // wwwroot/_files/temp/7/ followed by a new GUID.
            var relPath = "wwwroot/_files/temp/" + srequest.Identity.TenantId + "/" + Guid.NewGuid();
            // GetFullPath resolves the relative path against the process's current directory, so
            // the file lands under wwwroot only when the process runs from the folder that
            // contains it.
            var physicalPath = Path.GetFullPath(relPath);

            string resFileName = Ellano.Core.Helpers.ExcelHelper.DataTabletoCsv(physicalPath, Columns);

            // Trim strips any '~' or '/' from both ends, which leaves the current relPath
            // unchanged; the CSV name returned by DataTabletoCsv is appended so GetFileInfo reads
            // back the file just written.
            string filePath = relPath.Trim("~/".ToCharArray()) + "/" + resFileName;
            var file = fileHelper.GetFileInfo(filePath);
            // The download name is the provider name, not the generated CSV name.
            file.FileName = portInfo.Result.PortabilityProviderName;

            Ellano.Helpers.FileHelper.Infos.File fileInfo = new Ellano.Helpers.FileHelper.Infos.File()
            {
                FileName = file.FileName,
                FileData = file.FileData,
                FileType = file.FileType,
                ByteData = file.ByteData
            };

            var response = new SelectResponse<Ellano.Helpers.FileHelper.Infos.File>();
            response.Result = fileInfo;
            return response;
        }


        /// <summary>
        /// obj must carry a "Path" entry naming the folder of the order file, whose name comes from
        /// the ExportFilePath:MasterDataFilePath setting. The result is success only when no
        /// provider is missing, fails or throws; otherwise it is error 417 listing one "name -
        /// message" entry per processed provider, successes included.
        /// </summary>
        public ActionResponse ImportAllMasterData_old(ActionRequest request, ExpandoObject obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            List<string> Successinfo = new List<string>();
            bool HasError = false;
            IDictionary<string, object> pathinfo = obj;

            string filename = ConfigurationRegistry.Configuration["ExportFilePath:MasterDataFilePath"];
            string MasterFilePath = pathinfo["Path"].ToString();
            string filepath = MasterFilePath + "/" + filename;
            var Collection = new List<ImportMasterDataOrder>();
            // The entries are sorted by Index before running, so entries with indexes 3, 1, 2 run
            // as 1, 2, 3.
            XmlSerializer deserializer = new XmlSerializer(Collection.GetType());
            using (StreamReader reader = new StreamReader(filepath))
            {
                // A zero-length file gives an empty list rather than a deserialization exception,
                // so the loop does nothing and the method reports success. A missing file throws
                // from the StreamReader constructor, before any transaction is opened.
                if (reader.BaseStream.Length > 0)
                    Collection = ((List<ImportMasterDataOrder>)deserializer.Deserialize(reader)).OrderBy(o => o.Index).ToList();
                else
                    Collection = new List<ImportMasterDataOrder>();
            }


            foreach (var x in Collection)
            {
                // Each provider runs in its own transaction, so an exception rolls back only that
                // provider's work while earlier providers stay committed. Commit and rollback are
                // issued only when trans.StartedLocal is true.
                using (var trans = request.BeginTransaction())
                {
                    try
                    {
                        var Exportinfo = GetPortabilityProviderByName_old(srequest, x.PortabilityName);
                        if (Exportinfo.Result != null)
                        {                            
                            IFileHelper filehelper = DependencyConfig.Resolve<IFileHelper>();
                            
                            // The call passes no file, no table, no date format and IsThread
                            // false, so any work runs synchronously inside this transaction. A
                            // Failed status marks the run as errored but still reaches the commit
                            // below, because only an exception leads to the rollback.
                            var response = Import_old(request, Exportinfo.Result.PortabilityProviderId, (off.FileInfo)null, (DataTable)null, (string)null, (off.FileInfo)null, false);
                            Successinfo.Add(x.PortabilityName + " - " + response.Message);
                            if (response.Status == ResponseStatus.Failed)
                                HasError = true;
                        }
                        else
                        {
                            Successinfo.Add(x.PortabilityName + " - " + "Portability not found");
                            HasError = true;
                        }
                    }
                    catch (Exception ee)
                    {
                        if (trans.StartedLocal)
                            request.RollbackTransaction();

                        Successinfo.Add(x.PortabilityName + " - " + ee.Message);
                        HasError = true;
                        // continue skips the commit after a rollback; the using block still
                        // disposes the transaction.
                        continue;
                    }
                    if (trans.StartedLocal)
                        request.CommitTransaction();
                }
            }
           
            

            ActionResponse response1;
            // HasError is set by a missing provider, a Failed status or an exception, and any one
            // of them turns the whole response into an error.
            if (!HasError)
                response1 = ActionResponse.CreateSuccessResponse("Success");
            else
                response1 = ActionResponse.CreateErrorResponse("417", Successinfo);
            return response1;
        }

        /// <summary>
        /// Builds an empty table whose column names are the headers an import file must have. A
        /// column with CustomJson and a type other than File or Signature contributes each
        /// non-empty string value of its JSON object instead of its own name. A File or Signature
        /// column with CustomJson contributes its name. A column without CustomJson contributes its
        /// name only when IsDefault is false. Names already present are skipped.
        /// </summary>
        private DataTable _ImportColumns_old(SelectRequest srequest, Int64 Id)
        {            
            DataTable dt = new DataTable();
            var response = GetImportColumns_old(srequest, Id);
            if (response.Result.Count != 0)
            {
                foreach (var column in response.Result)
                {
                    if (!string.IsNullOrEmpty(column.CustomJson))
                    {
                        if (column.DataTypeId != (Int64)DataType.File && column.DataTypeId != (Int64)DataType.Signature)
                        {
                            // Deserializing into Dictionary<string, object> makes every value a
                            // JsonElement, which the cast below relies on; a CustomJson that is
                            // not a JSON object throws here. For example,
                            // {"a":"City","b":"Zip","c":5} adds City and Zip, and 5 is skipped
                            // because its kind is Number.
                            var json = System.Text.Json.JsonSerializer.Deserialize(column.CustomJson, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
                            foreach (var Element in json)
                            {
                                if (!dt.Columns.Contains(Element.Value.ToString()))
                                {
                                    if (((System.Text.Json.JsonElement)Element.Value).ValueKind.ToString() == System.Text.Json.JsonValueKind.String.ToString())
                                    {
                                        if (!string.IsNullOrEmpty(Element.Value.ToString()))
                                            dt.Columns.Add(Element.Value.ToString());
                                    }
                                }
                            }
                            // continue skips the IsDefault check, so for this kind of column only
                            // the JSON values become headers.
                            continue;
                        }
                        else
                        {
                            if (!dt.Columns.Contains(column.ColumnName))
                                dt.Columns.Add(column.ColumnName);
                        }
                    }

                    // Only columns without CustomJson and File or Signature columns reach this
                    // check; the latter were already added above, and Contains stops a second
                    // copy.
                    if (!column.IsDefault)
                    {
                        if (!dt.Columns.Contains(column.ColumnName))
                            dt.Columns.Add(column.ColumnName);
                    }
                }
            }


            return dt;

        }

        /// <summary>
        /// This Method is to Import Data
        /// </summary>
        /// <param name="PortabilityId">Portability Pk</param>
        /// <param name="FilePath">Import File Path</param>
        /// <returns></returns>
        public ActionResponse<List<string>> Import_old(ActionRequest request, Int64 PortabilityId, string DateFormat, List<off.FileInfo> FilePath)
        {
            off.FileInfo _FileInfo = null;
            off.FileInfo _ImageInfo = null;

            // Files are sorted by an exact, case-sensitive FileType match: ".csv" is the data file
            // and ".zip" the image archive, and any other type rejects the whole request. When
            // several files share a type the last one wins, and an empty list passes null for
            // both.
            foreach (off.FileInfo importitem in FilePath)
            {
                if (importitem.FileType == ".csv")
                    _FileInfo = importitem;
                else if (importitem.FileType == ".zip")
                    _ImageInfo = importitem;
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
            }
            


            // IsThread is true, so a successful XForm import is handed to a background task.
            return Import_old(request, PortabilityId, _FileInfo, (DataTable)null, DateFormat, _ImageInfo, true);
            
        }

        /// <summary>
        /// Uses no date format and no image archive, with background processing.
        /// </summary>
        public ActionResponse<List<string>> Import_old(ActionRequest request, Int64 PortabilityId, off.FileInfo FilePath, DataTable dt)
        {
            return this.Import_old(request, PortabilityId, FilePath, dt, (string)null, (off.FileInfo)null, true);
        }

        /// <summary>
        /// Same as the overload above, but passes the caller's date format through.
        /// </summary>
        public ActionResponse<List<string>> Import_old(ActionRequest request, Int64 PortabilityId, off.FileInfo FilePath, DataTable dt, string DateFormat)
        {
            return this.Import_old(request, PortabilityId, FilePath, dt, DateFormat, (off.FileInfo)null, true);
        }


        public ActionResponse<List<string>> Import_old(ActionRequest request, Int64 PortabilityId,  off.FileInfo FilePath, DataTable dt, string DateFormat,  off.FileInfo ImageFilePath, bool IsThread)
        {


            // FilePath may be null (ImportAllMasterData_old passes none), which leaves
            // importFilePath null.
            string importFilePath = FilePath?.FullName;
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // PortabilityInfo is used below without a null check, so PortabilityId must name an
            // existing provider.
            var PortabilityInfo = GetPortabilityProvider_old(srequest, PortabilityId).Result;
            var ConnectedForms = GetConnectedForms(srequest, PortabilityId).Result;

            // Both execution types need at least one connected form; without one the request fails
            // before any file is read or any Import record is saved.
            if (ConnectedForms.Count > 0)
            {


                string Path = importFilePath;

                // Path and ActualPath both receive the incoming file path, and the record starts
                // as Pending.
                var Import = new Ellano.Platform.Portability.Requests.Import
                {
                    PortabilityProviderId = PortabilityId,
                    ImportFilePath = Path,
                    ActualPath = importFilePath,
                    ImportStatusId = (Int64)Ellano.Platform.Import.EnumusExtension.ImportStatus.Pending
                };

                if (PortabilityInfo.ExecutionTypeId == (Int64)Platform.Enums.ExecutionType.ShowCommand)
                {
                    // The flat-table route bulk-copies the file straight into the table, and the
                    // copy result's text is parsed as the imported row count, so a non-numeric
                    // result throws in Convert.ToInt32.
                    var response = this.ImportFlatTableData_old(request, PortabilityInfo, importFilePath);
                    if (response.Status == ResponseStatus.Failed)
                    {

                        return ActionResponse<List<string>>.CreateErrorResponse("417", response.Message);
                    }
                    else
                    {
                        Import.ImportedCount = Convert.ToInt32(response.Result.ToString());
                        var importRes = SaveImport_old(request, Import);
                        if (importRes.Status == ResponseStatus.Failed)
                        {                            
                            return ActionResponse<List<string>>.CreateErrorResponse("417", "Import Data Saving Failed");
                        }
                        else
                        {   
                            return ActionResponse<List<string>>.CreateSuccessResponse("Data uploaded to Flattable - '" + PortabilityInfo.FlatTableName + "'. You will get notification once data imported");

                        }
                    }
                }
                else if (PortabilityInfo.ExecutionTypeId == (Int64)Platform.Enums.ExecutionType.XForm)
                {
                    // A table passed by the caller takes precedence, and the file is read only
                    // when no table was given. The .xls/.xlsx check is case-sensitive, while .csv
                    // and .xml match in any case. Any other type leaves dt null and ends in "No
                    // data found".
                    if (FilePath != null && dt == null)
                    {
                        if (FilePath.Exists)
                        {
                            if (FilePath.FileType == ".xls" || FilePath.FileType == ".xlsx")
                            {
                                return ActionResponse<List<string>>.CreateErrorResponse("417", ".xls format is not supported,Please import CSV file");
                            }
                            else if (string.Equals(FilePath.FileType, ".csv", StringComparison.OrdinalIgnoreCase))
                            {
                                dt = Ellano.Core.Helpers.ExcelHelper.ConvertCSVtoDataTable(importFilePath);
                            }
                            else if (string.Equals(FilePath.FileType, ".xml", StringComparison.OrdinalIgnoreCase))
                            {
                                dt = Ellano.Core.Helpers.ExcelHelper.XmlToDataTable(importFilePath);
                            }
                        }
                        else
                        {
                            return ActionResponse<List<string>>.CreateErrorResponse("417", "Import file is empty or no file is selected for uploading");
                        }
                    }

                    if (dt != null && dt.Rows.Count != 0)
                    {

                        // Every expected column must appear among the file's headers, and extra
                        // file columns are allowed. For example, expected FirstName and LastName
                        // against file headers FirstName and Age gives "LastName - Headers
                        // Missing".
                        var ImportColumns = _ImportColumns_old(srequest, PortabilityId);
                        var IColumns = ImportColumns.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                        var iColumns = dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();

                        var Misscolumns = IColumns.ToList().Where(x => !iColumns.Contains(x)).ToList();
                        if(Misscolumns.Count> 0)
                        {
                            string missingColumnNames = string.Join(", ", Misscolumns);
                            return ActionResponse<List<string>>.CreateErrorResponse("417", missingColumnNames + " - Headers Missing");
                        }

                        // The Import record is saved with the table's row count before any row is
                        // processed, and its saved result is handed to the row processing below.
                        Import.ImportedCount = Convert.ToInt32(dt.Rows.Count);
                        var importRes = SaveImport_old(request, Import);
                        if (importRes.Status == ResponseStatus.Failed)
                        {
                            return ActionResponse<List<string>>.CreateErrorResponse("417", "Import Data Saving Failed");
                        }
                        else
                        {
                            if (IsThread == true)
                            {
                                var RManager = DependencyConfig.Resolve<IReminderManager>();
                                // The background run gets a new request with the caller's identity
                                // and DisableRuleAction set. The lambda captures dt, DateFormat
                                // and ImageFilePath, so they are used after this method has
                                // already returned its success message.
                                var areq = new ActionRequest { Identity = request.Identity, DisableRuleAction = true };
                                RManager.RunEllanoTask(areq, PortabilityInfo.PortabilityProviderName + " import ", () => Import_old(areq, PortabilityId, dt, importRes.Result, DateFormat, ImageFilePath), true, PortabilityInfo.InstalledAppId, PortabilityInfo.PortabilityProviderId);
                                return ActionResponse<List<string>>.CreateSuccessResponse("You will get notification once data imported");
                            }
                            else
                            {                                
                                // The synchronous route waits for the row processing and returns
                                // its status string as the only entry of the result list.
                                string Importstatus = Import_old(request, PortabilityId, dt, importRes.Result, DateFormat, ImageFilePath);
                                return ActionResponse<List<string>>.CreateSuccessResponse("Completed", new List<string> { Importstatus });
                            }
                        }
                    }
                    else
                        return ActionResponse<List<string>>.CreateErrorResponse("417", "No data found");

                }
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Missing Execution type");
            }
            else
            {
                return ActionResponse<List<string>>.CreateErrorResponse("417", "Connected Forms are empty");
            }
        }
        /// <summary>
        /// Builds a Copy command for the provider's flat table and executes it through _repository
        /// with the given file path, returning its response unchanged. The column list is every
        /// name GetImportColumns_old returns, including default columns and without the CustomJson
        /// expansion that _ImportColumns_old applies.
        /// </summary>
        private ActionResponse ImportFlatTableData_old(ActionRequest request, PortabilityProvider PortabilityInfo, string FilePath)
        {
            var srequest = SelectRequest.FromRequest(request);
            var ImportColumns = GetImportColumns_old(srequest, PortabilityInfo.PortabilityProviderId);
            var Columns = ImportColumns.Result.Select(x => x.ColumnName).ToArray();
            Copy copy = new Copy(PortabilityInfo.FlatTableName).Columns(Columns).FilePath(FilePath);
            return _repository.Execute(request, copy);
        }
    }
}
