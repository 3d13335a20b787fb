/*
 * Exports and imports a question-and-answer record with its one linked widget, portlet or report,
 * as XML text. Export looks up the record by definition id, copies its fields into a serializable
 * provider object, exports the linked item through the layout, portlet or report manager, and then
 * serializes the whole object. Import runs in the background: it reads an uploaded file,
 * deserializes it into that same provider object, imports the linked item, and saves the record
 * through a dynamic form. The import's steps share one request transaction.
 */
using System;
using System.IO;
using System.Xml;
using System.Dynamic;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.QandA.Infos;
using Ellano.Platform.QandA.Requests;
using Ellano.Platform.QandA.Managers;
using Ellano.Platform.QandA.Providers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Analytics.Managers;

namespace Ellano.Platform.QandA.Managers
{
    // Category : Manager
    // Module : qanda
    // File Type : Async Manager

    internal class QandAManager : Platform.Managers.BaseManager_Ext, IQandAManager
    {
        #region QAndA Data

        /// <summary>
        /// Get QAndA By definition id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DefinitionId"></param>
        /// <returns> SelectResponse </returns>

        public async Task<SelectResponse<Platform.QandA.Infos.QandA>> GetQAndAAsync(SelectRequest request, long DefinitionId)
        {
            // Starts from whatever filter the caller already set and ANDs an equality on
            // DefinitionId onto it, so existing conditions narrow the match rather than being
            // replaced.
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.QandA.Property.DefinitionId.ToString(), DefinitionId);
            // The combined filter is written back onto the same request object that GetSingleAsync
            // then reads.
            request.Filter(filter);
            return await GetSingleAsync<Platform.QandA.Infos.QandA>(request);
        }

        /// <summary>
        /// Get QAndA By Question name
        /// </summary>
        /// <param name="request"></param>
        /// <param name="QuestionName"></param>
        /// <returns> SelectResponse </returns>

