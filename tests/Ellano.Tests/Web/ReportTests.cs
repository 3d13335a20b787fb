/*
 * Integration tests drive the reporting HTTP API of the program fixture's host through logged-in
 * clients. They cover report lists and data, filters, data APIs, large exports to CSV, PDF and
 * Excel files, copies, role-based visibility, dynamic filters, XML import and export, and card,
 * map and print template viewers. Every test starts from InstantRemindersReportAsync, which
 * refreshes the providers once and caches the instant reminders report's id in a static task
 * shared by all tests. Tests tag the instant reminders they save with a fresh Guid so that their
 * rows can be told from rows left by other tests. Answers are JSON envelopes whose status 0 means
 * success, and their result is often itself a JSON or XML string that is parsed again.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Xml.Linq;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// ReportController and the generic route's registry (RefreshDataApis); reports over the providers' data lists, their data, filters and export.
    /// </summary>
    [Collection("Program")]
    public class ReportTests
    {
        private readonly ProgramFixture _program;

        public ReportTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// Route prefix used for getallreports, report/{id}, reportinfo and the export of
        /// user-defined reports; the other analytics calls go through V4Analytics or paths spelled
        /// out in full.
        /// </summary>
        private const string Analytics = "apis/ellano/platform/analytics/";
        private const string V4Analytics = "apis/v4/ellano/platform/analytics/";
        /// <summary>
        /// Unique id of the report the provider refresh creates. A copy made by
        /// UserDefinedCopyAsync gets this id plus "_" plus the copy's name, so the tests that copy
        /// the report derive the copy's id from this constant.
        /// </summary>
        private const string InstantRemindersReport = "Ellano_CustomerSuccess_Communications_Reminders_AppReport_InstantReminders";

        /// <summary>
        /// Static, so it is shared by every test instance xUnit creates and by every caller of the
        /// internal overload. The refresh therefore runs once per test run, and later callers await
        /// the same task.
        /// </summary>
        private static Task<long> _instantRemindersReport;

        /// <summary>
        /// The admin's client after the data list and report providers are refreshed
        /// (refreshdatalists, refreshreports; each answers success for all its providers), and the
        /// id of the instant reminders report that refresh creates over its data list.
        /// </summary>
        private async Task<(HttpClient Client, long ReportId)> InstantRemindersReportAsync()
        {
            // Each test gets its own admin client, but the report id comes from the cached
            // refresh, which may have run on another client.
            var client = await _program.LoginAsAdminAsync();
            return (client, await InstantRemindersReportAsync(client));
        }

        /// <summary>
        /// Later callers' clients are not used: once the field holds a task, the refresh it wraps
        /// is not started again, and its id is returned to all callers.
        /// </summary>
        internal static Task<long> InstantRemindersReportAsync(HttpClient client) => _instantRemindersReport ??= RefreshReportsAsync(client);

        private static async Task<long> RefreshReportsAsync(HttpClient client)
        {
            // The four manager type names are passed to the fixture's RefreshAsync before the two
            // provider refreshes below run.
            await RefreshAsync(client, "Ellano.Platform.DataSources.Managers.DataListManager", "Ellano.Platform.Analytics.Managers.ReportManager",
                "Ellano.Platform.Communications.Reminders.Managers.InstantReminderManager", "Ellano.Platform.Reminders.Managers.ReminderManager");
            // succeeds: false keeps PostAsync from judging the answer itself, so the status is
            // read and checked here: 0 for both the data list refresh and the report refresh.
            foreach (var refresh in new[] { "datasources/refreshdatalists", "analytics/refreshreports" })
                Assert.Equal(0, (await PostAsync(client, "ellano/platform/" + refresh, new { }, succeeds: false)).GetProperty("status").GetInt32());
            // First throws if getallreports lists no report with this unique id, which fails the
            // refresh and every test awaiting it.
            return await ReportIdAsync(client, InstantRemindersReport);
        }

        /// <summary>The id of the report with the unique id, from getallreports.</summary>
        private static async Task<long> ReportIdAsync(HttpClient client, string uniqueId) => (await Json(await client.GetAsync(Analytics + "getallreports")))
            .GetProperty("result").EnumerateArray().First(r => r.GetProperty("uniqueId").GetString() == uniqueId).GetProperty("reportId").GetInt64();

        /// <summary>
        /// Subject, Body and String1 all carry the same text. String1 is the field the print
        /// template's {{string1}} placeholder prints, so the PDF and Excel tests can find the
        /// subject in the exported file. The answer is not checked here.
        /// </summary>
        private static Task SaveInstantReminderAsync(HttpClient client, long reportId, string subject) => PostAsync(client, "ellano/instantreminders/platform/saveinstantreminder",
            new { Subject = subject, Body = subject, String1 = subject, ReportId = reportId, ReminderFilters = new object[0], DefaultReminderReport = new { IsDefault = false } });

        /// <summary>reportinfo's rows (ReportJsonData's Data) or its answer when it has none.</summary>
        private static async Task<JsonElement> ReportRowsAsync(HttpClient client, object viewer)
        {
            // The viewer object is posted as is: ReportId and IsJson, plus optional Filter and
            // SortColumn entries.
            var info = await Json(await client.PostAsJsonAsync(Analytics + "reportinfo", viewer));
            var result = info.GetProperty("result").GetString();
            // An empty result marks a refused request, so the whole answer is returned; the
            // refusal test reads its message property.
            if (string.IsNullOrEmpty(result)) return info;
            // The result is a JSON string whose ReportJsonData.Result.Data is another JSON string
            // holding the rows, so the data is parsed twice.
            var data = JsonDocument.Parse(result).RootElement.GetProperty("ReportJsonData").GetProperty("Result").GetProperty("Data").GetString();
            return JsonDocument.Parse(data).RootElement;
        }

        [Fact]
        public async Task AnAnonymousCallerIsRefusedTheReportsList()
        {
            // No login: the anonymous client still gets a JSON envelope, with the code carried as
            // a string.
            var json = await Json(await _program.Anonymous().GetAsync("apis/ellano/platform/analytics/getallreports"));

            Assert.Equal("401", json.GetProperty("code").GetString());
            Assert.Equal(JsonValueKind.Null, json.GetProperty("result").ValueKind);
        }

        [Fact]
        public async Task RefreshingTheReportProvidersCreatesAReportOverItsDataList()
        {
            var (client, reportId) = await InstantRemindersReportAsync();

            // report/{id} answers with the report's definition: its data list name and its columns
            // with their alias names.
            var report = (await Json(await client.GetAsync(Analytics + "report/" + reportId))).GetProperty("result");

            Assert.Equal("InstantReminder", report.GetProperty("dataListName").GetString());
            Assert.Contains(report.GetProperty("reportColumns").EnumerateArray(), c => c.GetProperty("aliasName").GetString() == "subject");
        }

        [Fact]
        public async Task TheReportDataHoldsTheRecordsWithTheViewersFilterAndSort()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            var tag = Guid.NewGuid().ToString();
            await SaveInstantReminderAsync(client, reportId, "A " + tag);
            await SaveInstantReminderAsync(client, reportId, "B " + tag);
            // An unfiltered read maps each saved subject to the id the server gave it;
            // ToDictionary would throw on a duplicate subject, which the Guid tag prevents.
            var saved = (await ReportRowsAsync(client, new { ReportId = reportId, IsJson = true })).EnumerateArray()
                .ToDictionary(r => r.GetProperty("subject").GetString(), r => r.GetProperty("instantreminderid").GetInt64());
            long first = saved["A " + tag], second = saved["B " + tag];

            // The filter compares instantreminderid with the first reminder's id using operator 6.
            // SortColumn is a JSON string naming the subject column and a descending order.
            var rows = await ReportRowsAsync(client, new
            {
                ReportId = reportId,
                IsJson = true,
                Filter = new[] { new { ParameterName = "instantreminderid", ParameterValue = first.ToString(), ExpOp = 6 } },
                SortColumn = "[{\"Name\":\"subject\",\"Order\":\"Descending\"}]",
            });

            // Exactly these two rows are expected. Descending by subject puts "B <tag>" before "A
            // <tag>", so the second reminder's id comes first, for example [id of B, id of A].
            Assert.Equal(new[] { second, first }, rows.EnumerateArray().Select(r => r.GetProperty("instantreminderid").GetInt64()).ToArray());
        }

        [Fact]
        public async Task AReportDataApiGivesTheRowsItsStaticFilterSelectsByTheUrlParameter()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            // The data API manager is refreshed only for this test, before a data API is saved.
            await RefreshAsync(client, "Ellano.Platform.DataSources.Managers.DataApiManager");
            // Eight hex characters of a Guid keep the tag short and free of spaces, since it
            // becomes part of the API's method name and of its route.
            var tag = Guid.NewGuid().ToString("N")[..8];
            await SaveInstantReminderAsync(client, reportId, "A " + tag);
            await SaveInstantReminderAsync(client, reportId, "B " + tag);
            // The saved API runs the report named by IdValue with the static filter. {subject} is
            // filled from the URL parameter named by ParamName1, and the unused parameter names
            // are sent as empty strings.
            var saved = await Json(await client.PostAsJsonAsync("apis/v4/ellano/platform/dataapis/savedataapi", new
            {
                ApiName = "Reminders " + tag, UniqueId = "reminders_" + tag, PackageName = "ellano", AppName = "reminders", ModuleName = "reports", MethodName = "bysubject" + tag,
                RequestTypeId = 2, ExecutionTypeId = 2, ApiTypeId = 1, IdValue = reportId.ToString(), StaticFilter = "subject = '{subject}'",
                ParamName1 = "subject", ParamName2 = "", ParamName3 = "", ParamName4 = "", ParamName5 = "", ParamName6 = "", ParamName7 = "", ParamName8 = "",
            }));
            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());

            // The route is built from the package, app, module and method names saved above,
            // followed by the parameter name and its value. The value is escaped because "A <tag>"
            // holds a space.
            var rows = await Json(await client.GetAsync($"apis/v4/ellano/reminders/reports/bysubject{tag}/subject/" + Uri.EscapeDataString("A " + tag)));

            Assert.True(rows.GetProperty("status").GetInt32() == 0, rows.ToString());
            // The result is a string holding the rows, so the check is a text search: the A
            // reminder must appear and the B reminder must not.
            Assert.Contains("A " + tag, rows.GetProperty("result").GetString());
            Assert.DoesNotContain("B " + tag, rows.GetProperty("result").GetString());
        }

        [Fact]
        public async Task AColumnsDataHoldsTheRowsTheBuildersStaticFilterSelects()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            var tag = Guid.NewGuid().ToString("N")[..8];
            await SaveInstantReminderAsync(client, reportId, "A " + tag);
            await SaveInstantReminderAsync(client, reportId, "B " + tag);
            var report = (await Json(await client.GetAsync(Analytics + "report/" + reportId))).GetProperty("result");

            // reportcolumndata reads one column straight from the report's data list. Its
            // StaticFilter is a rule set of a condition and rules, here subject equal to "A
            // <tag>".
            var data = await Json(await client.PostAsJsonAsync(V4Analytics + "reportcolumndata", new
            {
                DataListId = report.GetProperty("dataListId").GetInt64(),
                ReportColumns = new[] { new { ReportColumnName = "subject", DataType = 1 } },
                StaticFilter = "{\"condition\":\"AND\",\"rules\":[{\"field\":\"subject\",\"operator\":\"equal\",\"value\":\"A " + tag + "\"}]}",
            }));

            Assert.True(data.GetProperty("status").GetInt32() == 0, data.ToString());
            Assert.Contains("A " + tag, data.GetProperty("result").GetString());
            Assert.DoesNotContain("B " + tag, data.GetProperty("result").GetString());
        }

        [Fact]
        public async Task AFilterOnAColumnTheReportLacksOrAnUnknownReportIsRefused()
        {
            var (client, reportId) = await InstantRemindersReportAsync();

            // The filter names a column the report lacks, and the second read uses an id taken as
            // absent. Both answers come back whole from ReportRowsAsync because their result is
            // empty.
            var filtered = await ReportRowsAsync(client, new { ReportId = reportId, IsJson = true, Filter = new[] { new { ParameterName = "nosuchcolumn", ParameterValue = "1", ExpOp = 1 } } });
            var unknown = await ReportRowsAsync(client, new { ReportId = 999999, IsJson = true });

            Assert.Equal("Filter Column nosuchcolumn does'nt exist", filtered.GetProperty("message").GetString());
            Assert.Equal("Report Not Found", unknown.GetProperty("message").GetString());
        }

        [Fact]
        public async Task ALargeExportWritesTheRecordsToACsvFileAndNotifiesTheUser()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            var subject = "Exported figures " + Guid.NewGuid();
            await SaveInstantReminderAsync(client, reportId, subject);

            // The export answers at once; the file is written later, so the test polls for it
            // below instead of reading the answer's result.
            var started = await Json(await client.PostAsJsonAsync("apis/v4/ellano/platform/analytics/downloadreportlargefile", new { ReportId = reportId }));
            // The check reads each candidate CSV as text, so only a file holding this test's
            // Guid-tagged subject is accepted.
            var csv = await ExportedFileAsync(client, ".csv", path => File.ReadAllText(path).Contains(subject));

            Assert.Equal(0, started.GetProperty("status").GetInt32());
            Assert.NotNull(csv);
        }

        /// <summary>
        /// Waits for the user's file reminder (getunreadreminders, type File) whose file, found by its
        /// path as the export names it, has the given extension and passes the check; its link.
        /// </summary>
        private static async Task<string> ExportedFileAsync(HttpClient client, string extension, Func<string, bool> check)
        {
            // 50 tries with a 200 ms wait before each give roughly ten seconds for the file to
            // appear before null is returned.
            for (var i = 0; i < 50; i++)
            {
                await Task.Delay(200);
                // Reminder type 10 with a page size of 50: only the first 50 unread reminders of
                // that type are searched.
                var reminders = await Json(await client.GetAsync("apis/v4/ellano/reminders/platform/getunreadreminders/ReminderType/10/PageSize/50"));
                // A failed answer is not fatal; the loop waits and asks again.
                if (reminders.GetProperty("status").GetInt32() != 0) continue;
                // The result is a JSON string of reminders. A missing ReminderUrl becomes "",
                // which no extension matches.
                var file = JsonDocument.Parse(reminders.GetProperty("result").GetString()).RootElement.EnumerateArray()
                    .Select(r => r.GetProperty("ReminderUrl").GetString() ?? "").Where(url => url.EndsWith(extension))
                    .FirstOrDefault(url =>
                    {
                        // A URL that is not a file path as it stands is taken as relative to
                        // wwwroot, without its leading slash. For example "/exports/r.csv" becomes
                        // wwwroot/exports/r.csv, relative to the current directory.
                        var path = File.Exists(url) ? url : Path.Combine("wwwroot", url.TrimStart('/'));
                        return File.Exists(path) && check(path);
                    });
                if (file != null) return file;
            }
            return null;
        }

        /// <summary>The strings the PDF's pages show, in the order their content streams draw them.</summary>
        private static List<string> PdfStrings(string path)
        {
            // Import mode opens the file read-only for content access; the using disposes the
            // document when the method returns.
            using var document = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);
            // Only Tj operators are collected, each read as its first operand, a string. Text
            // drawn by other operators is not in the list.
            return document.Pages.Cast<PdfSharp.Pdf.PdfPage>().SelectMany(p => ContentReader.ReadContent(p).OfType<COperator>())
                .Where(o => o.OpCode.Name == "Tj").Select(o => ((CString)o.Operands[0]).Value).ToList();
        }

        /// <summary>A saved reminder's text and a print template view over the report that prints it per row.</summary>
        private async Task<(HttpClient Client, long ReportId, string Subject, long ViewerId)> PrintTemplateAsync()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            // The viewer manager is refreshed before the template view is saved for the report.
            await RefreshAsync(client, "Ellano.Platform.Analytics.Managers.ViewerManager");
            var subject = "Printed-" + Guid.NewGuid().ToString("N");
            await SaveInstantReminderAsync(client, reportId, subject);
            // The header, row and footer texts are sent URL-escaped. {{title}} and {{string1}} are
            // the placeholders the export fills, the latter from each reminder's String1.
            var template = await Json(await client.PostAsJsonAsync("apis/v4/ellano/platform/analytics/templateview", new
            {
                ReportId = reportId,
                TemplateName = "Reminders print " + Guid.NewGuid(),
                PrintHeaderText = Uri.EscapeDataString("<h1>{{title}}</h1>"),
                PrintTemplateText = Uri.EscapeDataString("<p>{{string1}}</p>"),
                PrintFooterText = Uri.EscapeDataString("<p>End</p>"),
            }));
            // The result is a JSON string holding the saved template's TemplateViewId, which the
            // exports pass as their ViewerId.
            var viewerId = JsonDocument.Parse(template.GetProperty("result").GetString()).RootElement.GetProperty("TemplateViewId").GetInt64();
            return (client, reportId, subject, viewerId);
        }

        [Fact]
        public async Task ALargeExportWithAPrintTemplateWritesThePdfWithTheRecordsThatItsLinkDownloads()
        {
            var (client, reportId, subject, viewerId) = await PrintTemplateAsync();

            // The answer is not checked; the test waits for the PDF reminder whose file holds the
            // subject among its drawn strings.
            await client.PostAsJsonAsync("apis/v4/ellano/platform/analytics/downloadreportlargefile",
                new { ReportId = reportId, ViewerId = viewerId, IsPdf = true, FromDate = "2026/01/01", ToDate = "2026/12/31" });
            var link = await ExportedFileAsync(client, ".pdf", path => PdfStrings(path).Contains(subject));
            // The reminder's URL doubles as the download link, fetched with the same client.
            var downloaded = await client.GetAsync(link);

            Assert.True(downloaded.IsSuccessStatusCode, link);
            // A PDF file starts with the four bytes %PDF.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(await downloaded.Content.ReadAsByteArrayAsync(), 0, 4));
            // The header with the template's name (its first line) for {{title}}, the rows, then the footer.
            var strings = PdfStrings(Path.Combine("wwwroot", link.TrimStart('/')));
            // The template name is "Reminders print <Guid>", and the expected first string is only
            // "Reminders print". The last string drawn is the footer's "End".
            Assert.Equal(("Reminders print", "End"), (strings[0], strings[^1]));
        }

        [Fact]
        public async Task ALargeExportWithAPrintTemplateAndNoPdfWritesTheExcelSheetWithTheRecords()
        {
            var (client, reportId, subject, viewerId) = await PrintTemplateAsync();

            await client.PostAsJsonAsync("apis/v4/ellano/platform/analytics/downloadreportlargefile",
                new { ReportId = reportId, ViewerId = viewerId, IsPdf = false, FromDate = "2026/01/01", ToDate = "2026/12/31" });
            // The Excel file is read as plain text, and the template's row HTML must appear with
            // the subject filled in.
            var sheet = await ExportedFileAsync(client, ".xls", path => File.ReadAllText(path).Contains("<p>" + subject + "</p>"));

            Assert.NotNull(sheet);
        }

        /// <summary>A copy of the report (duplicatereport, with the source's columns) made a user-defined one (not internal); its name.</summary>
        private static async Task<string> UserDefinedCopyAsync(HttpClient client, long reportId, bool viewAll = false)
        {
            // The copy's name is "Copy" plus eight hex characters, unique for the run.
            var name = "Copy" + Guid.NewGuid().ToString("N")[..8];
            // The source report's columns are sent back unchanged as the copy's columns.
            var columns = (await Json(await client.GetAsync(Analytics + "report/" + reportId))).GetProperty("result").GetProperty("reportColumns");
            var copied = await Json(await client.PostAsJsonAsync(V4Analytics + "duplicatereport", new { ReportId = reportId, ReportName = name, ReportColumns = columns, ViewAll = viewAll }));
            Assert.True(copied.GetProperty("status").GetInt32() == 0, copied.ToString());
            // The flag is cleared with SQL straight on the tenant's reports table, matched by the
            // copy's name.
            TenantSql("update ellanoanalytics_reports set isinternalreport = false where reportname = @u", ("u", name));
            return name;
        }

        [Fact]
        public async Task ADuplicatedReportThatIsNotInternalIsExportedAmongTheUserDefinedReports()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            var name = await UserDefinedCopyAsync(client, reportId);

            var export = (await Json(await client.GetAsync(Analytics + "export/userdefinedreports"))).GetProperty("result").GetString();

            Assert.Contains("<ReportName>" + name + "</ReportName>", export);
            // Each copy's unique id starts with the source's unique id followed by "_", so the "<"
            // suffix tells the source's own closing tag apart from its copies' ids.
            Assert.DoesNotContain(InstantRemindersReport + "<", export);
        }

        [Fact]
        public async Task AUserWithoutTheReportsRoleIsShownOnlyTheReportsOpenToAll()
        {
            var (admin, reportId) = await InstantRemindersReportAsync();
            var open = await UserDefinedCopyAsync(admin, reportId, viewAll: true);
            var closed = await UserDefinedCopyAsync(admin, reportId);
            // A newly registered user logs in; the test treats that user as one without the
            // reports role.
            var user = await _program.LoginAsync(await _program.RegisterUserAsync(ProgramFixture.AdminPassword), ProgramFixture.AdminPassword);

            var shown = await ViewableAsync(user);

            Assert.Contains(open, shown);
            Assert.DoesNotContain(closed, shown);
            // The admin still sees the copy the plain user cannot, so the hidden copy is not
            // missing from the list.
            Assert.Contains(closed, await ViewableAsync(admin));
        }

        /// <summary>The names of the reports the client's user is shown (viewablereportgroups).</summary>
        private static async Task<string[]> ViewableAsync(HttpClient client) => JsonDocument.Parse((await Json(await client.GetAsync(V4Analytics + "viewablereportgroups")))
            .GetProperty("result").GetString()).RootElement.EnumerateArray().Select(r => r.GetProperty("ReportName").GetString()).ToArray();

        [Fact]
        public async Task AReportOpenToAllThatExcludesOneOfAUsersRolesIsNotShownToHim()
        {
            var (admin, reportId) = await InstantRemindersReportAsync();
            var name = await UserDefinedCopyAsync(admin, reportId, viewAll: true);
            // Two new roles are created; the user below is given both, and only one is excluded
            // from viewing the copy.
            long excluded = await NewRoleAsync(admin), other = await NewRoleAsync(admin);
            await PostAsync(admin, "ellano/platform/analytics/savereportrole",
                new { ReportId = await ReportIdAsync(admin, InstantRemindersReport + "_" + name), RoleId = excluded, ExcludeViewReport = true });

            // ViewAll alone would show the copy; the exclusion on one of the user's two roles
            // hides it.
            Assert.DoesNotContain(name, await ViewableAsync(await _program.UserAsync(excluded, other)));
        }

        [Fact]
        public async Task SavingAnEmptyFilterListRemovesTheReportsFilters()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            var name = await UserDefinedCopyAsync(client, reportId);
            var copyId = await ReportIdAsync(client, InstantRemindersReport + "_" + name);
            // Counts the filters stored for the copy, read again on each call.
            async Task<int> Filters() => (await GetAsync(client, "ellano/platform/analytics/dynamicfilters/reportid/" + copyId)).GetArrayLength();
            // One filter on the subject column is saved first, so the count check afterwards shows
            // the save took effect.
            await PostAsync(client, $"ellano/platform/analytics/savedynamicfilter/{copyId}/List", new[] { new { IsFilterableColumn = "subject", DisplayName = "Subject", DataType = 1 } });
            Assert.Equal(1, await Filters());

            // The same route with an empty list must leave no filters, not keep the old one.
            await PostAsync(client, $"ellano/platform/analytics/savedynamicfilter/{copyId}/List", new object[0]);

            Assert.Equal(0, await Filters());
        }

        [Fact]
        public async Task AnImportedDataListFilterGetsTheDataListItNames()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            var uniqueId = InstantRemindersReport + "_" + await UserDefinedCopyAsync(client, reportId);
            var report = (await Json(await client.GetAsync(Analytics + "report/" + reportId))).GetProperty("result");
            // The import file ties the filter to the copy by its unique id and names its data list
            // only by name, taken from the source report. DataType is 11 here, unlike the 1 used
            // elsewhere.
            var file = new XElement("DynamicFilters", new XElement("ReportUniqueId", uniqueId), new XElement("AllDynamicFilters", new XElement("DynamicFilter",
                new XElement("DynamicFilterName", "Subject"), new XElement("DisplayName", "Subject"), new XElement("IsFilterableColumn", "subject"),
                new XElement("DataType", 11), new XElement("DataListName", report.GetProperty("dataListName").GetString()))));

            // The upload is multipart form data with a RequestTypeId field and the XML as a file
            // named filters.xml.
            var imported = await Json(await client.PostAsync(V4Analytics + "importdynamicfilters/options",
                new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(file.ToString()), "file", "filters.xml" } }));

            Assert.True(imported.GetProperty("status").GetInt32() == 0, imported.ToString());
            // Single also checks that the import left exactly one filter on the copy.
            var filter = (await GetAsync(client, "ellano/platform/analytics/dynamicfilters/reportid/" + await ReportIdAsync(client, uniqueId))).EnumerateArray().Single();
            Assert.Equal(report.GetProperty("dataListId").GetInt64(), filter.GetProperty("DatalistId").GetInt64());
        }

        [Fact]
        public async Task AnImportedChartReportGivesItsChartSeries()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            // The chart manager is refreshed before a report with chart columns is imported.
            await RefreshAsync(client, "Ellano.Platform.Analytics.Managers.ChartManager");
            var name = await UserDefinedCopyAsync(client, reportId);
            // The exported XML of the user-defined reports serves as a template; the copy's
            // element is picked by its name.
            var export = XDocument.Parse((await Json(await client.GetAsync(Analytics + "export/userdefinedreports"))).GetProperty("result").GetString());
            var report = export.Root.Elements().First(r => (string)r.Element("ReportName") == name);
            var uniqueId = "Chart" + Guid.NewGuid().ToString("N");
            // A fresh unique id and name make the import create a new report instead of matching
            // the copy.
            report.Element("UniqueId").Value = uniqueId;
            report.Element("ReportName").Value = uniqueId;
            // Any exported chart columns are dropped before the two series are added: subject on
            // the X axis, and the id on the Y axis with aggregation value 1.
            report.Element("ChartColumns")?.Remove();
            report.Add(new XElement("ChartColumns",
                new XElement("Chart", new XElement("Name", "subject"), new XElement("AliasName", "subject"), new XElement("IsXaxis", true)),
                new XElement("Chart", new XElement("Name", "instantreminderid"), new XElement("AliasName", "instantreminderid"), new XElement("IsYaxis", true), new XElement("AggregationValue", 1))));
            // The new document keeps the export's root name and attributes but holds only this one
            // report, so the import adds just it.
            var form = new MultipartFormDataContent { { new StringContent(new XDocument(new XElement(export.Root.Name, export.Root.Attributes(), report)).ToString()), "file", uniqueId + ".xml" } };

            var imported = await Json(await client.PostAsync(V4Analytics + "importreports/isoverride/false", form));
            Assert.True(imported.GetProperty("status").GetInt32() == 0, imported.ToString());
            var chartReportId = await ReportIdAsync(client, uniqueId);
            // The chart columns come as a JSON string; each is read as AliasName plus X or Y from
            // IsXaxis, in the order the server returns them.
            var series = JsonDocument.Parse((await Json(await client.GetAsync(V4Analytics + "chartcolumns/reportid/" + chartReportId))).GetProperty("result").GetString()).RootElement;

            Assert.Equal(new[] { "subject:X", "instantreminderid:Y" }, series.EnumerateArray()
                .Select(c => c.GetProperty("AliasName").GetString() + ":" + (c.GetProperty("IsXaxis").GetBoolean() ? "X" : "Y")).ToArray());
        }

        [Fact]
        public async Task TwoReportsConnectedToEachOtherAreExportedEachWithTheOther()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            var name = await UserDefinedCopyAsync(client, reportId);
            var export = XDocument.Parse((await Json(await client.GetAsync(Analytics + "export/userdefinedreports"))).GetProperty("result").GetString());
            var source = export.Root.Elements().First(r => (string)r.Element("ReportName") == name);
            string a = "LinkA" + Guid.NewGuid().ToString("N"), b = "LinkB" + Guid.NewGuid().ToString("N");
            // Builds a deep copy of the source report (the XElement copy constructor copies the
            // subtree) under a new id and name, whose only connected report is the other one.
            XElement Linked(string uniqueId, string other)
            {
                var report = new XElement(source);
                report.Element("UniqueId").Value = uniqueId;
                report.Element("ReportName").Value = uniqueId;
                report.Element("ConnectedReports")?.Remove();
                report.Add(new XElement("ConnectedReports", other));
                return report;
            }
            // Both reports are imported together in one file, each naming the other, so the
            // connection runs both ways.
            var form = new MultipartFormDataContent { { new StringContent(new XDocument(new XElement(export.Root.Name, export.Root.Attributes(), Linked(a, b), Linked(b, a))).ToString()), "file", a + ".xml" } };
            var imported = await Json(await client.PostAsync(V4Analytics + "importreports/isoverride/false", form));
            Assert.True(imported.GetProperty("status").GetInt32() == 0, imported.ToString());

            // Without the link check each export would run into the other's without end.
            var exported = XDocument.Parse((await Json(await client.GetAsync(Analytics + "export/userdefinedreports").WaitAsync(TimeSpan.FromMinutes(1)))).GetProperty("result").GetString());

            var linked = exported.Root.Elements().First(r => (string)r.Element("UniqueId") == a);
            // A's export lists exactly one connected report, B, by its unique id.
            Assert.Equal(new[] { b }, linked.Element("ConnectedReportsList").Elements().Select(r => (string)r.Element("UniqueId")).ToArray());
        }

        [Fact]
        public async Task ARoleRemovedFromOneViewerStaysOnAnotherViewerOfTheReport()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            // The identity manager is refreshed as well, since a role is saved below.
            await RefreshAsync(client, "Ellano.Platform.Analytics.Managers.ViewerManager", "Ellano.Platform.Membership.Managers.IdentityManager");
            var roleName = "Role" + Guid.NewGuid().ToString("N")[..8];
            // The saved role's RoleId is read from the answer and given to both card viewers.
            var roleId = (await PostAsync(client, "ellano/platform/roles/saverole", new { RoleName = roleName, Description = roleName, InternalRoleId = 7 })).GetProperty("RoleId").GetInt64();
            var viewers = new List<long>();
            foreach (var name in new[] { "CardA" + roleName, "CardB" + roleName })
            {
                var card = await PostAsync(client, "ellano/platform/analytics/cardview", new { CardName = name, DisplayName = name, ReportId = reportId, TemplateText = "{{subject}}" });
                viewers.Add(card.GetProperty("CardViewId").GetInt64());
                // viewers[^1] is the card just saved, so each card gets the same role.
                await PostAsync(client, "ellano/platform/analytics/saveviewerrole", new { ReportId = reportId, RoleId = roleId, ViewerId = viewers[^1], ViewViewer = true });
            }
            // Counts the roles stored for one viewer of the report.
            async Task<int> Roles(long viewerId) => (await GetAsync(client, $"ellano/platform/analytics/getviewerroles/viewerid/{viewerId}/reportid/{reportId}")).GetArrayLength();

            await PostAsync(client, "ellano/platform/analytics/removeviewerrole", new { ReportId = reportId, RoleId = roleId, ViewerId = viewers[1] });

            // Removing the role from the second card leaves the first card's role in place: counts
            // (1, 0).
            Assert.Equal((1, 0), (await Roles(viewers[0]), await Roles(viewers[1])));
        }

        [Fact]
        public async Task ACardViewIsSavedForTheReportAndListedAmongItsViewersOnceByName()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            await RefreshAsync(client, "Ellano.Platform.Analytics.Managers.ViewerManager");
            var name = "Card" + Guid.NewGuid().ToString("N")[..8];
            // The same object is posted twice, so the second save repeats the name of the first.
            var card = new { CardName = name, DisplayName = name, ReportId = reportId, TemplateText = "{{subject}}", ViewAll = true };

            var saved = await Json(await client.PostAsJsonAsync(V4Analytics + "cardview", card));
            // The result is a JSON string holding the new card's CardViewId.
            var cardViewId = JsonDocument.Parse(saved.GetProperty("result").GetString()).RootElement.GetProperty("CardViewId").GetInt64();
            var got = await Json(await client.GetAsync(V4Analytics + "cardview/" + cardViewId));
            // viewertypes lists the report's viewers, each with a ViewerName, and the new card
            // must be among them.
            var viewers = await Json(await client.GetAsync(V4Analytics + "viewertypes/reportid/" + reportId));
            var again = await Json(await client.PostAsJsonAsync(V4Analytics + "cardview", card));

            Assert.Contains(name, got.GetProperty("result").GetString());
            Assert.Contains(JsonDocument.Parse(viewers.GetProperty("result").GetString()).RootElement.EnumerateArray(), v => v.GetProperty("ViewerName").GetString() == name);
            // The repeated name is refused; the message is searched in the whole answer's text.
            Assert.Contains("Card Name alreday exists", again.ToString());
        }

        [Fact]
        public async Task AMapViewSavedAgainUnderItsOwnIdAndNameIsUpdated()
        {
            var (client, reportId) = await InstantRemindersReportAsync();
            await RefreshAsync(client, "Ellano.Platform.Analytics.Managers.ViewerManager");
            var name = "Map" + Guid.NewGuid().ToString("N")[..8];
            var saved = await Json(await client.PostAsJsonAsync(V4Analytics + "mapview", new { MapName = name, DisplayName = name, ReportId = reportId }));
            // The result is a JSON string holding the new map's MapViewId.
            var mapViewId = JsonDocument.Parse(saved.GetProperty("result").GetString()).RootElement.GetProperty("MapViewId").GetInt64();

            // Sending the map's own id with an unchanged name makes the save an update; only
            // DisplayName changes.
            var again = await Json(await client.PostAsJsonAsync(V4Analytics + "mapview", new { MapViewId = mapViewId, MapName = name, DisplayName = "Moved", ReportId = reportId }));

            Assert.Equal(0, again.GetProperty("status").GetInt32());
            // The stored map, read again by its id, shows the new display name.
            Assert.Contains("Moved", (await Json(await client.GetAsync(V4Analytics + "mapview/" + mapViewId))).GetProperty("result").GetString());
        }
    }
}
