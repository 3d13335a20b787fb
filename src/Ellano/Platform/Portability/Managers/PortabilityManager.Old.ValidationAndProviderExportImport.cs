/*
 * Validates spreadsheet imports against a portability provider, and exports or imports provider
 * definitions as XML. The two validate actions sort the uploaded files into a .csv sheet and a
 * .zip archive. They read the sheet through ReadImportDataAsync and map form properties to sheet
 * columns through BuildImportAsync. ValidateAsync then checks date cells against a caller-supplied
 * format, while ValidateDocumnetsAsync packs the same data into an ImportMaster for
 * ValidateDocumentFilesAsync, which checks each file name in a FileDragNDrop column against the
 * archive entries. On the provider side, BuildProviderData_old turns providers, their connected
 * forms and import columns into Providers.PortabilityProvider objects that
 * ExportPortabilityProvider_old serializes with XmlSerializer, and both ImportProvider_old
 * overloads deserialize that same list shape before passing it to ImportPortabilityProvider_old.
 */
using Ellano.Core.Extentions;
using Ellano.Helpers.ReminderHelper.Requests.Filters;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.Exceptions;
using Ellano.Platform.Exceptions.Constants;
using Ellano.Platform.Extentions;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Identities.Infos;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Providers;

using Ellano.Core.Helpers;
using Ellano.Platform.Records;
using static Ellano.Platform.Apps.Managers.AppManager;
using Ellano.Core.Helpers.FileHelper.Object;
using Ellano.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.ExcelHelper.Object;
using Ellano.Helpers.FileHelper.Requests;
using Newtonsoft.Json.Linq;
using System.Text.Json;

