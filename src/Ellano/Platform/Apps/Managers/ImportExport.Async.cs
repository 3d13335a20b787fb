/*
 * Exports installed apps to one XML file each and imports apps back from such files, either a
 * single file or a batch listed in orderofapps.xml. Export keeps only latest versions, calls
 * ExportAppAsync for each app, saves the result under _files/documents/AppsXml/ for the request's
 * tenant, collects per-app errors and sends one summary notification. Batch import reads the order
 * file, sorts it by Index, imports each app inside a transaction through ImportAppAsync and
 * notifies after each app. The two API methods start their work with Task.Run and return at once,
 * so the outcome reaches the user only through notifyUserAsync.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using System.Xml.Serialization;
using System.Text.Json;
using File = Ellano.Core.Helpers.Files.Infos.File;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager
    {
        // User apps are saved with AppType External (AppManager.Apps.Async); the rest are system apps.
        public Task<ActionResponse> ExportExternalAppsAsync(ActionRequest request)
            => ExportAllAppsAsync(request, Exp.Eq(InstalledApp.Property.AppTypeId.ToString(), (int)AppType.External));

        /// <summary>
        /// Internal apps are those whose AppTypeId is not External, so this filter is the exact
        /// negation of the one used for external apps.
        /// </summary>
        public Task<ActionResponse> ExportInternalAppsAsync(ActionRequest request)
            => ExportAllAppsAsync(request, !Exp.Eq(InstalledApp.Property.AppTypeId.ToString(), (int)AppType.External));

        public async Task<ActionResponse> ExportAllAppsAsync(ActionRequest request, Exp appFilter = null)
        {
            List<string> errors = new List<string>();

            var srequest = SelectRequest.FromRequest(request);
            // With no appFilter, Exp.True leaves only the latest-version condition, so
            // ExportAllAppsAsync alone exports the latest version of every parent app the request
            // can select.
            srequest.Filter(Exp.Eq(InstalledApp.Property.IsLatestVersion.ToString(), true) & (appFilter ?? Exp.True));
            var appsList = await GetParentAppsAsync(srequest);
            var appExportPath = @"_files/documents/AppsXml/";

            foreach (var app in appsList.Result)
            {
                try
                {
                    // A result that is not a SelectResponse throws InvalidCastException here,
                    // which the catch below records against this app's title.
                    var appResponse = (SelectResponse)await ExportAppAsync(srequest, app.InstalledAppId, false);
                    if (appResponse.Status == ResponseStatus.Error)
                    {
                        errors.Add(app.AppTitle + " - " + appResponse.Message);
                        continue;
                    }

                    // All whitespace is stripped from the title to form the file name, so "My App"
                    // is saved as "MyApp.xml", and titles that differ only in spacing map to the
                    // same path.
                    var appTitle = new string(app.AppTitle.ToCharArray().Where(c => !Char.IsWhiteSpace(c)).ToArray());
                    // Path separators and ampersands would break the path, so they are swapped
                    // after whitespace removal: "A/B & C" becomes "A/B&C" and then "A^B_C".
                    if ((appTitle.Contains('/') || appTitle.Contains('\\')) || (appTitle.Contains('&')))
                        appTitle = appTitle.Replace('/', '^').Replace('\\', '`').Replace('&', '_');
                    var localPath = appExportPath + appTitle + ".xml";
                    Ellano.Core.Helpers.Files.Requests.File i = new Ellano.Core.Helpers.Files.Requests.File(string.Empty, string.Empty)
                    {
                        FilePath = localPath
                    };
                    i.Data = appResponse.Result;

                    // The file is written for the tenant of the select request, not a tenant taken
                    // from the app.
                    await this._fileHelper.SaveFileAsync(i, srequest.Identity.TenantId);
                }
                catch (Exception ex)
                {
                    // A failure is recorded against this app and the loop continues, so one bad
                    // app does not stop the rest from exporting.
                    errors.Add(app.AppTitle + " - " + ex.Message);
                }
            }
            var subject = string.Empty;
            var msg = string.Empty;
            if (errors.Count == 0)
            {
                subject = "Apps export process completed successfully";
                msg = "Success";


            }
            else
            {
                subject = "Apps export process completed with partial errors";
                msg = "Errors -" + string.Join("; \n", errors);

            }
            // Errors reach the user only through this notification, because the method below
            // returns a success response even when some apps failed.
            await notifyUserAsync(request, msg, subject);
            return ActionResponse.CreateSuccessResponse("Success");
        }

        [ActionMethod(ApiName = "Import All Apps",
        AppName = "platform",
        Description = "To Import All Apps Data",
        UniqueName = "ellano_platform_apps_importallapps",
        MethodName = "importallapps",
        ModuleName = "apps",
        PackageName = "ellano",
        EnableLog = true)]
        public ActionResponse ImportAllAppsApi(ActionRequest request, ExpandoObject obj)
        {
            // The task is not awaited, so the caller receives "Import Process Started" whatever
            // the import later does, and the result is reported only by notifications.
            var task = Task.Run(() => ImportAllAppsAsync(request, obj));
            return ActionResponse.CreateSuccessResponse("200", "Import Process Started");
        }

        public async Task<ActionResponse> ImportAllAppsAsync(ActionRequest request, ExpandoObject obj)
        {
            List<string> errors = new List<string>();
            IDictionary<string, dynamic> dict = obj;
            // obj must carry a "Path" key, otherwise the indexer throws; the value is used as a
            // prefix and joined directly to "orderofapps.xml" with no separator added.
            string exportFilePath = dict["Path"].ToString();

            List<ImportAppOrder> objList = new List<ImportAppOrder>();
            var msg = string.Empty;
            var subject = string.Empty;
            long startTime = 0, endTime = 0;
            var span = new TimeSpan();
            bool isFileExists = false;
            XmlSerializer serializer = new XmlSerializer(objList.GetType());

            // With no order file, nothing is imported and the run ends with an error notification
            // and an error response.
            isFileExists = await _fileHelper.IsFileExistsAsync(exportFilePath + "orderofapps.xml");
            if (!isFileExists)
            {

                subject = "App import process Failed !";
                msg = "Error !: - Order of apps file doesn't exists in specified path";

                await notifyUserAsync(request, msg, subject);

                return ActionResponse.CreateErrorResponse("Error", "Order of apps file doesn't exists in specified path");
            }
            try
            {
                using (var sr = await this._fileHelper.GetStreamReaderAsync(exportFilePath + "orderofapps.xml"))
                {
                    // An empty order file sets objList to null, so the loop is skipped, no errors
                    // are collected, and the run goes straight to the form role update and reports
                    // success with a zero duration.
                    if (sr.BaseStream.Length > 0)
                        objList = ((List<ImportAppOrder>)serializer.Deserialize(sr)).OrderBy(o => o.Index).ToList();
                    else
                        objList = null;
                }
            }
            catch (Exception)
            {
                throw;
            }
            if (objList != null && objList.Count > 0)
            {
                // Ticks are taken only around the loop, so span stays zero when the list is empty.
                startTime = DateTime.Now.Ticks;

                foreach (var _obj in objList)
                {
                    // Each app gets its own transaction; the StartedLocal checks make sure only a
                    // transaction begun here is committed or rolled back here.
                    using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                    {
                        try
                        {
                            File fileInfo = new File();
                            // Per-app files are looked up at Path plus two backslash characters
                            // plus AppName plus ".xml", since the verbatim string keeps both
                            // backslashes.
                            fileInfo.FilePath = exportFilePath + @"\\" + _obj.AppName + ".xml";
                            fileInfo.FullName = exportFilePath + @"\\" + _obj.AppName + ".xml";
                            fileInfo.FileName = _obj.AppName + ".xml";

                            isFileExists = await _fileHelper.IsFileExistsAsync(fileInfo.FilePath);
                            if (!isFileExists)
                            {
                                subject = _obj.AppName + "App Import Failed !";
                                msg = "Error !: - " + fileInfo.FileName + " file doesn't exists in specified path";
                                errors.Add(_obj.AppName + ": - " + fileInfo.FileName + " file doesn't exists in specified path");

                                // A missing app file is rolled back and skipped; continue bypasses
                                // the per-app notification, so this error appears only in the
                                // final summary.
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                continue;
                            }
                            var importresult = await ImportAppAsync(request, fileInfo);
                            // The commit happens before the status is checked, so work done by an
                            // import that returns Error or Partial is still committed.
                            if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                            if (importresult.Status == ResponseStatus.Error)
                            {
                                subject = _obj.AppName + "App Import Failed !";
                                msg = "Error !: -" + importresult.Message;
                                errors.Add(_obj.AppName + ": - " + importresult.Message);
                            }
                            else if (importresult.Status == ResponseStatus.Partial)
                            {
                                // For a Partial status, Result holds the list of error strings,
                                // which are joined into the message.
                                var errorString = string.Join("; \n", importresult.Result);
                                msg = "Errors : - " + errorString;
                                subject = _obj.AppName + " - App imported with partial errors!";
                                errors.Add(_obj.AppName + ": - " + errorString);
                            }
                            else
                            {
                                msg = _obj.AppName + " - App imported successfully";
                                subject = _obj.AppName + " - App imported successfully";
                            }

                            await notifyUserAsync(request, msg, subject);
                        }
                        catch (Exception ex)
                        {
                            // An exception rolls back the local transaction and is recorded, and
                            // the loop moves on to the next app.
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            errors.Add(_obj.AppName + " - " + ex.Message);
                            subject = _obj.AppName + "App Import Failed !";
                            msg = "Error !: -" + ex.Message;

                            await notifyUserAsync(request, msg, subject);
                        }
                    }
                }
                endTime = DateTime.Now.Ticks;
                span = new TimeSpan(endTime - startTime);

            }
            // Partial imports add to errors too, so the form role update runs only when every app
            // in the list imported without any error.
            if (errors.Count == 0)
            {
                //Updating the Form Roles
                var updarteFormRoleProc = await FormRoleUpdateProcedureAsync(request);
                if (updarteFormRoleProc.Status == ResponseStatus.Error)
                {
                    subject = "FormRole Updation Failed";
                    msg = "Error !: -" + updarteFormRoleProc.Message;
                    await notifyUserAsync(request, msg, subject);
                    return ActionResponse.CreateErrorResponse("Error", updarteFormRoleProc.Message);
                }

                subject = "Apps import process completed successfully";
                msg = "Apps import process completed successfully in -" + span.ToString();


                await notifyUserAsync(request, msg, subject);
                return ActionResponse.CreateSuccessResponse("Success");

            }
            else
            {
                var errString = string.Join(";", errors);
                subject = "Apps import process completed with partial errors in - " + span.ToString();
                msg = "Errors !: -" + errString;


                await notifyUserAsync(request, msg, subject);
                // The collected error list is returned as the result of a "417" error response.
                return ActionResponse.CreateErrorResponse("417", errors);
            }
        }

        [ActionMethod(ApiName = "Import App",
ModuleName = "apps",
PackageName = "ellano",
AppName = "platform",
MethodName = "importapp",
Description = "To Create App using Export Data",
UniqueName = "ellano_navigation_apps_importapp",
EnableLog = true)]
        public ActionResponse<List<string>> ImportAppApiAsync(ActionRequest request, File FilePath)
        {
            // As with the batch API, the import runs unawaited and this response is sent before
            // any work is done.
            var task = Task.Run(() => _ImportAppAsync(request, FilePath));
            return new ActionResponse<List<string>>
            {
                Status = ResponseStatus.Success,
                Message = "Import Process intiated , You will receive a notification after completion of the process"
            };
        }

        private async Task<ActionResponse> _ImportAppAsync(ActionRequest request, File FilePath)
        {
            var subject = string.Empty;
            var message = string.Empty;
            var response = new ActionResponse<List<string>>();
            var appTitle = string.Empty;

            long startTime = DateTime.Now.Ticks, endTime = 0;
            var span = TimeSpan.Zero;
            try
            {
                // The title comes from the file name with FileType removed, so "Sales.xml" with
                // FileType ".xml" gives "Sales".
                appTitle = FilePath.FileName.Replace(FilePath.FileType, "");
                if (FilePath.FileName.Contains("("))
                {
                    // A name with a bracket keeps only the text before it, without spaces: "Sales
                    // (2).xml" gives "Sales " and then "Sales".
                    appTitle = FilePath.FileName.Remove(FilePath.FileName.IndexOf("(")).Replace(" ", "");
                }
                response = await ImportAppAsync(request, FilePath);
                endTime = DateTime.Now.Ticks;
                span = new TimeSpan(endTime - startTime);

                if (response.Status == ResponseStatus.Error)
                {
                    subject = appTitle + " - App Import Failed !";
                    message = "Error !: - " + response.Message;
                }
                else if (response.Status == ResponseStatus.Partial)
                {
                    var errorString = string.Join("; \n", response.Result);
                    message = "Errors : - " + errorString;
                    subject = appTitle + " - App imported with partial errors ! in - " + span.ToString();

                }
                else
                {
                    subject = appTitle + " - App Imported successfully in - " + span.ToString();
                    message = "Success : - " + response.Message;
                }
            }
            catch (Exception ex)
            {
                subject = appTitle + " - App Import Failed !";
                // Exceptions are reported to the user with both the message and the stack trace.
                message = "Exception !: - " + ex.Message + "\n" + ex.StackTrace;
            }

            await notifyUserAsync(request, message, subject);

            // This response does not reflect the import result, which was reported only through
            // the notification above.
            return new ActionResponse()
            {
                Status = ResponseStatus.Success,
                Message = "Import Process completed successfully"
            };
        }

        public async Task<ActionResponse<List<string>>> ImportAppAsync(ActionRequest request, File FilePath)
        {
            List<App> objList = new List<App>();
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            // The file is read from FullName; FilePath and FileName are not used for reading.
            using (var sr = await this._fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                // An empty file is rejected with error code "1" before the XML is deserialized.
                if (sr.BaseStream.Length > 0)
                    objList = (List<App>)serializer.Deserialize(sr);
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "Please try again");
            }

            // The deserialized list of App objects is handed to the overload that performs the
            // import, and its response is returned unchanged.
            return await ImportAppAsync(request, false, objList);
        }



    }
}
