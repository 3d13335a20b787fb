/*
 * Builds a downloadable report file and notifies the requesting user of the outcome through a
 * reminder. It loads the report definition, fetches the report's rows as a DataTable, removes
 * hidden and fixed internal columns, renames the rest to their display text and prefixes image
 * columns with the configured file server address. The table is then written as a PDF or Excel
 * file from a print template when the viewer supplies a complete one, and as a CSV file otherwise.
 * Every problem is collected as a message, and a single reminder is sent at the end: a download
 * link on success, or the joined messages on failure.
 */
using System;
using Ellano.Platform.Reminders.Enums;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Globalization;

using Ellano.Configurations;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Core.Helpers;

using Ellano.Platform.Data;
using Ellano.Platform.Common;
using Ellano.Platform.Automation;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Requests;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;
using Report = Ellano.Platform.Analytics.Infos.Report;
using ReportColumn = Ellano.Platform.Analytics.Infos.ReportColumn;
using TemplateView = Ellano.Platform.Analytics.Infos.TemplateView;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Returns the path of the written file, or an empty string when the report is not found or
        /// output never starts. The caller's viewer object is changed in place.
        /// </summary>
        public async Task<string> GenerateReport(SelectRequest srequest,ReportViewer obj,bool AutoDownload = false,string FilePath ="")
        {
            string rptName = string.Empty;
            string FileUrl = string.Empty;
            string Reportname = string.Empty;
            Reminder reminder = null;
            // The reminder manager is resolved from the container on each call rather than held as
            // a field.
            IReminderManager _remindermanager = DependencyConfig.Resolve<IReminderManager>();
            ActionRequest sactionrequest = new ActionRequest { Identity = srequest.Identity };
            List<string> outputmessage = new List<string>();
            var res = await this.GetReportAsync(srequest, obj.ReportId);

            SelectResponse<Report> reportdetails = res;
            // A missing report records a message, so the try body is skipped and the finally block
            // sends a failure reminder with "Report not found".
            if (reportdetails.Result == null && reportdetails.Status == ResponseStatus.NoRecords)
            {
                outputmessage.Add("Report not found");
            }
            // This request is used only for sending the reminder, and it carries the same identity
            // as the one used for data access.
            ActionRequest saction = new ActionRequest() { Identity = sactionrequest.Identity }; ;
            try
            {
                if (outputmessage.Count == 0)
                {
                    // These flags are set on the caller's object before the table is fetched, so
                    // they remain set after this method returns.
                    obj.IsJson = false;
                    obj.IsDownload = true;
                    DataTable rptData = (DataTable)await this.GetTableDataAsync(sactionrequest, obj);
                    Reportname = reportdetails.Result!=null?reportdetails.Result.DisplayName: string.Empty;
                    rptName = reportdetails.Result?.ReportName ?? string.Empty;

                    SelectResponse<List<ReportColumn>> reportcolumndetails = await this.GetReportColumnsAsync(srequest, obj.ReportId);
                    SelectResponse<List<ReportColumn>> reportColumns = reportcolumndetails;
                    if (reportColumns.Result !=null && reportColumns.Result.Count > 0)
                    {
                        if (rptData != null)
                        {
                            // These two columns are removed whenever they are present. The IndexOf
                            // check keeps a table without them from throwing.
                            string[] columnstoexclude= { "followid", "f_userid"};
                            foreach (var colexcludename in columnstoexclude)
                            {
                                if (rptData.Columns.IndexOf(colexcludename) > -1)
                                {
                                    rptData.Columns.Remove(colexcludename);
                                }
                            }
                            // Hidden and non-downloadable columns are removed by AliasName, so
                            // this must run before renaming, while table column names still equal
                            // the aliases. Remove throws if an alias is not in the table, and the
                            // general catch turns that into the failure message.
                            List<ReportColumn> columnstoremove = reportColumns.Result.FindAll(h=> !h.Isvisible || !h.IsDownload);
                            for (int i = 0; i <columnstoremove.Count; i++)
                            {
                                if (columnstoremove[i] !=null &&  !string.IsNullOrEmpty(columnstoremove[i].AliasName) )
                                {
                                    rptData.Columns.Remove(columnstoremove[i].AliasName);
                                }
                            }
                            // Each remaining column is renamed to its DisplayText when one is set.
                            // Two columns renamed to the same text make the table throw
                            // DuplicateNameException, which the first catch handles.
                            for (int i = 0; i < rptData.Columns.Count; i++)
                            {
                                if (rptData.Columns[i] != null && !string.IsNullOrEmpty(rptData.Columns[i].ColumnName))
                                {
                                    ReportColumn reportColumn = reportColumns.Result.Find((ReportColumn h) => h.AliasName == rptData.Columns[i].ColumnName);
                                    if(reportColumn !=null && !string.IsNullOrEmpty(reportColumn.DisplayText))
                                    {
                                        rptData.Columns[i].ColumnName = reportColumn.DisplayText;
                                    }
                                }
                            }
                            // Image columns are looked up by the name they carry after renaming,
                            // which is DisplayText when set and AliasName otherwise. Columns no
                            // longer in the table are skipped.
                            var imageColumns = reportColumns.Result.FindAll(c => c.IsImageUrl == true);
                            // The configured value is put directly in front of each image cell's
                            // text. For example, a prefix P and a cell "img/1.png" give P followed
                            // by "img/1.png".
                            var fileProviderUrl = ConfigurationRegistry.Configuration["FileProviderConfiguration:FTPServer"];
                            for (int j = 0; j < imageColumns.Count; j++)
                            {
                                string imageColumnName = string.IsNullOrEmpty(imageColumns[j].DisplayText) ? imageColumns[j].AliasName : imageColumns[j].DisplayText;
                                if (string.IsNullOrEmpty(imageColumnName) || !rptData.Columns.Contains(imageColumnName))
                                    continue;
                                for (int i = 0; i < rptData.Rows.Count; i++)
                                {
                                    if (rptData.Rows[i] != null && rptData.Rows[i][imageColumnName] != null)
                                    {
                                        rptData.Rows[i][imageColumnName] = fileProviderUrl + rptData.Rows[i][imageColumnName]?.ToString();
                                    }
                                }
                            }
                        }
                        else
                        {
                            outputmessage.Add("No Data Found");
                        }
                    }
                    else
                    {
                        outputmessage.Add("Report column's does not exist");
                    }
                  
                    string RPath = "";

                    // An explicit FilePath is honoured only for AutoDownload and is used as given.
                    // Otherwise the tenant's temp path with a trailing slash is used.
                    if (AutoDownload)
                    {
                        if (!string.IsNullOrEmpty(FilePath))
                            RPath = FilePath;
                        else
                            RPath = _fileHelper.CreateTempPath(sactionrequest.Identity.TenantId) + "/";
                    }
                    else
                    {
                        RPath = _fileHelper.CreateTempPath(sactionrequest.Identity.TenantId) + "/";

                    }
                    string destPath = "";
                    // No file is written once any message has been recorded, for example "No Data
                    // Found". destPath then stays empty and the existence check below fails.
                    if (outputmessage.Count == 0)
                    {
                        // The template route needs a nonzero ViewerId, a found template and all
                        // three print texts. Any other case falls back to a CSV named after the
                        // report's display name.
                        if (obj.ViewerId != 0)
                        {
                            SelectResponse<TemplateView> templatedetails = await _viewerManager.GetTemplateAsync(srequest, obj.ViewerId);
                            SelectResponse<TemplateView> templateResult = templatedetails;
                            if (templateResult.Result != null)
                            {
                                if (!string.IsNullOrEmpty(templateResult.Result.PrintHeaderText) && !string.IsNullOrEmpty(templateResult.Result.PrintTemplateText) && !string.IsNullOrEmpty(templateResult.Result.PrintFooterText))
                                {
                                    // Template placeholders start from the identity's values. From
                                    // each detail parameter dictionary, the first entry's value
                                    // becomes the key and the last entry's value becomes the
                                    // value. For example, entries with values "branch" then
                                    // "North" add branch = North. Keys that already exist are
                                    // kept.
                                    Dictionary<string, object> keyValues = sactionrequest.Identity.ToDictionary();
                                    if (obj.DetailInputParameters != null)
                                    {
                                        foreach (Dictionary<string, object> item in obj.DetailInputParameters)
                                        {
                                            if (!keyValues.ContainsKey(item.FirstOrDefault().Value.ToString()))
                                                keyValues.Add(item.FirstOrDefault().Value.ToString(), item.LastOrDefault().Value.ToString());
                                        }
                                    }
                                    // Both request dates are used only when both are present. If
                                    // either is empty, both dates come from the identity,
                                    // formatted yyyy/MM/dd.
                                    bool IsBoth = !(string.IsNullOrEmpty(obj.FromDate) || string.IsNullOrEmpty(obj.ToDate));
                                    string fromDate = IsBoth ? obj.FromDate : srequest.Identity?.FromDate.ToString("yyyy/MM/dd");
                                    string toDate = IsBoth ? obj.ToDate : srequest.Identity?.ToDate.ToString("yyyy/MM/dd");


                                    string fromdate = DateTime.ParseExact(fromDate, "yyyy/mm/dd", CultureInfo.InvariantCulture).ToString("dd/mm/yyyy", CultureInfo.InvariantCulture);
                                    string todate = DateTime.ParseExact(toDate, "yyyy/mm/dd", CultureInfo.InvariantCulture).ToString("dd/mm/yyyy", CultureInfo.InvariantCulture);
                                    // Add throws if the identity dictionary already holds these
                                    // keys, and that error reaches the general catch.
                                    keyValues.Add("fromdate", fromdate);
                                    keyValues.Add("todate", todate);

                                    // The stored template texts are URL-decoded before they are
                                    // handed to the PDF or Excel renderer.
                                    string headerText = HttpUtility.UrlDecode(templateResult.Result.PrintHeaderText);
                                    string detailsText = HttpUtility.UrlDecode(templateResult.Result.PrintTemplateText);
                                    string footerText = HttpUtility.UrlDecode(templateResult.Result.PrintFooterText);
                                    // IsPdf chooses between the PDF renderer and the Excel
                                    // template renderer. Both receive the same texts and
                                    // placeholder values.
                                    if (obj.IsPdf)
                                    {
                                        destPath = await PdfHelper.DataTableToPdfAsync(RPath, rptData, templateResult.Result.TemplateName, headerText, detailsText, footerText, keyValues);

                                    }
                                    else
                                    {
                                        destPath = await ExcelHelper.DataTableToTemplateAsync(RPath, rptData, templateResult.Result.TemplateName, headerText, detailsText, footerText, keyValues);

                                    }
                                }
                                else
                                {
                                    destPath = (await ExcelHelper.ConvertDataTableToCsvAsync(RPath, rptData, Reportname)).Result;
                                }
                            }
                            else
                            {
                                destPath = (await ExcelHelper.ConvertDataTableToCsvAsync(RPath, rptData, Reportname)).Result;
                            }
                        }
                        else
                        {
                            destPath = (await ExcelHelper.ConvertDataTableToCsvAsync(RPath, rptData, Reportname)).Result;
                        }
                    }
                    FileUrl = destPath;
                    // Success is decided only by the file existing. When an error was recorded no
                    // file is written, destPath stays empty, and the check decides the outcome.
                    if (await _fileHelper.IsFileExistsAsync(FileUrl))
                    {
                        reminder = new Reminder
                        {
                            Subject = string.IsNullOrEmpty(reportdetails.Result.DisplayName) ? reportdetails.Result.ReportName : reportdetails.Result.DisplayName,
                            Message = "Click here to download report",
                            ReminderUrl = FileUrl,
                            ToUserId = sactionrequest.Identity.UserId,
                            FromUserId = sactionrequest.Identity.UserId,
                            ReminderTypeId = (int)ReminderType.File,
                            ReminderDate = DateTime.UtcNow,
                            UrlType=NotificationType.FileDownload.ToString()
                        };
                    }
                    else
                    {
                        outputmessage.Add("File does not exists to download report");
                    }
                }

            }
            catch (DuplicateNameException duplicateNameException)
            {
                // The column name is taken between the first two single quotes of the message. For
                // "A column named 'Total' already ...", the first quote is at 15, so startIndex is
                // 16, the next quote is at 21, and the length is 5, which gives "Total".
                int startIndex = duplicateNameException.Message.IndexOf("'") + 1;
                string columnname = (duplicateNameException.Message).Substring(startIndex, duplicateNameException.Message.IndexOf("'", startIndex) - startIndex);
                outputmessage.Add("Report column " + columnname + " exists more than once, change report column name and try again");
            }
            catch (Exception exception)
            {
                // Any other failure, including the column removal and date parsing above, becomes
                // part of the failure reminder's message.
                outputmessage.Add(exception.Message);
            }
            finally
            {
                // A null reminder here means no file was confirmed, whether through a recorded
                // message or an exception. The subject falls back to ReportName when DisplayName
                // is empty.
                if (reminder==null)
                {
                    reminder = new Reminder
                    {
                        Subject = (string.IsNullOrEmpty(Reportname) ?   rptName : Reportname) + " Report Download Failed..!",
                        Message = string.Join(", ", outputmessage),
                        ReminderUrl = FileUrl,
                        ToUserId = sactionrequest.Identity.UserId,
                        FromUserId = sactionrequest.Identity.UserId,
                        ReminderDate = DateTime.UtcNow,
                        ReminderTypeId = (int)ReminderType.File,
                    };
                }
                // Runs in finally, so exactly one reminder is sent whether the method succeeds or
                // fails. An exception thrown while sending escapes to the caller.
                await _remindermanager.SendReminderAsync(saction, reminder);
            }
            // The path is returned even on failure, so a caller cannot tell success from this
            // value alone without checking the file.
            return FileUrl.ToString();
        }
    }
}