namespace Ellano.Platform.Portability.Managers
{
    partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {



        /// <summary>
        /// Checks that each cell in a date-typed mapped column parses exactly with DateFormat, and
        /// returns either an error response listing the failing rows or a plain success that
        /// carries no row data.
        /// </summary>
        [ActionMethod(ApiName = "import exceldata", AppName = "platform", ParamName1 = "id", ParamName2 = "dateformat", Description = "import excel", UniqueName = "ellano_platform_portability_validate", MethodName="validate", ModuleName= "portability", PackageName ="ellano")]
        public async Task<ActionResponse<List<string>>> ValidateAsync(ActionRequest request, long PortabilityId, string DateFormat, List<FileInfo> FilePath)
        {
           
            var errors = new List<string>();
            var dt = new DataTable();
            var srequest = SelectRequest.FromRequest(request);
            FileInfo masterFile = null;
            FileInfo imgRarFile;


            // Files are sorted by FileType with the leading dot included. A later .csv replaces an
            // earlier one, and the first file of any other type ends validation with the 417
            // response before any data is read. With no .csv, masterFile stays null and is passed
            // on as null.
            foreach (var path in FilePath)
            {
                if (path.FileType == ".csv")
                    masterFile = path;
                else if(path.FileType == ".zip")
                    imgRarFile = path;
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
            }

            // The provider record feeds ReadImportDataAsync, which reads the master file.
            // BuildImportAsync yields form properties and import columns keyed the same way, so a
            // key taken from FormProperties also indexes ImportColumns.
            var portabilityInfo = await GetPortabilityProviderAsync(srequest, PortabilityId);

           
                var readImport = await ReadImportDataAsync(request, portabilityInfo.Result, masterFile, null);
               
                var buildImport = await BuildImportAsync(request, PortabilityId);

            dt = readImport.Result.ExcelData;
            foreach (var formProps in buildImport.FormProperties)
            {
                // Only properties whose DataTypeUniqueId is exactly "System.DateTime" are checked,
                // and properties of other types pass without validation.
                var dateFormProperty = formProps.Value.Where(a => a.DataTypeUniqueId == "System.DateTime").ToList();
                foreach (var dateProperty in dateFormProperty)
                {

                    List<Infos.ImportColumn> importColumns = buildImport.ImportColumns[formProps.Key];
                    // A date property with no mapped column is skipped, so its values are never
                    // checked. If several columns map to the same property, only the first one is
                    // used.
                    var column = importColumns.Where(x => x.FormPropertyId == dateProperty.FormPropertyId).FirstOrDefault();
                    if (column != null)
                    {
                        // Field<string> requires the column to hold strings, and an empty DBNull
                        // cell comes back as null.
                        var dateValues = dt.AsEnumerable().Select(r => r.Field<string>(column.ColumnName)).ToList();
                        for (int i = 0; i < dateValues.Count; i++)
                        {
                            string date = dateValues[i];
                            try
                            {
                                // ParseExact with a null provider uses the current culture, and
                                // the pattern must match the whole string. For example, with
                                // "dd/MM/yyyy" a value written with a single-digit day fails. The
                                // parsed value is discarded because only success matters.
                                DateTime convertedDate = DateTime.ParseExact(date, DateFormat, null);
                            }
                            catch (Exception e)
                            {
                                // A null or empty cell also throws and is reported the same way. i
                                // + 1 makes the number 1-based, so the third data row is RowId 3.
                                // The message names no column, so a row failing in two date
                                // columns appears twice.
                                errors.Add("RowId " + (i + 1) + " - Invalid Date Format\n");
                            }
                        }
                    } 
                }

            }

         
         

            // Any collected error turns the whole result into an error that carries the full list.
            if(errors.Count > 0)
                return ActionResponse<List<string>>.CreateErrorResponse("Error", errors);

            return ActionResponse<List<string>>.CreateSuccessResponse("Success");
        }

        /// <summary>
        /// Uses the same file sorting and sheet reading as ValidateAsync but checks only document
        /// references, packing the archive, the built mappings and the sheet data into an
        /// ImportMaster.
        /// </summary>
        [ActionMethod(ApiName = "import document", AppName = "platform", ParamName1 = "id", ParamName2 = "dateformat", Description = "import excel", UniqueName = "ellano_platform_portability_validatedocumnets", MethodName = "validatedocuments", ModuleName = "portability", PackageName = "ellano")]
        public async Task<ActionResponse<List<string>>> ValidateDocumnetsAsync(ActionRequest request, long PortabilityId, string DateFormat, List<FileInfo> FilePath)
        {
               
            var errors = new List<string>();
            var dt = new DataTable();
            var srequest = SelectRequest.FromRequest(request);
            FileInfo masterFile = null;
            // Starts as null so that a request without a .zip still builds an ImportMaster; the
            // missing archive is reported later, once per FileDragNDrop property.
            FileInfo imgRarFile = null;


            foreach (var path in FilePath)
            {
                if (path.FileType == ".csv")
                    masterFile = path;
                else if (path.FileType == ".zip")
                    imgRarFile = path;
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
            }
            var portabilityInfo = await GetPortabilityProviderAsync(srequest, PortabilityId);
            var readImport = await ReadImportDataAsync(request, portabilityInfo.Result, masterFile, null);
            var buildImport = await BuildImportAsync(request, PortabilityId);
            dt = readImport.Result.ExcelData;

            var importMaster = new Requests.ImportMaster()
            {
                PortabilityId = PortabilityId,
                DocumentsFile = imgRarFile,
                FormProperties = buildImport.FormProperties,
                ImportColumns = buildImport.ImportColumns,
                ConnectedForms = buildImport.ConnectedForms,
                ExcelData = dt
            };


            var validateRes = await ValidateDocumentFilesAsync(request, importMaster);

            // Only the status is checked here, and the row messages come back through
            // validateRes.Message.
            if (validateRes.Status == ResponseStatus.Error)
            {
                return ActionResponse<List<string>>.CreateErrorResponse("Error", validateRes.Message);
            }

            return ActionResponse<List<string>>.CreateSuccessResponse("Success");
        }

        /// <summary>
        /// Walks the provider's connected forms and, for each FileDragNDrop property with a mapped
        /// column, checks every sheet row against the archive entries. Errors from all forms and
        /// properties are pooled into a single list.
        /// </summary>
        public async Task<ActionResponse> ValidateDocumentFilesAsync(ActionRequest request, Requests.ImportMaster obj)
        {
            var errors = new List<string>();
            var srequest = SelectRequest.FromRequest(request);

            var portabilityInfo = await GetPortabilityProviderAsync(srequest, obj.PortabilityId);
            var connectedForms = await GetConnectedFormsAsync(srequest, obj.PortabilityId);

            // Ordering by Index makes the errors come out grouped form by form, in the provider's
            // configured order.
            var forms = connectedForms.Result.OrderBy(x => x.Index).ToList();

            var _formManager = Dependency.DependencyConfig.Resolve<IFormManager>();
            var importDict = new Dictionary<long, List<Infos.ImportColumn>>();
            var propDict = new Dictionary<long, List<FormProperty>>();
         
            foreach (var form in forms)
            {

                var formId = form.FormId;
                var formPropertiesRes = await _formManager.GetFormPropertyByFormIdAsync(srequest, formId);
                var formProperties = formPropertiesRes.Result;
                // Dictionary.Add throws if two connected forms share a FormId, which ends the
                // whole validation with an exception.
                propDict.Add(formId, formPropertiesRes.Result);

                var formImportColumnsRes = await GetImportColumnsAsync(srequest, obj.PortabilityId, formId);
                importDict.Add(formId, formImportColumnsRes.Result);



                var dt = obj.ExcelData;

                // DocumentsFile is needed only for FileDragNDrop properties: when no .zip was
                // uploaded it is null and each such property reports an error.
                var file = obj.DocumentsFile?.FullName;
                foreach (var formProps in formProperties)
                {
                    if (formProps.ControlName == "FileDragNDrop")
                    {
                        if (file == null)
                        {
                            errors.Add("Documents file is missing\n");
                            continue;
                        }

                        // The archive is opened afresh for each FileDragNDrop property and
                        // disposed at the end of the block. ZipFile.OpenRead throws if the path is
                        // not a readable zip.
                        using (var archive = System.IO.Compression.ZipFile.OpenRead(file))
                        {
                            var files = archive.Entries.ToList();

                            // The columns used here come from obj, keyed by form id, and not from
                            // importDict filled above.
                            List<Infos.ImportColumn> importColumns = obj.ImportColumns[form.FormId];
                            var column = importColumns.Where(x => x.FormPropertyId == formProps.FormPropertyId).FirstOrDefault();
                            if (column == null)
                                continue;
                            // Every row of the sheet is read for this column, so one zip entry
                            // must exist per row; a form property with no mapped column is
                            // skipped.
                            var fileNames = dt.AsEnumerable().Select(r => r.Field<string>(column.ColumnName)).ToList();
                            for (int i = 0; i < fileNames.Count; i++)
                            {
                                // Matching is by the entry's string form against the cell value,
                                // both trimmed, and is case sensitive; a row whose cell is null
                                // matches no entry and adds a row error.
                                var entry = files.Where(x => x.ToString().Trim() == fileNames[i]?.Trim()).FirstOrDefault();
                                // An entry's string form is its full path inside the archive, so
                                // an entry stored as "docs/a.pdf" does not match a cell holding
                                // "a.pdf". Only a missing match is an error, and one entry may
                                // satisfy several rows.
                                if (entry == null)
                                {
                                    // The message carries only the 1-based row index, so the same
                                    // row can be reported once per FileDragNDrop column.
                                    errors.Add("RowId " + (i + 1) + " - Invalid DocumentFile\n");
                                }
                            }
                        }
                    }
                }

            }

            if (errors.Count > 0)
                return ActionResponse.CreateErrorResponse("Error", errors);

            return ActionResponse.CreateSuccessResponse("Success");
        }

        /// <summary>
        /// Casts the object returned by ExportPortabilityProvider_old, which always builds a
        /// SelectResponse.
        /// </summary>
        public SelectResponse ExportProvider_old(SelectRequest request, long PortabilityProviderId)
        {
            return (SelectResponse)ExportPortabilityProvider_old(request, PortabilityProviderId);
        }

        /// <summary>
        /// Serializes the list from BuildProviderData_old and returns the XML text in the
        /// SelectResponse Result.
        /// </summary>
        public object ExportPortabilityProvider_old(SelectRequest request, long PortabilityProviderId)
        {
            var xmlDocumentWithoutEncoding = new List<Providers.PortabilityProvider>();
            xmlDocumentWithoutEncoding = BuildProviderData_old(request, PortabilityProviderId);

            string xmlDocument = "";
            
            // StringWriter reports UTF-16, so XmlSerializer writes encoding="utf-16" into the
            // declaration. The Replace below strips exactly that attribute and leaves a
            // declaration with only the version.
            using (var writer = new System.IO.StringWriter())
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Providers.PortabilityProvider>));
                serializer.Serialize(writer, xmlDocumentWithoutEncoding);
                xmlDocument = writer.ToString();
            }
            xmlDocument = xmlDocument.Replace(" encoding=\"utf-16\"", "");
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // LoadXml drops insignificant whitespace by default, so InnerXml returns the markup
            // without the serializer's indentation.
            doc.LoadXml(xmlDocument);
            var result = new SelectResponse();
            result.Result = doc.InnerXml;


            return result;
        }
        /// <summary>
        /// A PortabilityProviderId of 0 exports every provider from GetPortabilityProviders_old,
        /// and any other value exports only that one. References to forms, apps and the role
        /// setting go out as unique keys or names instead of numeric ids.
        /// </summary>
        public List<Providers.PortabilityProvider> BuildProviderData_old(SelectRequest request, long PortabilityProviderId)
        {
            var _formManager = Dependency.DependencyConfig.Resolve<IFormManager>();
            var portabilityProviders = new List<Providers.PortabilityProvider>();
            var portabilityInfo = new List<Ellano.Platform.Portability.Infos.PortabilityProvider>();
            if (PortabilityProviderId != 0)
            {
                var pInfo = GetPortabilityProvider_old(request, PortabilityProviderId);
                portabilityInfo.Add(pInfo.Result);
            }
            else
            {
               var pInfo = GetPortabilityProviders_old(request);

                portabilityInfo = pInfo.Result;
            }

            foreach (var provider in portabilityInfo)
            {
                var connectedForms = GetConnectedForms(request, provider.PortabilityProviderId);
                List<Providers.ConnectedForm> forms = new List<Providers.ConnectedForm>();
                foreach (var form in connectedForms.Result)
                {
                    // Each connected form is exported through the form manager and embedded whole,
                    // together with its unique key, name and Index.
                    var formJosn = _formManager.ExportForm(request, 0, "", Convert.ToInt64(form.FormId));

                    var connectedForm = new Providers.ConnectedForm
                    {
                        FormUniqueId = new UniqueKey(form.FormUniqueId),
                        FormName = form.FormName,
                        Index = form.Index,
                        Form = formJosn
                    };

                    forms.Add(connectedForm);
                }


                var importCols = GetImportColumns_old(request, provider.PortabilityProviderId);

                List<Providers.ImportColumn> importColumns = new List<Providers.ImportColumn>();
                // Import columns keep their column and property names and point to their form by
                // unique key instead of by id.
                foreach (var col in importCols.Result)
                {
                    var obj = new Providers.ImportColumn
                    {
                        ColumnName = col.ColumnName,
                        FormPropertyName = col.FormPropertyName,
                        FormUniqueId = new UniqueKey(col.FormUniqueId),
                        FormName = col.FormName,
                        CustomJson = col.CustomJson,
                        IsDefault = col.IsDefault,
                        DefaultValue = col.DefaultValue
                    };
                    importColumns.Add(obj);
                }

                var appMan = Dependency.DependencyConfig.Resolve<IAppManager>();
                // Both apps are looked up even when their id is 0. The results are read only for a
                // non-zero id, and a 0 id is written as a null key.
                var appInfo = appMan.GetInstalledApp(request, provider.AppId);
                var iappInfo = appMan.GetInstalledApp(request, provider.InstalledAppId);
                // A role setting with no matching permission becomes an empty string; otherwise
                // the permission's SystemName is exported.
                var appPermission = appMan.GetAppPermission(request, provider.RoleSetting);
                // ExecutionTypeId is cast directly to the ExecutionType enum, and VersionGuid is
                // carried over as RemoteId.
                var finalObj = new Providers.PortabilityProvider()
                {
                    UniqueId = new UniqueKey(provider.UniqueId),
                    PortabilityProviderName = provider.PortabilityProviderName,
                    AppUniqueId = provider.AppId != 0 ? new UniqueKey(appInfo.Result.UniqueId) : null,
                    RoleSetting = appPermission.Result != null ? appPermission.Result.SystemName : "",
                    ConnectedForms = forms,
                    ImportColumns = importColumns,
                    Description = provider.Description,
                    InstalledAppUniqueId = provider.InstalledAppId != 0 ? new UniqueKey(iappInfo.Result.UniqueId) : null,
                    ExecutionType = (ExecutionType)provider.ExecutionTypeId,
                    FlatTableName = provider.FlatTableName,
                    RemoteId = provider.VersionGuid
                    

                };
                portabilityProviders.Add(finalObj);
            }




            return portabilityProviders;
        }
        /// <summary>
        /// Reads a saved XML export from disk, deserializes it into the list shape that
        /// ExportPortabilityProvider_old writes, and returns the response of
        /// ImportPortabilityProvider_old unchanged.
        /// </summary>
        public ActionResponse<List<string>> ImportProvider_old(ActionRequest request, FileInfo FilePath)
        {
            var _fileHelper = Dependency.DependencyConfig.Resolve<Core.Helpers.IFileHelper>();
            var xmlDocumentWithoutEncoding = new List<Providers.PortabilityProvider>();
            var serializer = new System.Xml.Serialization.XmlSerializer(xmlDocumentWithoutEncoding.GetType());

            using (var reader = _fileHelper.GetStreamReader(FilePath.FullName))
            {
                // An empty file stops here with error code 1 before the serializer sees it.
                if (reader.BaseStream.Length > 0)
                    xmlDocumentWithoutEncoding = (List<Providers.PortabilityProvider>)serializer.Deserialize(reader);
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "Please try again");
            }

            return ImportPortabilityProvider_old(request, xmlDocumentWithoutEncoding);
        }
        /// <summary>
        /// Takes the export as uploaded bytes and first saves them for the caller's tenant as
        /// FileName + "." + FileType, so "providers" and "xml" give "providers.xml". The saved path
        /// is then read back.
        /// </summary>
        public ActionResponse<List<string>> ImportProvider_old(ActionRequest request, Ellano.Helpers.FileHelper.Requests.File FilePath)
        {

            var _fileHelper = Dependency.DependencyConfig.Resolve<Core.Helpers.IFileHelper>();
            var file = new Ellano.Core.Helpers.FileHelper.Object.File(FilePath.FileData, FilePath.FileName + "." + FilePath.FileType);
            var sPath = _fileHelper.SaveFile(file, request.Identity.TenantId);

            var xmlDocumentWithoutEncoding = new List<Providers.PortabilityProvider>();
            var serializer = new System.Xml.Serialization.XmlSerializer(xmlDocumentWithoutEncoding.GetType());
            // No length check happens here. Deserialize throws InvalidOperationException on empty
            // or malformed XML, and that exception leaves this method.
            using (var reader = _fileHelper.GetStreamReader(sPath))
            {
                xmlDocumentWithoutEncoding = (List<Providers.PortabilityProvider>)serializer.Deserialize(reader);
                reader.Close();
            }
            return ImportPortabilityProvider_old(request,xmlDocumentWithoutEncoding);    
        }
    }
}
