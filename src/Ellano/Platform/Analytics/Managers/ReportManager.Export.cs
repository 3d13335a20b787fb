/*
 * Exports analytics reports as XML through four endpoint methods and one shared helper. Each
 * method lists report summaries, calls the three-argument ExportReportAsync for each report ID,
 * and collects the non-null results. It then serializes the list with XmlSerializer, removes the
 * UTF-16 encoding attribute from the declaration and reparses the text with XmlDocument. The
 * returned SelectResponse carries that XML text along with the Message and Status of the last
 * per-report export. The group and single-report paths also clear the shared
 * Resources.Variables.ReportUniqueIds after exporting.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        [SelectMethod(ApiName = "exportgroupreports", UniqueName = "ellano_analytics_reports_exportgroupreports", PackageName = "ellano", ModuleName = "analytics", MethodName = "exportgroupreports", AppName = "platform", Description = "exportgroupreports", ParamName1 = "reportgroupid")]
        public async Task<SelectResponse> ExportGroupReportsAsync(SelectRequest srequest, long ReportGroupId)
        {
            List<Providers.Report> reportlist = new List<Providers.Report>();
            // Starts as an empty response so that the Message and Status copied at the end are
            // still defined when the group has no reports.
            SelectResponse<Providers.Report> report = new SelectResponse<Providers.Report>();

            SelectResponse<List<Infos.Report>> rptlist = await GetReportsByGroupIdAsync(srequest, ReportGroupId);
            // Each report is exported in turn and awaited, never in parallel. For a group of three
            // whose second export returns a null Result, the list holds two reports and the
            // Message and Status come from the third.
            for (int r = 0; r < rptlist.Result.Count; r++)
            {
                report = await (ExportReportAsync(srequest, rptlist.Result[r].ReportId, ""));
                if (report.Result != null)
                {
                    reportlist.Add(report.Result);
                }
            }
            // Cleared once after the whole loop rather than between reports, so any entries left
            // by the per-report exports last for the full group and are gone before the next
            // request.
            Resources.Variables.ReportUniqueIds.Clear();

            string xmlData = "";
            // StringWriter is UTF-16, so the serializer writes encoding="utf-16" in the XML
            // declaration. The Replace below drops that attribute so the returned string does not
            // state an encoding.
            using (var stringWriter = new System.IO.StringWriter())
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Providers.Report>));
                serializer.Serialize(stringWriter, reportlist);
                xmlData = stringWriter.ToString();
            }
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            // The XML is reparsed, and InnerXml is returned instead of xmlData, so the result is
            // the XmlDocument's own rendering of the serialized list.
            xml.LoadXml(xmlData);
            SelectResponse s = new SelectResponse();
            s.Result = xml.InnerXml;
            s.Message = report.Message;
            s.Status = report.Status;
            return s;
        }
        [SelectMethod(ApiName = "export all reports", UniqueName = "ellano_reportnavigation_exportallreports", PackageName = "ellano", ModuleName = "analytics", MethodName = "exportreports", AppName = "platform", Description = "Export All Reports")]

        public async Task<SelectResponse> ExportAllReportsAsync(SelectRequest srequest)
        {
            SelectResponse<List<Infos.Report>> reports = await GetReportsAsync(srequest);
            // A null or empty list skips exporting altogether and returns an error response with
            // no Result.
            if (reports.Result != null && reports.Result.Count > 0)
            {
                SelectResponse res = await ExportAllReports(srequest, reports.Result);
                SelectResponse r = new();
                r.Result = res.Result;
                r.Message = res.Message;
                r.Status = res.Status;
                return r;
            }
            SelectResponse s = new SelectResponse();
            s.Message = "Report's Not Found";
            s.Status = ResponseStatus.Error;
            return s;
        }
        [SelectMethod(ApiName = "export non internal reports", UniqueName = "ellano_reportnavigation_exportallnoninternalreports", PackageName = "ellano", ModuleName = "analytics", MethodName = "exportnoninternalreports", AppName = "platform", Description = "Export Non Internal Reports")]

        public async Task<SelectResponse> ExportNonInternalReportsAsync(SelectRequest srequest)
        {
            SelectResponse<List<Infos.Report>> reports = await GetNonInternalReportsAsync(srequest);
            if (reports.Result != null && reports.Result.Count > 0)
            {


                SelectResponse res = await ExportAllReports(srequest, reports.Result);
                // A failed export is returned as a "404" error response before any file is
                // written.
                if (res.Status == ResponseStatus.Error)
                {
                    return SelectResponse.CreateErrorResponse("404", res.Message);
                }
                // The path is fixed, so each call replaces the previous file. The tenant ID passed
                // to SaveFileAsync decides which tenant's storage receives it.
                var xmlFilePath = "_files/documents/Reports/AllNonInternalReports.xml";
                Ellano.Core.Helpers.Files.Requests.File fileObj = new(string.Empty, string.Empty);
                fileObj.FilePath = xmlFilePath;
                fileObj.Data = res.Result;
                await _fileHelper.SaveFileAsync(fileObj, srequest.Identity.TenantId);


                SelectResponse response = new SelectResponse();
                response.Result = res.Result;
                response.Message = res.Message;
                response.Status = res.Status;
                return response;
            }
            return SelectResponse.CreateErrorResponse("404", "Reports are not available");


        }
        /// <summary>
        /// Shared by both bulk exports. Unlike the group and single-report paths, it does not clear
        /// ReportUniqueIds, and the Message and Status it returns come only from the last report
        /// that had a non-zero ID.
        /// </summary>
        public async Task<SelectResponse> ExportAllReports(SelectRequest srequest, List<Infos.Report> reports)
        {
            List<Providers.Report> reportlist = new List<Providers.Report>();
            SelectResponse<Providers.Report> report = new SelectResponse<Providers.Report>();

            for (int r = 0; r < reports.Count; r++)
            {
                var item = reports[r];
                // Entries whose ReportId is 0 are skipped without an export call, so they never
                // affect the returned Message or Status.
                if (item.ReportId != 0)
                {
                    report = await (ExportReportAsync(srequest, item.ReportId, ""));
                    if (report.Result != null)
                    {
                        reportlist.Add(report.Result);
                    }
                }
            }
            string xmlData = "";
            using (var stringWriter = new System.IO.StringWriter())
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Providers.Report>));
                serializer.Serialize(stringWriter, reportlist);
                xmlData = stringWriter.ToString();
            }
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.LoadXml(xmlData);
            SelectResponse s = new SelectResponse();
            s.Result = xml.InnerXml;
            s.Message = report.Message;
            s.Status = report.Status;
            return s;
        }
        [SelectMethod(ApiName = "exportreport", UniqueName = "ellano_analytics_reports_exportreport", PackageName = "ellano", ModuleName = "analytics", MethodName = "exportreport", AppName = "platform", Description = "exportreport", ParamName1 = "reportid")]
        public async Task<SelectResponse> ExportReportAsync(SelectRequest srequest, long ReportId)
        {
            List<Providers.Report> reportlist = new List<Providers.Report>();
            SelectResponse<Providers.Report> report = new SelectResponse<Providers.Report>();

            report = await ExportReportAsync(srequest, ReportId, "");
            // The result is added without a null check, so the serialized list always holds
            // exactly one element, even when that export yields no report.
            reportlist.Add(report.Result);
            Resources.Variables.ReportUniqueIds.Clear();

            string xmlData = "";
            using (var stringWriter = new System.IO.StringWriter())
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Providers.Report>));
                serializer.Serialize(stringWriter, reportlist);
                xmlData = stringWriter.ToString();
            }
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.LoadXml(xmlData);
            SelectResponse s = new SelectResponse();
            s.Result = xml.InnerXml;
            s.Message = report.Message;
            s.Status = report.Status;
            return s;
        }
    }
}