        public async Task<SelectResponse<Platform.QandA.Infos.QandA>> GetQAndAByNameAsync(SelectRequest request, string QuestionName)
        {
            // Same pattern as GetQAndAAsync, but it matches on QuestionName. The import path uses
            // this to find an existing record with the same name.
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.QandA.Property.QuestionName.ToString(), QuestionName);
            request.Filter(filter);
            return await GetSingleAsync<Platform.QandA.Infos.QandA>(request);
        }

        #endregion QAndA

        #region Export_OR_Import_RequiredDataFunctions

        /// <summary>
        /// Export data using DefinitionId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DefinitionId"></param>
        /// <returns> SelectResponse </returns>

        [DataSources.Attributes.SelectMethod(ApiName = "Export QandA", AppName = "platform", UniqueName = "ellano_platform_apps_exportqanda", MethodName = "exportqanda", ModuleName = "qanda", PackageName = "ellano", Description = "To Export QandA Data", ParamName1 = "definitionid")]
        public async Task<SelectResponse> ExportQAndAAsync(SelectRequest request, long DefinitionId)
        {
            // The build step does the lookup and the export of the linked item; this method only
            // turns its result into XML text.
            var response = await BuildQAndARequestAsync(request, DefinitionId);
            // A null Result means the record was missing or the linked item failed to export. Its
            // message is passed on in a Failure response.
            if (response.Result != null)
            {
                string xmlData = "";
                using (var stringWriter = new StringWriter())
                {
                    // The serializer is built for the provider type, not the stored info type.
                    // Only the fields copied into that object appear in the XML.
                    var serializer = new XmlSerializer(typeof(Providers.QandA));
                    serializer.Serialize(stringWriter, response.Result);
                    xmlData = stringWriter.ToString();
                }

                // A StringWriter reports UTF-16, so the XML declaration says encoding="utf-16".
                // Removing that attribute leaves the returned text with no encoding label.
                xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");

                // Loading the text into an XmlDocument makes it pass an XML parse. InnerXml then
                // returns the markup as one string.
                var xml = new XmlDocument();
                xml.LoadXml(xmlData);

                return new SelectResponse
                {
                    Result = xml.InnerXml,
                    Message = response.Message,
                    Status = response.Status
                };
            }
            else
            {
                return new SelectResponse()
                {
                    Status = ResponseStatus.Failure,
                    Message = response.Message
                };
            }
        }

        /// <summary>
        /// Build Export QandA Data
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="DefinitionId"></param>
        /// <returns>SelectResponse<Providers.QandA></returns>
        public async Task<SelectResponse<Providers.QandA>> BuildQAndARequestAsync(SelectRequest srequest, long DefinitionId)
        {
            // The three managers are resolved from the dependency container on each call instead
            // of being held as fields.
            var _reportmanager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();
            var _portletmanager = Ellano.Dependency.DependencyConfig.Resolve<IPortletManager>();
            var _layoutmanager = Ellano.Dependency.DependencyConfig.Resolve<ILayoutManager>();

            // Get QandA Data

            var qanda_info = await GetQAndAAsync(srequest, DefinitionId);

            // if qandainfo is null
            if (qanda_info.Result == null) { return SelectResponse<Providers.QandA>.CreateErrorResponse("404", "Q And A not found"); }

            // Build Providers.QandA

            Providers.QandA qandadata = new Providers.QandA()
            {
                DefinitionId = qanda_info.Result.Definitionid,
                WidgetId = qanda_info.Result.WidgetId,
                QuestionName = qanda_info.Result.QuestionName,
                ReportId = qanda_info.Result.ReportId,
                Visualization = qanda_info.Result.Visualization,
            };

            // build modules info
            dynamic info = new Data.SelectResponse();
            // Only one linked item is exported, checked in the order widget, portlet, report. For
            // example, with WidgetId 5 and ReportId 9 only the widget is exported, though ReportId
            // 9 is still copied into qandadata.
            if (qanda_info.Result.WidgetId != 0)
            {
                info = await _layoutmanager.ExportWidgetsAsync(srequest, qanda_info.Result.WidgetId);
                qandadata.Widget = info.Result;
            }
            else if (qanda_info.Result.PortletId != 0)
            {
                // A portlet is exported from its fetched info, not from its id. If no portlet is
                // found, info keeps its initial empty SelectResponse.
                var portletInfo = await _portletmanager.GetPortletAsync(srequest, qanda_info.Result.PortletId);
                if (portletInfo.Result != null)
                {
                    info = await _portletmanager.ExportPortletAsync(srequest, portletInfo.Result);
                    qandadata.Portlets = info.Result;
                }
            }
            else if (qanda_info.Result.ReportId != 0)
            {
                // The empty string is passed as the third argument to ExportReportAsync.
                info = await _reportmanager.ExportReportAsync(srequest, qanda_info.Result.ReportId, "");
                qandadata.Report = info.Result;
            }
            // This is an error only when the status is Failure or Error and no result came back. A
            // failed status that still carries a Result counts as success.
            if ((info.Status == ResponseStatus.Failure || info.Status == ResponseStatus.Error) && info.Result == null)
            {
                // The message names the question so the failing record can be found.
                return SelectResponse<Providers.QandA>.CreateErrorResponse("404", "Error while exporting : " + info.Message + " in QandA (" + qanda_info.Result.QuestionName + ")");
            }
            else
            {
                return SelectResponse<Providers.QandA>.CreateSuccessResponse("200", qandadata);
            }

        }

        /// <summary>
        /// To Import Q And A by uploaded file
        /// </summary>
        /// 
        /// 
        /// <param name="FilePath"></param>
        /// <param name="request"></param>  
        ///  
        /// <returns> File Parse Data As ActionResponse</returns>

        [DataSources.Attributes.ActionMethod(ApiName = "Import QandA", AppName = "platform", UniqueName = "ellano_navigation_apps_importqanda", MethodName = "importqanda", ModuleName = "qanda", PackageName = "ellano", Description = "to create qanda using export data")]
        public ActionResponse<string> ImportQandAApiAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            // The import task is started on the thread pool and not awaited or stored. Its
            // ActionResponse, and any exception it throws, never reach this caller, which always
            // gets Success at once.
            Task.Run(() => ImportQandAAsync(request, FilePath));
            return new ActionResponse<string>()
            {
                Status = ResponseStatus.Success,
                Message = "Import Process intiated , You will receive a notification after completion of the process"
            };
        }
        /// <summary>
        ///  Import Q And A 
        /// </summary>
        /// <param name="request"></param>  
        /// <param name="FilePath"></param>
        /// <returns> File Parse Data As ActionResponse</returns>

        public async Task<ActionResponse> ImportQandAAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            // The subject and message are filled in step by step and combined in the returned
            // message when the import does not succeed.
            string subject = string.Empty;
            string message = string.Empty;

            var response = new ActionResponse<string>();

            string questionName = string.Empty;

            // Wall-clock ticks are taken at the start and compared after the file is processed, to
            // report how long the import took.
            long startTime = DateTime.Now.Ticks;
            long endTime = 0;
            TimeSpan span = TimeSpan.Zero;
            var status = Data.ResponseStatus.Success;
            try
            {
                // The question name comes from the file name with the file-type text removed. For
                // example, "Sales Q.xml" with FileType ".xml" gives "Sales Q".
                questionName = FilePath.FileName.Replace(FilePath.FileType, "");

                if (FilePath.FileName.Contains("("))
                {
                    // When the name has a bracket, everything from the first "(" on is cut and the
                    // spaces are removed. For example, "Sales Q (2).xml" gives "SalesQ". This name
                    // is used only in the result text.
                    questionName = FilePath.FileName.Remove(FilePath.FileName.IndexOf("(")).Replace(" ", "");
                }

                var obj = new Ellano.Platform.QandA.Providers.QandA();
                var _fileHelper = Ellano.Dependency.DependencyConfig.Resolve<IFileHelper>();
                // The serializer uses the same provider type that export writes, so a file
                // produced by ExportQAndAAsync can be read back here.
                XmlSerializer serializer = new XmlSerializer(obj.GetType());

                using (StreamReader sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
                {
                    // An empty stream is not deserialized. Only the subject and message are set,
                    // and response stays the default ActionResponse created above.
                    if (sr.BaseStream.Length > 0)
                    {
                        obj = (Ellano.Platform.QandA.Providers.QandA)serializer.Deserialize(sr);

                        if (obj != null) response = await BuildImportQandAAsync(request, obj);
                        else
                        {
                            subject = questionName + " -  Import Failed !";
                            message = "Error !: - Deserialization Failed";
                        }
                    }
                    else
                    {
                        subject = questionName + " -  Import Failed !";
                        message = "Error !: - Please try again";
                    }
                }

                // The span covers reading the file plus the whole import and save.
                endTime = DateTime.Now.Ticks;
                span = TimeSpan.FromTicks(endTime - startTime);

                // Failure and Error are reported differently. Error gets a subject saying it was
                // imported with partial errors, plus the timing.
                if (response.Status == ResponseStatus.Failure)
                {
                    status = Data.ResponseStatus.Failure;
                    subject = questionName + " -  Import Failed !";
                    message = "Error !: - " + response.Message;
                }
                else if (response.Status == ResponseStatus.Error)
                {
                    status = Data.ResponseStatus.Error;
                    // The array holds only response.Result, so the join returns that one string
                    // unchanged.
                    string errorString = string.Join("; \n", new string[] { response.Result });
                    message = "Errors : - " + errorString;
                    subject = questionName + " -  imported with partial errors ! in - " + span.ToString();
                }
                else
                {
                    subject = questionName + " -  Imported successfully in - " + span.ToString();
                    message = "Success : - " + response.Message;
                }
            }
            catch (Exception ex)
            {
                status = Data.ResponseStatus.Failure;
                subject = questionName + " -  Import Failed !";
                message = "Exception !: - " + ex.Message + "\n" + ex.StackTrace;
            }
            // On success only a fixed completion text is returned. Otherwise the subject and
            // detail are joined with a newline.
            return new ActionResponse()
            {
                Status = status,
                Message = status == Data.ResponseStatus.Success ? "Import Process completed successfully" : subject + "\n" + message
            };
        }

        /// <summary>
        /// Build object as q and a 
        /// </summary>
        /// <param name="request"></param>  
        /// <param name="obj"></param>  
        /// <returns>ActionResponse</returns>
        public async Task<ActionResponse<string>> BuildImportQandAAsync(ActionRequest request, Ellano.Platform.QandA.Providers.QandA obj)
        {
            List<string> errorlog = new List<string>();
            string errorsdata = "";
            // All steps here share one transaction, so a failed import or save can undo the rows
            // written by the other step. Commit or rollback runs only when this scope's
            // StartedLocal is set.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var _layoutmanager = Dependency.DependencyConfig.Resolve<ILayoutManager>();
                var _portletmanager = Dependency.DependencyConfig.Resolve<IPortletManager>();
                var _reportManager = Dependency.DependencyConfig.Resolve<IReportManager>();

                var srequest = SelectRequest.FromRequest(request);

                long DefinitionId = 0;
                string questionname = obj.QuestionName.Replace(" ", "");

                // The match uses the name exactly as stored in the file, with its spaces. If a
                // record matches, its DefinitionId goes into the save request; otherwise 0 is
                // sent.
                SelectResponse<Platform.QandA.Infos.QandA> QandAdatainfo = await GetQAndAByNameAsync(srequest, obj.QuestionName);

                if (QandAdatainfo.Result != null)
                {
                    DefinitionId = QandAdatainfo.Result.Definitionid;
                }
                //SaveQandA

                var qandaReq = new Platform.QandA.Requests.QandA()
                {
                    QuestionName = obj.QuestionName,
                    DefinitionId = DefinitionId,
                    Visualization = obj.Visualization
                };

                var report = obj.Report;
                var widget = obj.Widget;

                var portlets = obj.Portlets;

                dynamic importResult = new ActionResponse();
                string ErrorType = "";
                string ErrorName = "";
                // As in export, only one linked item is imported, checked in the order widget,
                // portlet, report.
                if (widget != null)
                {
                    // The widget is imported as a non-duplicate with empty app, permission and
                    // role lists, and marked as coming from a widget import.
                    Platform.Themes.Requests.WidgetImport widgetReq = new Themes.Requests.WidgetImport()
                    {
                        WidgetObj = obj.Widget,
                        IsDuplicate = false,
                        AppInfos = new List<Ellano.Platform.Apps.Infos.InstalledApp>(),
                        AppPermissionInfos = new List<Ellano.Platform.Apps.Infos.AppPermission>(),
                        RoleInfos = new List<Membership.Infos.Role>(),
                        IsFromWidgetImport = true,

                    };
                    importResult = await _layoutmanager.ImportWidgetAsync(request, widgetReq);
                    // After the import, the widget is fetched again by its static unique key to
                    // get its id. If it is not found, 0 is linked.
                    var WidgetUniqueid = widgetReq.WidgetObj.UniqueKey.StaticKey;

                    var WidgetInfo = await _layoutmanager.GetWidgetAsync(srequest, WidgetUniqueid);
                    qandaReq.WidgetId = WidgetInfo.Result?.WidgetId ?? 0;

                    ErrorType = "Widget";
                    ErrorName = WidgetInfo.Result?.WidgetName;
                }
                else if (portlets != null)
                {
                    // The portlet is found again by name after the import. If it is missing,
                    // PortletId stays 0.
                    importResult = await _portletmanager.ImportPortletAsync(request, portlets, 0, false);

                    var Portletinfo = await _portletmanager.GetPortletAsync(srequest, obj.Portlets.PortletName);
                    qandaReq.PortletId = Portletinfo.Result?.PortletId ?? 0;

                    ErrorType = "Portlet";
                    ErrorName = Portletinfo.Result?.PortletName;
                }
                else if (report != null)
                {
                    importResult = await _reportManager.ImportReportAsync(request, obj.Report, false);

                    // The report is found again by its UniqueId from the file, and its ReportId is
                    // linked.
                    var reportdata = await _reportManager.GetReportAsync(srequest, obj.Report.UniqueId);
                    qandaReq.ReportId = reportdata.Result?.ReportId ?? 0;

                    ErrorType = "Report";
                    ErrorName = reportdata.Result?.ReportName;
                }

                //Save Q AND A
                var qanda_res = await SaveQAndADataAsync(request, qandaReq);

                //check import result
                if (importResult.Status != ResponseStatus.Success)
                {
                    // Rollback is skipped when an outer caller started the transaction, leaving
                    // that caller to decide.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<string>.CreateErrorResponse("1", importResult.Message + " - While importing " + ErrorName + " " + ErrorType);
                }

                // A failed save is reported with the question name, so the message says which
                // record could not be stored.
                if (qanda_res.Status != ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<string>.CreateErrorResponse("1", qanda_res.Message + " - While saving " + obj.QuestionName);
                }


                //response
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                // The success message goes in Result. Status is left at the default ActionResponse
                // value, which ImportQandAAsync then checks.
                var response = new ActionResponse<string>();
                response.Result = obj.QuestionName + " - Q & A Imported succesfully";
                return response;
            }

        }

        /// <summary>
        /// Saves the record as a submission to a fixed dynamic form instead of writing a table
        /// directly, inside the caller's transaction when one is already open.
        /// </summary>
        public async Task<ActionResponse<Platform.QandA.Infos.QandA>> SaveQAndADataAsync(ActionRequest request, Platform.QandA.Requests.QandA QandA)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                SelectResponse<Platform.QandA.Infos.QandA> result = new SelectResponse<Platform.QandA.Infos.QandA>();

                var _formManager = Dependency.DependencyConfig.Resolve<IFormManager>();
                // This fixed unique id selects the form whose fields match the keys added below.
                // If it is not found, the save stops with an error.
                var FormUniqueId = "QAndA_App_6863b317-e531-440b-95ec-2fbaca83b59b_BothForm";

                var formInfo = await _formManager.GetFormAsync(srequest, FormUniqueId);

                if (formInfo.Result == null)
                {
                    return ActionResponse<Platform.QandA.Infos.QandA>.CreateErrorResponse("1", "QAndA Form not found");
                }

                // The expando is filled through its dictionary view. The lowercase keys are the
                // form's field names, and the form manager reads them as columns.
                IDictionary<string, dynamic> expando = new ExpandoObject();
                expando.Add("definitionid", QandA.DefinitionId);
                expando.Add("reportid", QandA.ReportId);
                expando.Add("widgetid", QandA.WidgetId);
                expando.Add("portletid", QandA.PortletId);
                expando.Add("questionname", QandA.QuestionName);
                expando.Add("visualization", QandA.Visualization);

                // Every field is sent, including ids left at 0 for the linked item types that were
                // not used.
                var res = await _formManager.SaveDynFormAsync(request, formInfo.Result.FormId, expando as ExpandoObject);

                // Only Failure is treated as an error here. Any other status goes on to commit and
                // report success.
                if (res.Status == ResponseStatus.Failure)
                {
                    return ActionResponse<Platform.QandA.Infos.QandA>.CreateErrorResponse("1", res.Message);
                }

                // Commit happens only if this method began the transaction. Inside
                // BuildImportQandAAsync, the outer scope commits instead.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                // The returned data is result.Result from the SelectResponse created at the start
                // of this method, not the record that SaveDynFormAsync stored.
                return ActionResponse<Platform.QandA.Infos.QandA>.CreateSuccessResponse("QandA Saved Successfully.", result.Result);
            }

        }

        #endregion Export_OR_Import_RequiredDataFunctions

    }
}
