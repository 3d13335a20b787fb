/*
 * Builds analytics data for export and lookup. It fetches one palette row by id, turns stored
 * sub-report records into export sub-report objects, and serializes report viewers to an XML
 * string. ExportSubReportAsync calls ExportReportAsync, GetReportColumnAsync and the installed-app
 * manager once per record to fill in the nested child report, the column alias and the app title.
 * ExportViewersAsync gets viewer types from the viewer manager and converts them through
 * GetExportedViewersAsync. For a single-report export it also attaches that report's unique id
 * before serializing.
 */
using Ellano.Data;
using SubReportTypes = Ellano.Platform.Analytics.Enums.SubReportType;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Managers;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Ellano.Data.Sorting;
using System.ComponentModel;
using Ellano.Platform.DataSources.Attributes;
namespace Ellano.Platform.Analytics.Managers   
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>        
        /// Get data of palette by PaletteId
        /// </summary>        
        /// <param name="request">SelectRequest</param>        
        /// <returns>SelectResponse<Json></returns>
        public async Task<SelectResponse<Json>> GetPaletteByIdAsync(SelectRequest request, long PaletteId)
        {

            SelectOptions options = new SelectOptions();
            // Only paletteid and name are selected from ellano_palettes.
            options.Query = new Select("ellano_palettes").Columns("paletteid","name").ToString();
            
            // The parameterless Filter call and the empty SortList are applied before the id
            // filter, so the paletteid equality is the last filter set on the request.
            Exp exp = Exp.Eq("paletteid",PaletteId);
            request.Filter();
            request.SortBy(new SortList());
            request.Filter(exp);

            var data = await GetJsonAsync(request, "", options);
            // An empty Data string is treated the same as a non-Ok status, and both produce the
            // "Palette Not Found" failure.
            if (data.Result.Data != string.Empty && data.Status == ResponseStatus.Ok)
            {
                var res = new SelectResponse<Json>()
                {
                    Result = data.Result,
                    Status = ResponseStatus.Ok,
                };

                return res;
            }
            else
            {
                var res = new SelectResponse<Json>()
                {
                    Message = "Palette Not Found",
                    Status = ResponseStatus.Failure,
                };

                return res;
            }
            
        }

        /// <summary>
        /// Converts each stored sub-report into its export form, keeping input order, and returns
        /// Ok even when the resulting list is empty.
        /// </summary>
        private async Task<SelectResponse<List<Ellano.Platform.Analytics.Providers.SubReport>>> ExportSubReportAsync(SelectRequest request, List<Ellano.Platform.Analytics.Infos.SubReport> subrpts)
        {            
            var _appManager = DependencyConfig.Resolve<IAppManager>();
            
            List<Ellano.Platform.Analytics.Providers.SubReport> subreportlist = new List<Ellano.Platform.Analytics.Providers.SubReport>();

            for (var i = 0; i < subrpts.Count; i++)
            {
                var sr = subrpts[i];
                SelectResponse<Ellano.Platform.Analytics.Providers.Report> report = new SelectResponse<Ellano.Platform.Analytics.Providers.Report>();

                // A ChildReportId of 0 means no child report, so report keeps a null Result and no
                // export call is made.
                if (sr.ChildReportId != 0)
                {
                    report = await ExportReportAsync(request, sr.ChildReportId, null);
                }

                var aliasName = "";

                // The alias is re-read as a column of the parent report. If that lookup fails or
                // returns nothing, the exported AliasName is an empty string rather than the
                // stored value.
                if (!string.IsNullOrEmpty(sr.AliasName))
                {
                    var rptColInfo = await GetReportColumnAsync(request, sr.ReportId, sr.AliasName);
                    if (rptColInfo.Result != null && rptColInfo.Status == ResponseStatus.Ok)
                    {
                        aliasName = rptColInfo.Result.AliasName;
                    }
                }

                var appName = "";

                // A missing installed app leaves AppName as an empty string rather than failing
                // the export.
                var appInfo = await _appManager.GetInstalledAppAsync(request, sr.InstalledAppId);
                if (appInfo.Result != null && appInfo.Status == ResponseStatus.Ok)
                {
                    appName = appInfo.Result.AppTitle;
                }

                // Report-type sub-reports without an exported child are dropped. For example, type
                // Report with ChildReportId 0 gives a null Result and is skipped. Other types are
                // kept with Report set to null.
                if (sr.SubReportTypeId == (long)SubReportTypes.Report)
                {
                    if (report.Result == null)
                    {
                        continue;
                    }
                }

                Ellano.Platform.Analytics.Providers.SubReport subreportdata = new Ellano.Platform.Analytics.Providers.SubReport();

                subreportdata.ParameterName = sr.ParameterName;
                subreportdata.ParameterValue = sr.ParameterValue;
                subreportdata.Operator = sr.Operator;
                subreportdata.LinkSubReport = sr.LinkSubReport;
                subreportdata.Filters = sr.Filters;
                subreportdata.SubReportTypeId = sr.SubReportTypeId;
                subreportdata.AliasName = aliasName;
                subreportdata.AppName = appName;
                subreportdata.PrimaryKeyColumn = sr.PrimaryKeyColumn;
                subreportdata.RowClick = sr.RowClick;
                subreportdata.Inline = sr.Inline;
                subreportdata.Report = report.Result;

                subreportlist.Add(subreportdata);

            }

            // The status is Ok even if every record was skipped.
            var response = new SelectResponse<List<Ellano.Platform.Analytics.Providers.SubReport>>()
            {
                Result = subreportlist,
                Status = ResponseStatus.Ok
            };

            return response;
        }
        /// <summary>
        /// Export Viewers
        /// </summary>
        /// <param name="request">SelectRequest</param>
        /// <param name="reportid">ReportId</param>
        /// <param name="viewerid">ViewerId</param>
        [SelectMethod(
            ApiName = "exportreportviewers", 
            ParamName1 = "reportid", 
            ParamName2 = "viewerid", 
            AppName = "platform", 
            Description = "exportreportviewers", 
            UniqueName = "ellano_analytics_reports_exportreportviewers", 
            MethodName = "exportreportviewers", 
            ModuleName = "analytics", 
            PackageName = "ellano"
        )]
        public async Task<SelectResponse> ExportViewersAsync(SelectRequest request, long reportid, long viewerid)
        {
            var isExportAllViewers = false;
            var ViewersResult = await _viewerManager.GetViewerTypesAsync(request, reportid, viewerid);
            // A null result or a NoContent status stops the export with a failure message before
            // any serialization.
            if (ViewersResult.Result == null || ViewersResult.Status == ResponseStatus.NoContent)
            {
                var response = new SelectResponse()
                {
                    Message = "ReportViewers Not Found",
                    Status = ResponseStatus.Failure,
                };

                return response;
            }
            // Both ids must be 0 to export all viewers. For example, reportid 5 with viewerid 0
            // gives false.
            isExportAllViewers = reportid == 0 && viewerid == 0 ? true : false;
            ReportViewers viewers = new ReportViewers();

            // If the conversion yields no result, an empty ReportViewers is serialized, and
            // IsImportAllViewers keeps its default.
            var res = await GetExportedViewersAsync(request, ViewersResult.Result, isExportAllViewers);
            if (res.Result != null)
            {
                viewers = res.Result;
                viewers.IsImportAllViewers = isExportAllViewers;
            }

            // The report's unique id is attached only for a single-report export. It is left unset
            // if the report lookup fails.
            if (!isExportAllViewers)
            {
                var rptres = await GetReportAsync(request, reportid);
                if (rptres.Result != null && rptres.Status == ResponseStatus.Ok)
                {
                    viewers.ReportUniqueId = rptres.Result.UniqueId;
                }
            }

            string xmlData = "";

            using (StringWriter stringWriter = new System.IO.StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ReportViewers));
                serializer.Serialize(stringWriter, viewers);
                xmlData = stringWriter.ToString();
            }

            // A StringWriter reports UTF-16, so the serializer writes encoding="utf-16" into the
            // XML declaration, and that attribute is removed here.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            XmlDocument xml = new XmlDocument();
            // LoadXml re-parses the text, and without PreserveWhitespace the indentation is
            // dropped, so InnerXml returns compact markup that still includes the declaration.
            xml.LoadXml(xmlData);

            var data = new SelectResponse
            {
                Result = xml.InnerXml,
            };

            return data;
        }
    }
}
