/*
 * Looks up an event template by name and, if one exists, builds an EventLog result from the
 * incoming event and the caller's user key. It then creates a working directory, writes the JSON
 * payload there as XML, and posts the result as an EventLogEntity inside the same request
 * transaction. The XML target depends on the key's extension: for zip or rar names it is the first
 * XML file extracted from the archive, otherwise it is the key itself placed inside the directory.
 * A missing template or any exception returns a result with STATUS "ERROR" instead of throwing.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mime;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Ellano.Platform.Automation;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using EventLog = Ellano.Platform.Automation.Infos.EventLog;

namespace Ellano.Platform.Automation.Managers
{
    /// <summary>
    /// The main implementation of the IRuleManager interface
    /// </summary>
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Instance state set anew by every call to StartCustomBatchAsync, so calls running at the
        /// same time on one instance share these paths.
        /// </summary>
        private string tempFile = String.Empty;
        private string tempDir= String.Empty;
        // mandantenKennung
        private const string Tandem = "89";
        private const string FileType = "ACH";

        /// <summary>
        /// Payload um die Kennung erweitern um Datei später zuordnen zu können
        /// </summary>
        public async Task<ActionResponse<EventLog>> StartCustomBatchAsync(ActionRequest request, Eventlog obj, string entityobj, string Dirkey, string currentUserKey)
        {
            Thread.Sleep(200);
            ActionResponse<EventLog> response = new ActionResponse<EventLog>();
            ActionResponse response1 = new ActionResponse();
            RequestTransaction transactionrule = new RequestTransaction(Config.SectionName);
            var EventLogEntity = new EventLogEntity();

            try
            {
                // Template lesen
                SelectRequest selectRequest = new SelectRequest();

                selectRequest.EntityExpression = "Ellano.Platform.Automation.Infos.EventTemplate";
                selectRequest.DataSourceKey = "EventRule";
                selectRequest.FilterExpression = "TEMPLATE_NAME = @0";

                var queryParameters = new List<dynamic> { obj.TEMPLATE_NAME };

                // Reads the matching EventTemplate rows through the same transaction that the
                // later post uses.
                SelectResponse<EventTemplate> Tresponse = await QueryServer.SelectAsync<EventTemplate>(selectRequest, queryParameters , transactionrule);

                IEnumerable<EventTemplate> templateentities = Tresponse.Entities;

                // Template gefunden - Event anlegen
                if (templateentities?.Any() == true)
                {
                    response.Result = new EventLog();
                    response.Result.SERIAL_NO = obj.SERIAL_NO;

                    if (String.IsNullOrWhiteSpace(obj.STATUS))
                        response.Result.STATUS = "NEW";

                    response.Result.TEMPLATE_NAME = obj.TEMPLATE_NAME;
                    response.Result.attributes = obj.attributes;
                    response.Result.USERGUID = currentUserKey;
                    response.Result.USERNAME = "Google Drive API";
                    response.Result.EVENTTIMESTAMP = DateTime.Now.Date;
                    response.Result.STATUS = String.IsNullOrWhiteSpace(obj.STATUS) ? "NEW" : obj.STATUS;
                    response.Result.ERRORMESSAGE = obj.ERRORMESSAGE;

                    // The source file name is the first string value of the primary data context's
                    // key, and it is resolved relative to the current working directory.
                    var fileName = request.PrimaryDataContext.GetPrimaryKey().StringValues[0];
                    var extension = Path.GetExtension(fileName);
                    var extensionDot = extension?.TrimStart('.');

                    if (extensionDot == "zip" || extensionDot =="rar")
                    {
                        // Name pattern is 89.ACH_<dayOfYear>_<year>_<hms>, where hour, minute and
                        // second are joined without padding, so 9:05:07 gives "957". Calls in the
                        // same second reuse the same directory.
                        tempDir = Tandem + "." + FileType + "_" + DateTime.Now.DayOfYear + "_" + DateTime.Now.Year + "_" + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second;

                        Directory.CreateDirectory(tempDir);

                        ZipFile.ExtractToDirectory(fileName, tempDir);

                        DirectoryInfo dInfo = new DirectoryInfo(tempDir);

                        FileInfo[]  contents = dInfo.GetFiles("*.xml");

                        // If the archive holds no XML file, this index throws and the catch block
                        // turns it into an error result.
                        tempFile = tempDir + "\\" + contents[0].Name;
                    }
                    else
                    {
                        tempDir = Tandem + "." + FileType + "_" + DateTime.Now.DayOfYear + "_" + DateTime.Now.Year + "_" + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second;

                        Directory.CreateDirectory(tempDir);

                        // The trailing separator keeps a sibling such as "89.ACH_1_x2" from
                        // passing the prefix test for "89.ACH_1_x".
                        var tempDirRoot = Path.GetFullPath(tempDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        // Path.Combine returns a rooted fileName unchanged, so absolute names land
                        // outside tempDirRoot as well.
                        var targetPath = Path.GetFullPath(Path.Combine(tempDir, fileName));

                        // Names that resolve outside the working directory, such as "..\a.xml",
                        // are rejected before anything is written.
                        if (!targetPath.StartsWith(tempDirRoot, StringComparison.Ordinal))
                            throw new IOException("Invalid file name: " + fileName);

                        tempFile = tempDir + "\\" + fileName;
                    }

                    // Payload als XML ablegen
                    var payLoadObj = entityobj.FromJson<object>(true, false, true);
                    // The payload JSON is converted to an Eventlog so that it can be serialized
                    // with XmlSerializer.
                    Eventlog eventlogobj = payLoadObj.As<Eventlog>();

                    eventlogobj.PAYLOAD = "XMLBLOB";
                    eventlogobj.FILENAME = Dirkey;
                    eventlogobj.TEMPLATE_NAME = obj.TEMPLATE_NAME;

                    // The serializer is built from the runtime type, so any members of a derived
                    // type are written too.
                    XmlSerializer serializer = new XmlSerializer(eventlogobj.GetType());

                    // Creates the file or replaces its contents; in the archive case this
                    // overwrites the extracted XML file.
                    using (StreamWriter writer = new StreamWriter(tempFile))
                    {
                        serializer.Serialize(writer, eventlogobj);
                    }

                    response.Result.PAYLOAD = eventlogobj.PAYLOAD;
                    response.Result.FILENAME = eventlogobj.FILENAME;
                    response.Result.TEMPLATE_NAME = eventlogobj.TEMPLATE_NAME;

                    ActionRequest PostEventRequest = new ActionRequest();
                    // The post request carries the result under the "EventLog" parameter name.
                    PostEventRequest.DynamicParameterList.Add("EventLog", response.Result);

                    response1 = await ActionProcessor.ExecuteAsync(ActionProcessor.CreatePostRequest(typeof(EventLogEntity), PostEventRequest), false, transactionrule);
                    
                    var resultData = response1.Entity.ToString();
                }
                else
                {
                    response.Result = new EventLog();
                    response.Result.ERRORMESSAGE = "Template not found";
                    response.Result.STATUS = "ERROR";
                }

                return response;
            }
            catch (Exception ex)
            {
                response.Result = new EventLog();
                // The message and stack trace are stored in ERRORMESSAGE, so the caller sees them
                // in the result.
                response.Result.ERRORMESSAGE = "*** UNKNONW ERROR ***" + "Message:" + ex.Message + " Stack trace: " + ex.StackTrace;
                response.Result.STATUS = "ERROR";

                // The error result is returned through SubmitError instead of the plain return
                // used in the try block.
                return response.SubmitError();
            }
        }
    }
}
