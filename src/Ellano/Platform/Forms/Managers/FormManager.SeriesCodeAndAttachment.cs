/*
 * Two form-saving helpers. UserGenerateSeriesCode looks up the series and the document property,
 * and unless the series is set to manual numbering it asks the series manager for the next code
 * and stores it in the parameters under the series column. SaveFormAttachment reads the window's
 * document properties that have advcontrol 3 and builds one file record for each. For each record
 * it decodes the base64 control data into a PDF under the app's document folder, then saves the
 * file and a matching document. Both methods resolve their managers through DependencyConfig on
 * every call and share no state.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Files;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Files.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Series.Managers;
using Ellano.Platform.Series.Requests;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Returns parameters, with the series code added when one is generated. It returns an
        /// error response only when code generation reports an error.
        /// </summary>
        private async Task<ActionResponse<Dictionary<string, object>>> UserGenerateSeriesCode(SelectRequest srequest,
                                                                                              long DocPropertyId, dynamic DynamicValue, Dictionary<string, object> parameters,
                                                                                              FormSaveObject FormInfo)
        {
            ActionRequest request = ActionRequest.FromRequest(srequest);

            SeriesSetting seriesSetting = FormInfo.SeriesSettings;

            // The doc property name wins when it is non-empty; otherwise the lowercased form
            // property name is used, so a null DocPropertyName with FormPropertyName "InvoiceNo"
            // gives the column "invoiceno".
            string SeriesColumnName = seriesSetting.DocPropertyName == "" || seriesSetting.DocPropertyName == null
                ? seriesSetting.FormPropertyName.ToLower() : seriesSetting.DocPropertyName;

            // DynamicValue carries the series id, and Convert.ToInt64 throws if it is not numeric.
            var SeriesId = Convert.ToInt64(DynamicValue);

            ISeriesManager SeriesManager = DependencyConfig.Resolve<ISeriesManager>();
            IDocTypeManager DocTypeManager = DependencyConfig.Resolve<IDocTypeManager>();

            var doctType = await DocTypeManager.GetDocPropertyByDocProperyIdAsync(srequest, DocPropertyId);
            var getSeries = await SeriesManager.GetSeriesAsync(srequest, SeriesId);

            bool ManualNumbering = false;

            // When the series is not found, ManualNumbering stays false, so a code is still
            // generated.
            if (getSeries.Result != null)
            {
                ManualNumbering = getSeries.Result.ManualNumbering;
            }

            if (ManualNumbering == false)
            {
                // generate series code
                var generateSeriesRequest = new GenerateSeries();

                generateSeriesRequest.SeriesId = SeriesId;
                generateSeriesRequest.TransactionDate = DateTime.Now;
                // The table comes from the doc property lookup, whose Result is used without a
                // null check.
                generateSeriesRequest.TableName = doctType.Result.DocTypeTableName;
                generateSeriesRequest.SeriesColumnName = SeriesColumnName;

                var generatedSeries = await SeriesManager.GenerateSeriesCodeAsync(request, generateSeriesRequest);

                if (generatedSeries.Status == ResponseStatus.Error)
                {
                    return ActionResponse<Dictionary<string, object>>.CreateErrorResponse("error", generatedSeries.Message.ToString());
                }

                string SeriesCode = generatedSeries.Result.SeriesCode;

                // An empty code leaves parameters untouched; otherwise an existing key is
                // overwritten and a missing one is added.
                if (!string.IsNullOrEmpty(SeriesCode))
                {
                    if (parameters.ContainsKey(SeriesColumnName)) parameters[SeriesColumnName] = SeriesCode;
                    else parameters.Add(SeriesColumnName, SeriesCode);
                }
            }

            // Under manual numbering the same parameters come back unchanged as a success.
            return ActionResponse<Dictionary<string, object>>.CreateSuccessResponse("success", parameters);
        }

        /// <summary>
        /// Writes controlData once for every matching property of the window and returns the FileId
        /// of the first saved file when controlProp reads "signature", otherwise 0.
        /// </summary>
        private async Task<long> SaveFormAttachment(ActionRequest request, object controlProp, string controlData, long installedAppId, long refid)
        {
            IFileManager FileManager = DependencyConfig.Resolve<IFileManager>();
            Ellano.Platform.Data.ISelectManager SelectManager = DependencyConfig.Resolve<Ellano.Platform.Data.ISelectManager>();

            SelectRequest srequest = SelectRequest.FromRequest(request);
            // The query selects docprop rows keyed by propid where window equals refid and
            // advcontrol equals 3, and both filters must match.
            srequest.KeyColumn = "propid";
            srequest.TableName = "docprop";
            srequest.RelationalFilters = new List<RelationalFilter> { new RelationalFilter { ColumnName = "window", Filter = FilterScheme.EqualTo, Value = refid },
                                                                      new RelationalFilter { ColumnName = "advcontrol", Filter = FilterScheme.EqualTo, Value = 3 }};
            srequest.RelationalFilterCondition = "AND";

            var propSettings = await SelectManager.SelectAsync<List<Infos.PropertySetting>>(srequest) ?? new();

            List<Ellano.Platform.Files.Requests.File> files = new();

            foreach (var prop in propSettings.Result)
            {
                // propId stays null when no value matches, and the file's distkey is then null.
                dynamic propId = null;

                // A dictionary supplies one id per property name. A scalar controlProp is used
                // only for a property named "1".
                if (controlProp is IDictionary<string, object> dictionaryPropsEvent)
                {
                    if (dictionaryPropsEvent.ContainsKey(prop.PropertyName))
                        propId = Convert.ToInt64(dictionaryPropsEvent[prop.PropertyName.ToString()]);
                }
                else
                {
                    if (prop.PropertyName.ToLower() == "1")
                        propId = Convert.ToInt64(controlProp);
                }

                Ellano.Platform.Files.Requests.File file = new()
                {
                    @ref = refid,
                    distkey = propId,
                    storagetype = (char)DiskFileType.LegacyFormUpload,
                    categ = 0,
                    rev = 1
                };

                // Size and mime type are set for a non-empty controlProp. The filename is left
                // empty so that a name is chosen in the loop below.
                if (controlProp != null && !string.IsNullOrEmpty(controlProp.ToString()))
                {
                    file.size = controlData?.Length ?? 0;
                    file.mimetype = "application/pdf";
                    file.filename = string.Empty;
                }

                files.Add(file);
            }

            string newName = string.Empty;
            dynamic FormSignature = null;

            foreach (Ellano.Platform.Files.Requests.File file in files)
            {
                var resDocument = await FileManager.GetDocumentByDistKeyAsync(srequest, file.distkey);

                // The ref and distkey are joined with no separator, so ref 12 and distkey 5 give
                // the folder "125".
                string id = file.@ref.ToString() + file.distkey.ToString();
                string folderPath = Path.Combine(Ellano.Utility.Helpers.Converter.Root, installedAppId + "/document/" + id + "/pdf/");
                string filePath;

                // An existing document keeps its stored docupload name, so its file is rewritten
                // in place. A new one gets a fresh GUID-based .pdf name.
                if (resDocument.Result != default)
                {
                    Directory.CreateDirectory(folderPath);
                    filePath = folderPath + resDocument.Result.docupload;

                    if (string.IsNullOrEmpty(file.filename))
                    {
                        file.filename = resDocument.Result.docupload;
                        file.name = resDocument.Result.docupload;
                    }
                }
                else
                {
                    Directory.CreateDirectory(folderPath);
                    newName = Guid.NewGuid().ToString() + ".pdf";
                    filePath = folderPath + @"\" + newName;
                    file.filename = newName;
                    file.name = newName;
                }

                long byteSize = 0;

                // Only a named file is written. Otherwise byteSize stays 0 and the document is
                // saved with size 0.
                if (file.filename != "" && file.filename != null)
                {
                    byte[] byteArray = null;
                    // Every file in the list receives the same bytes decoded from controlData.
                    byteArray = Base64.TobyteArray(controlData);

                    // FileMode.Create truncates any existing file at this path before writing.
                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        var writer = new BinaryWriter(stream);
                        writer.Write(byteArray);
                    }
                    var fileInfo = new FileInfo(filePath);
                    byteSize = fileInfo.Length;
                    file.size = byteSize;
                }

                // The indexer replaces any earlier "files" entry, so this can run once per file
                // without error.
                request.Parameters["files"] = files;

                var fileReq = IRequest.Create<Ellano.Platform.Files.Requests.File>(request);
                // FileId is copied from the file record, so it is null unless the record already
                // carries one.
                fileReq.FileId = (long?)file.FileId;
                var fileObj = await FileManager.SaveFileAsync(fileReq);

                // A document is saved only after its file saves successfully. The document save
                // result is not checked.
                if (fileObj.Status == ResponseStatus.Success)
                {
                    var reqDocument = IRequest.Create<Ellano.Platform.Files.Requests.Document>(request);
                    reqDocument.DeleteLocalFile = true;
                    reqDocument.DocumentId = file.@ref;
                    reqDocument.InstalledAppId = installedAppId;
                    reqDocument.LocalUrl = Ellano.Utility.Helpers.Converter.Root + installedAppId + "/document";
                    reqDocument.MimeType = "application/pdf";
                    reqDocument.Size = byteSize;
                    reqDocument.UploadFilename = file.filename;
                    reqDocument.DocTypeCode = null;
                    reqDocument.DocRef = refid;
                    reqDocument.CloudConceptId = null;
                    reqDocument.Name = file.filename;
                    reqDocument.UploadContentType = "text/plain|";
                    reqDocument.Extension = ".pdf";

                    var saveDoc = await FileManager.SaveDocumentAsync(reqDocument);

                    // Only the first successful save is kept, and only when controlProp's text is
                    // "signature" in any letter case.
                    if (FormSignature == null && controlProp.ToString().ToLower() == "signature")
                    {
                        FormSignature = fileObj["FileId"];
                    }
                }
            }

            // When no signature id was captured, the result is 0.
            return FormSignature ?? 0L;
        }
    }
}
