/*
 * Drives apps, stages, versions, templates and partitions through the running program's HTTP
 * routes, using a client from the shared fixture. Rows the routes need are written straight into
 * the tenant database with TenantSql, mostly by App, which builds an installed app with its module
 * and report, and by StagedAppAsync, which adds a doc type table and two stages on top. Every test
 * gives its rows a random six-character hex suffix, so tests that share one tenant database find
 * only their own rows. Duplicating, importing, exporting and notifying run in the background, so
 * those tests poll the database, the reminders or the file system, up to 40 times at 500 ms (20
 * seconds), before they assert.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Apps, their stages and date partitions (AppManager, StageManager, PartitionManager)
    /// through the generic route, on an app row of the template tenant (with its module and main
    /// list report, as an installed app has them).
    /// </summary>
    [Collection("Program")]
    public class AppTests
    {
        /// <summary>
        /// Prefix of the versioned generic route for apps; the partition test swaps its "apps/"
        /// segment for "partitions/".
        /// </summary>
        private const string Apps = "apis/v4/ellano/platform/apps/";
        private readonly ProgramFixture _program;

        /// <summary>
        /// xUnit hands every test class in the "Program" collection the same fixture instance, so
        /// all of them share one running program and one tenant database.
        /// </summary>
        public AppTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// Most tests get their client here, refreshed for the app, stage and partition managers;
        /// tests that reach other managers call RefreshedAsync with their own list of names.
        /// </summary>
        private Task<HttpClient> ClientAsync() => _program.RefreshedAsync("Ellano.Platform.Apps.Managers.AppManager", "Ellano.Platform.Apps.Managers.StageManager", "Ellano.Platform.Apps.Managers.PartitionManager");

        /// <summary>An app of the title with a permission setting (saveapppermissionid); its id.</summary>
        private static async Task<long> AppWithPermissionAsync(HttpClient client, string title)
        {
            // The app row comes first, because the permission setting points at it through
            // InstalledAppId.
            var appId = App(title);
            // The setting name "Close {title}" is what the permission autocomplete test later
            // finds by the bare title.
            Result(await Json(await client.PostAsJsonAsync(Apps + "saveapppermissionid", new { InstalledAppId = appId, SettingName = "Close " + title, SystemName = "" })));
            return appId;
        }

        /// <summary>Imports (importapppermissions) the roles of the app's portlet "Board"; the route's answer.</summary>
        private static async Task<string> ImportBoardRolesAsync(HttpClient client, string title, string portletRoles)
        {
            // One Permissions entry for the app's title, with empty role, stage and widget
            // sections and exactly one portlet, named Board. portletRoles is pasted in unchanged
            // as inner XML, so "" gives an empty PortletRoles element and
            // "<PortletRole><RoleName>X</RoleName></PortletRole>" gives the single role X.
            var xml = $"<ArrayOfPermissions><Permissions><AppTitle>{title}</AppTitle><AppRolesettings /><StagePermissions /><PortletPermissions><PortletPermission>" +
                $"<PortletName>Board</PortletName><PortletRoles>{portletRoles}</PortletRoles><PortletStages /><WidgetPermissions /></PortletPermission></PortletPermissions></Permissions></ArrayOfPermissions>";
            // The XML goes up as a multipart file named "{title}.xml" beside RequestTypeId "3";
            // the raw body is returned unparsed so that callers can look for the "initiated"
            // message in it.
            return await (await client.PostAsync(Apps + "importapppermissions/options", new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(xml), "file", title + ".xml" } })).Content.ReadAsStringAsync();
        }

        /// <summary>
        /// A single statement whose chained CTEs insert a dev org, a module type, a module, a data
        /// list, a report on that list with one column, and finally the installed app (type 1,
        /// version "0.1") tied to the module and the report. The title is used as both names and
        /// short codes, and as the base of the unique ids "{title}_DataList", "{title}_Report" and
        /// "{title}_App"; the new installedappid is returned.
        /// </summary>
        private static long App(string title) => Convert.ToInt64(TenantSql(
            $"with d as (insert into ellanocmn_devorgs (devorgname, shortcode) values ('Org {title}', '{title}') returning devorgid), " +
            $"t as (insert into ellanocmn_moduletypes (moduletypename) values ('Sales {title}') returning moduletypeid), " +
            $"m as (insert into ellanocmn_modules (modulename, shortcode, moduletypeid, devorgid) select 'CRM {title}', '{title}', moduletypeid, devorgid from d, t returning moduleid), " +
            $"l as (insert into ellanodatasources_datalists (datalistname, uniqueid, querystring, statusid) values ('{title}', '{title}_DataList', 'select * from ellano_installedapps', 1) returning datalistid), " +
            $"r as (insert into ellanoanalytics_reports (reportname, uniqueid, datalistid, statusid) select '{title} list', '{title}_Report', datalistid, 1 from l returning reportid), " +
            "c as (insert into ellanoanalytics_reportcolumns (reportcolumnname, aliasname, displaytext, columnindex, reportid) select 'apptitle', 'apptitle', 'Title', 1, reportid from r) " +
            "insert into ellano_installedapps (apptitle, uniqueid, apptypeid, appversion, moduleid, reportid) " +
            $"select '{title}', '{title}_App', 1, '0.1', moduleid, reportid from m, r returning installedappid"));

        [Fact]
        public async Task AnExportedAppIsDuplicatedIntoTheTenantsApps()
        {
            var client = await ClientAsync();
            var title = "Leads" + Guid.NewGuid().ToString("N")[..6];
            var appId = App(title);

            // The export is read before the duplicate is asked for, and it has to carry the app's
            // unique id "{title}_App".
            var export = await client.GetStringAsync(Apps + "exportapp/" + appId);
            // The duplicate is asked for with no child apps; the copy is told apart from the
            // original only by its title "{title} Copy".
            Result(await Json(await client.PostAsJsonAsync(Apps + "duplicateapp", new { InstalledAppId = appId, AppTitle = title + " Copy", ChildApps = Array.Empty<object>() })));

            Assert.Contains($"<AppUniqueId>{title}_App</AppUniqueId>", export);
            // The copy is written in the background, so the loop waits until a row with the copy's
            // title and isduplicate set turns up.
            for (var i = 0; i < 40 && Convert.ToInt64(TenantSql($"select count(*) from ellano_installedapps where apptitle = '{title} Copy' and isduplicate")) == 0; i++)
                await Task.Delay(500);
            Assert.Equal(1L, TenantSql($"select count(*) from ellano_installedapps where apptitle = '{title} Copy' and isduplicate"));
            // The original app's report still has exactly the single column that App gave it.
            Assert.Equal(1L, TenantSql($"select count(*) from ellanoanalytics_reportcolumns c join ellano_installedapps a on a.reportid = c.reportid where a.installedappid = {appId}"));
        }

        [Fact]
        public async Task AnAppImportedFromItsFileIsInTheTenantsApps()
        {
            var client = await ClientAsync();
            var title = "Visits" + Guid.NewGuid().ToString("N")[..6];
            var appId = App(title);
            // The export route's JSON carries the app's XML as the string in "result", and that
            // string is what the import uploads.
            var export = JsonDocument.Parse(await client.GetStringAsync(Apps + "exportapp/" + appId)).RootElement.GetProperty("result").GetString();
            // Only the installed app row is deleted, while its module and report stay behind, so a
            // row with "{title}_App" found afterwards must have come from the import.
            TenantSql($"delete from ellano_installedapps where installedappid = {appId}");

            var imported = await (await client.PostAsync(Apps + "importapp/options", new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(export), "file", title + ".xml" } })).Content.ReadAsStringAsync();

            Assert.Contains("Import Process intiated", imported);
            for (var i = 0; i < 40 && Convert.ToInt64(TenantSql($"select count(*) from ellano_installedapps where uniqueid = '{title}_App'")) == 0; i++)
                await Task.Delay(500);
            // The imported row is a regular app, not a duplicate, and it keeps the exported title.
            Assert.Equal(title, TenantSql($"select apptitle from ellano_installedapps where uniqueid = '{title}_App' and not isduplicate"));
        }

        [Fact]
        public async Task TheExportOfUserAppsWritesAFileOfEachUserApp()
        {
            var client = await ClientAsync();
            var title = "Tickets" + Guid.NewGuid().ToString("N")[..6];
            // Type 5 puts the new app among the user apps that the export route writes out.
            TenantSql($"update ellano_installedapps set apptypeid = 5 where installedappid = {App(title)}");
            // The path is resolved against the test process's working directory, where the export
            // is expected to write one file named after each app's title.
            var file = Path.GetFullPath($"wwwroot/_files/documents/AppsXml/{title}.xml");

            // This route sits outside the versioned "apis/v4" prefix and is posted with no body.
            var response = await (await client.PostAsync("apis/ellano/platform/apps/export/userapps", null)).Content.ReadAsStringAsync();

            Assert.Contains("Export Process Initiated", response);
            // The file turns up in the background; the loop stops as soon as it exists.
            for (var i = 0; i < 40 && !File.Exists(file); i++)
                await Task.Delay(500);
            Assert.Contains($"<AppUniqueId>{title}_App</AppUniqueId>", File.ReadAllText(file));
        }

        [Fact]
        public async Task AnActivatedUserAppIsListedAmongTheUsersApps()
        {
            var client = await ClientAsync();
            var title = "Orders" + Guid.NewGuid().ToString("N")[..6];
            var appId = App(title);
            // The app is made type 7 and then given status 2 through updateappstatus, whose
            // response the test leaves unchecked; myapps must then include it.
            TenantSql($"update ellano_installedapps set apptypeid = 7 where installedappid = {appId}");
            await client.PostAsync(Apps + $"updateappstatus/installedappid/{appId}/statusid/2", null);

            var mine = Result(await Json(await client.GetAsync(Apps + "myapps")));

            Assert.Contains(mine.EnumerateArray(), a => a.GetProperty("AppTitle").GetString() == title);
        }

        [Fact]
        public async Task AppKeysAreFoundByTheirNameWithTheirApps()
        {
            var client = await ClientAsync();
            var title = "Claims" + Guid.NewGuid().ToString("N")[..6];
            // The CTE inserts an app key with the unique id "{title}_AppKey" and links it to the
            // app that App(title) creates inside the same statement.
            TenantSql($"with k as (insert into ellano_appkeys (uniqueid) values ('{title}_AppKey') returning appkeyid) update ellano_installedapps set appkeyid = k.appkeyid from k where installedappid = {App(title)}");

            // The term "{title}_App" is a leading part of the key's unique id "{title}_AppKey",
            // and the auth token segment is passed as the literal "undefined".
            var keys = Result(await Json(await client.GetAsync(Apps + $"appkeyautocomplete/term/{title}_App/authtoken/undefined")));

            // Exactly one key matches, and its label is the app's title.
            Assert.Equal(title, Assert.Single(keys.EnumerateArray()).GetProperty("label").GetString());
        }

        [Fact]
        public async Task AppPermissionsAreFoundByPartOfTheirSettingName()
        {
            var client = await ClientAsync();
            var title = "Tickets" + Guid.NewGuid().ToString("N")[..6];
            var appId = await AppWithPermissionAsync(client, title);

            // The term is only the bare title, which is a part of the setting name "Close
            // {title}".
            var permissions = Result(await Json(await client.GetAsync(Apps + $"apppermissionautocomplete/installedappid/{appId}/term/{title}/authtoken/undefined")));

            Assert.Equal("Close " + title, Assert.Single(permissions.EnumerateArray()).GetProperty("label").GetString());
        }

        [Fact]
        public async Task APortletPermissionOfAnAppWithoutPortletsIsReportedInTheImportsNotification()
        {
            // This test refreshes the reminder manager in place of the stage and partition
            // managers, because it reads the import's result from the user's reminders.
            var client = await _program.RefreshedAsync("Ellano.Platform.Apps.Managers.AppManager", "Ellano.Platform.Reminders.Managers.ReminderManager");
            var title = "Cases" + Guid.NewGuid().ToString("N")[..6];
            await AppWithPermissionAsync(client, title);

            // Only reminders whose subject starts with "Permissions Import" count, whatever
            // earlier tests may have left behind.
            async Task<JsonElement[]> NoticesAsync() => (await GetAsync(client, "ellano/reminders/platform/getuserreminders/pageindex/0")).EnumerateArray().Where(r => r.GetProperty("Subject").GetString()?.StartsWith("Permissions Import") == true).ToArray();
            // The ids that exist before the import are kept, so only a notice this import raises
            // gets counted.
            var earlier = (await NoticesAsync()).Select(r => r.GetProperty("ReminderId").GetString()).ToList();

            // An empty role list is imported for a portlet that the app does not have, since App
            // creates no portlet rows.
            var imported = await ImportBoardRolesAsync(client, title, "");

            Assert.Contains("Import Process initiated", imported);
            var notices = Array.Empty<JsonElement>();
            // The loop waits for at least one new notice, and Assert.Single then demands exactly
            // one.
            for (var i = 0; i < 40 && notices.Length == 0; i++)
            {
                await Task.Delay(500);
                notices = (await NoticesAsync()).Where(r => !earlier.Contains(r.GetProperty("ReminderId").GetString())).ToArray();
            }
            var notice = Assert.Single(notices);
            Assert.StartsWith("Permissions Imported with partial errors", notice.GetProperty("Subject").GetString());
            // The expected message is matched word for word, including its two spaces.
            Assert.Contains($"Portlet Infos doesn't exists  for {title}", notice.GetProperty("Message").GetString());
        }

        /// <summary>The imported roles of a portlet of an app without stages (importapppermissions) are its roles.</summary>
        [Fact]
        public async Task APortletOfAnAppWithoutStagesGetsItsImportedRoles()
        {
            var client = await ClientAsync();
            var title = "Calls" + Guid.NewGuid().ToString("N")[..6];
            var appId = await AppWithPermissionAsync(client, title);
            // This time the app does have a portlet named Board, so the import has something to
            // attach the role to.
            var portletId = TenantSql($"insert into ellano_portlets (portletname, installedappid) values ('Board', {appId}) returning portletid");
            // Any existing non-empty role name serves, the one with the lowest roleid, so the
            // tenant has to hold at least one such role.
            var role = (string)TenantSql("select rolename from ellanopermissions_roles where rolename <> '' order by roleid limit 1");

            var imported = await ImportBoardRolesAsync(client, title, $"<PortletRole><RoleName>{role}</RoleName></PortletRole>");

            Assert.Contains("Import Process initiated", imported);
            // string_agg gives SQL null while the portlet has no role rows yet, and a comma-joined
            // list of names once it has some.
            var roles = $"select string_agg(r.rolename, ',') from ellano_portletroles p join ellanopermissions_roles r on r.roleid = p.roleid where p.portletid = {portletId}";
            // Null is not a string, so the loop keeps waiting until the first role row exists.
            for (var i = 0; i < 40 && TenantSql(roles) is not string; i++) await Task.Delay(500);
            // The portlet ends up with the imported role and no other.
            Assert.Equal(role, TenantSql(roles));
        }

        [Fact]
        public async Task TheCurrentVersionOfAnAppIsItsLatestThatIsNoHistory()
        {
            var client = await ClientAsync();
            var appId = App("Bills" + Guid.NewGuid().ToString("N")[..6]);
            // Three versions: 1.0 and 1.1 with ishistory false, and 1.2 with ishistory true, so
            // the expected current one is 1.1, the highest that is not history.
            TenantSql($"insert into ellanoapps_versions (versionno, appid, ishistory) values ('1.0', {appId}, false), ('1.1', {appId}, false), ('1.2', {appId}, true)");

            var version = Result(await Json(await client.GetAsync(Apps + "getcurrentversionbyapp/" + appId)));

            Assert.Equal("1.1", version.GetProperty("VersionNo").GetString());
        }

        /// <summary>
        /// The template providers' refresh (Account/Refresh/templateproviders) links the visitors'
        /// provider to its installed app; the app's templates are then those of its providers.
        /// </summary>
        [Fact]
        public async Task TheTemplatesOfAnAppAreThoseOfItsTemplateProviders()
        {
            // Only the template manager is refreshed, since this test calls just the template
            // routes and Account's refresh.
            var client = await _program.RefreshedAsync("Ellano.Platform.Templates.Managers.TemplateManager");
            // The seeded visitors app, found by its unique id.
            var appId = TenantSql("select installedappid from ellano_installedapps where uniqueid = 'Galmelio_Extension_CRM_CRM_App_Visitors'");
            // VisitorTests.PassTemplateAsync is run with this client before the app's templates
            // are read.
            await VisitorTests.PassTemplateAsync(client);

            var templates = await GetAsync(client, "ellano/platform/templates/gettemplates/installedappid/" + appId);

            Assert.Contains(templates.EnumerateArray(), t => t.GetProperty("TemplateName").GetString() == VisitorTests.PassTemplate);
            // Another refresh updates the provider's row.
            const string rows = "select count(*) || ' ' || max(lastupdateddate) from galmeliocommunications_templateproviders where systemname = 'Galmelio_Extension_CRM_CRM_TemplateProvider_Visitors'";
            // The string is "{count} {latest update}", so a fresh timestamp changes it even when
            // the count stays the same.
            var before = (string)TenantSql(rows);
            await client.GetAsync("Account/Refresh/templateproviders");
            // The loop waits for the string to change; if it never does, the assertion still runs
            // after 20 seconds.
            for (var i = 0; i < 40 && (string)TenantSql(rows) == before; i++) await Task.Delay(500);
            // The count has to remain 1, so the refresh updated the provider's row instead of
            // adding a second one.
            Assert.StartsWith("1 ", (string)TenantSql(rows));
        }

        /// <summary>A template's copies reordered (RefreshCopyIndexes, no route) keep their rows with the new indexes.</summary>
        [Fact]
        public async Task ReorderedCopiesOfATemplateKeepTheirRows()
        {
            // Logging in comes first, because the manager is called in-process below with Admin()
            // as the request's user.
            await _program.LoginAsAdminAsync();
            // A random template id from 100000 to 999998 (the upper bound is exclusive) keeps
            // these copy rows apart from those of other runs; no template row is created for it.
            var templateId = Random.Shared.NextInt64(100000, 999999);
            // Copies A and B are inserted with indexes 1 and 2, as named parameters.
            var ids = new[] { "A", "B" }.Select((name, i) => Convert.ToInt64(TenantSql("insert into galmeliocommunications_copyitems (templateid, copyitemname, itemindex) values (@t, @n, @i) returning copyitemid",
                ("t", templateId), ("n", name), ("i", i + 1)))).ToArray();
            var admin = Admin();

            // The manager is resolved through its interface and cast to TemplateManager in order
            // to call RefreshCopyIndexes. The new index is 2 - i, so A (i = 0) gets 2 and B (i =
            // 1) gets 1.
            var refreshed = ((Ellano.Platform.Templates.Managers.TemplateManager)Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Templates.Managers.ITemplateManager>()).RefreshCopyIndexes(
                Ellano.Platform.Data.ActionRequest.NewRequest(admin), ids.Select((id, i) => new Ellano.Platform.Templates.Requests.CopyItem { CopyItemId = id, ItemIndex = 2 - i }).ToList());

            Assert.True(refreshed.Status == Ellano.Platform.Data.ResponseStatus.Success, refreshed.Message);
            // Ordered by their new indexes, the names read "B A".
            Assert.Equal("B A", TenantSql("select string_agg(copyitemname, ' ' order by itemindex) from galmeliocommunications_copyitems where templateid = @t", ("t", templateId)));
        }

        [Fact]
        public async Task AStageNeedsAStatusAndIsListedForItsApp()
        {
            var client = await ClientAsync();
            var appId = App("Deals" + Guid.NewGuid().ToString("N")[..6]);
            // The stage status is saved with AppKeyId set to the app's id; its response is left
            // unchecked.
            await client.PostAsJsonAsync(Apps + "savestagestatus", new { StageStatusName = "Open", RefStatusId = 1, AppKeyId = appId });

            // The first save leaves out StageStatusId and must be refused; the whole JSON answer
            // is searched for the message.
            var refused = (await Json(await client.PostAsJsonAsync(Apps + "savestage", new { StageName = "New", ShortCode = "NW", InstalledAppId = appId }))).ToString();
            var saved = Result(await Json(await client.PostAsJsonAsync(Apps + "savestage", new
            {
                StageName = "New", ShortCode = "NW", InstalledAppId = appId, StageStatusId = TenantSql("select max(stagestatusid) from ellano_stagestatus where stagestatusname = 'Open'")
            })));
            var stages = Result(await Json(await client.GetAsync(Apps + "getstages/installedappid/" + appId)));

            Assert.Contains("please select stage status", refused);
            var stage = Assert.Single(stages.EnumerateArray());
            // The app's only stage has index 1 and carries its status's name.
            Assert.Equal(("New", 1, "Open"), (stage.GetProperty("StageName").GetString(), stage.GetProperty("StageIndex").GetInt32(), stage.GetProperty("StageStatusName").GetString()));
        }

        [Fact]
        public async Task ANewStageCannotTakeTheShortCodeOfAnotherStageOfItsApp()
        {
            var client = await ClientAsync();
            // StagedAppAsync gives the app stages New and Won, with short codes "Ne" and "Wo", the
            // first two letters of their names.
            var (_, appId, first, _) = await StagedAppAsync(client);

            // "Next" asks for the short code "Ne", which New already holds on the same app.
            var refused = (await Json(await client.PostAsJsonAsync(Apps + "savestage", new
            {
                StageName = "Next", ShortCode = "Ne", InstalledAppId = appId, StageStatusId = TenantSql($"select stagestatusid from ellano_stages where stageid = {first}")
            }))).ToString();

            Assert.Contains("short code already exist", refused);
            // The app still has only its two stages.
            Assert.Equal(2L, TenantSql($"select count(*) from ellano_stages where installedappid = {appId}"));
        }

        [Fact]
        public async Task AnAppGroupSavedWithAnAppHoldsIt()
        {
            var client = await ClientAsync();
            var title = "Quotes" + Guid.NewGuid().ToString("N")[..6];
            var appId = App(title);

            // The group is saved public, with the new app's id in InstalledApps.
            Result(await Json(await client.PostAsJsonAsync(Apps + "saveappgroup", new { AppGroupName = "Sales " + title, PublicGroup = true, InstalledApps = new[] { appId } })));

            // The group is found through the appgroupid column of the app's row.
            Assert.Equal("Sales " + title, TenantSql($"select g.appgroupname from ellano_installedapps a join ellano_appgroups g on g.appgroupid = a.appgroupid where a.installedappid = {appId}"));
        }

        /// <summary>
        /// The latest version of an app by its unique id, on the generic route and on Account's (the
        /// tenant Appversiontenantsettings names, the template tenant, with the version's queries), and
        /// among Account's new versions.
        /// </summary>
        [Fact]
        public async Task TheVersionOfAnAppByItsUniqueIdIsItsLatest()
        {
            var client = await ClientAsync();
            var uniqueId = "Quotes" + Guid.NewGuid().ToString("N")[..6] + "_App";
            // Three versions of one unique id: 1.0 from a day ago, 1.1 from two days ago, and 1.2
            // from now, flagged isnew and carrying a single query "q1", so 1.2 is both the newest
            // and the highest.
            TenantSql($"insert into ellanoapps_versions (versionno, appuniqueid, createddate) values ('1.0', '{uniqueId}', now() - interval '1 day'), ('1.1', '{uniqueId}', now() - interval '2 days'); " +
                $"with v as (insert into ellanoapps_versions (versionno, appuniqueid, createddate, querystring, isnew) values ('1.2', '{uniqueId}', now(), 'q', true) returning versionid) " +
                "insert into ellanoapps_versionqueries (queryname, querystring, versionid) select 'q1', 'select 1', versionid from v");

            var version = Result(await Json(await client.GetAsync(Apps + "getuniqueid/uniqueid/" + uniqueId)));
            // Account's route answers with camelCase property names, where the generic route uses
            // PascalCase.
            var account = (await client.GetFromJsonAsync<JsonElement>("Account/getuniqueid/uniqueid/" + uniqueId)).GetProperty("result");
            // Account's list of new versions must include this unique id, because its 1.2 row is
            // flagged isnew.
            var news = await client.GetFromJsonAsync<JsonElement>("Account/getisnewupdate");
            // A unique id that has no versions gets a message instead of a version.
            var none = await client.GetFromJsonAsync<JsonElement>("Account/getuniqueid/uniqueid/NoSuchApp");

            Assert.Equal("1.2", version.GetProperty("VersionNo").GetString());
            Assert.Equal("1.2", account.GetProperty("VersionInfo").GetProperty("versionNo").GetString());
            Assert.Equal("q1", Assert.Single(account.GetProperty("VersionQueriesInfo").EnumerateArray()).GetProperty("queryName").GetString());
            Assert.Contains(news.GetProperty("result").EnumerateArray(), v => v.GetProperty("appUniqueId").GetString() == uniqueId);
            Assert.Equal("Update Version Not Available", none.GetProperty("message").GetString());
        }

        [Fact]
        public async Task TheVersionsListedByAppAreThatAppsOnly()
        {
            var client = await ClientAsync();
            // The app id is one above the largest id already present, so no earlier version rows
            // share it.
            var appId = Convert.ToInt64(TenantSql("select coalesce(max(appid), 0) + 1 from ellanoapps_versions"));
            // The 9.0 row belongs to the next id up and must stay out of the list.
            TenantSql($"insert into ellanoapps_versions (versionno, appid) values ('1.0', {appId}), ('1.1', {appId}), ('9.0', {appId + 1})");

            var versions = Result(await Json(await client.GetAsync(Apps + "getversionsbyapp/" + appId)));

            // The versions are sorted before comparing, so the route's own order does not matter.
            Assert.Equal(new[] { "1.0", "1.1" }, versions.EnumerateArray().Select(v => v.GetProperty("VersionNo").GetString()).Order());
        }

        /// <summary>An app with a default doc type (its table) and two stages, New and Won.</summary>
        private async Task<(string Table, long AppId, long First, long Second)> StagedAppAsync(HttpClient client)
        {
            // The name serves as the table name, the doc type name and the app title alike.
            var table = "deals" + Guid.NewGuid().ToString("N")[..6];
            var appId = App(table);
            // Creates the physical table with columns for the stage fields (stageid,
            // stagereasonid, reason, stageupdateddate and more), registers it as a doc type and
            // makes that doc type the app's default.
            TenantSql($"create table {table} (id bigserial, versionguid varchar(50), stageid bigint, stagereasonid bigint, reason varchar(200), lastupdatedby bigint, lastupdateddate timestamp, stageupdateddate timestamp); " +
                $"with d as (insert into ellanoforms_doctypes (doctypename, doctypetablename) values ('{table}', '{table}') returning doctypeid) update ellano_installedapps set defaultdoctypeid = d.doctypeid from d where installedappid = {appId}");
            // The status name carries the table name, so this run's status can be found again by
            // name on the next line.
            Result(await Json(await client.PostAsJsonAsync(Apps + "savestagestatus", new { StageStatusName = "Open " + table, RefStatusId = 1, AppKeyId = appId })));
            var statusId = TenantSql($"select stagestatusid from ellano_stagestatus where stagestatusname = 'Open {table}'");
            // Each stage is saved with the first two letters of its name as its short code, and
            // its id is read from the result.
            async Task<long> Stage(string name) => Result(await Json(await client.PostAsJsonAsync(Apps + "savestage", new { StageName = name, ShortCode = name[..2], InstalledAppId = appId, StageStatusId = statusId }))).GetProperty("StageId").GetInt64();
            // The awaits run in order, so New is saved before Won, and they come back as First and
            // Second.
            return (table, appId, await Stage("New"), await Stage("Won"));
        }

        [Fact]
        public async Task AnAppWithAStageAndItsFilteredReportAreExported()
        {
            // The report manager is refreshed as well, for the analytics report export.
            var client = await _program.RefreshedAsync("Ellano.Platform.Apps.Managers.AppManager", "Ellano.Platform.Apps.Managers.StageManager", "Ellano.Platform.Analytics.Managers.ReportManager");
            var (_, appId, _, _) = await StagedAppAsync(client);

            var app = await client.GetStringAsync(Apps + "exportapp/" + appId);
            // The report exported is the one tied to the app's row.
            var report = await client.GetStringAsync($"apis/v4/ellano/platform/analytics/exportreport/reportid/{TenantSql($"select reportid from ellano_installedapps where installedappid = {appId}")}");

            // The exported app and its report must both contain an EQUALS operator.
            Assert.Contains("<ExpOptName>EQUALS</ExpOptName>", app);
            Assert.Contains("<ExpOptName>EQUALS</ExpOptName>", report);
        }

        [Fact]
        public async Task ARecordMovedToAnotherStageKeepsTheChangeAndCannotGoBack()
        {
            var client = await ClientAsync();
            var (table, appId, first, second) = await StagedAppAsync(client);
            var guid = Guid.NewGuid().ToString();
            // A record on the first stage, identified by its version guid.
            TenantSql($"insert into {table} (versionguid, stageid) values ('{guid}', {first})");

            // The forward move carries the description "signed" into the stage change log.
            Result(await Json(await client.PostAsJsonAsync(Apps + "changestage", new { VersionGuid = guid, StageId = second, OldStageId = first, InstalledAppId = appId, Description = "signed" })));
            // Moving back from the second stage to the first must be refused.
            var back = (await Json(await client.PostAsJsonAsync(Apps + "changestage", new { VersionGuid = guid, StageId = first, OldStageId = second, InstalledAppId = appId }))).ToString();

            Assert.Contains("Backward Stage Change has been disabled", back);
            Assert.Equal(second, TenantSql($"select stageid from {table} where versionguid = '{guid}'"));
            // The log holds exactly one change, "{first}>{second} signed"; the refused move added
            // none.
            Assert.Equal($"{first}>{second} signed", TenantSql($"select string_agg(oldstageid || '>' || stageid || ' ' || description, ',') from ellano_stagechanges where refguid = '{guid}'"));
        }

        [Fact]
        public async Task ABulkStageUpdateMovesEveryRecordOfTheOldStage()
        {
            var client = await ClientAsync();
            var (table, appId, first, second) = await StagedAppAsync(client);
            // Two records sit on the first stage, and a third, with stage 0, has to stay where it
            // is.
            TenantSql($"insert into {table} (stageid) values ({first}), ({first}), (0)");

            Result(await Json(await client.PostAsJsonAsync(Apps + "bulkstageupdate", new { StageId = second, OldStageId = first, InstalledAppId = appId })));

            // Expected "2 moved, 1 kept": the two first-stage records are now on the second stage,
            // and the stage-0 record is untouched.
            Assert.Equal("2 moved, 1 kept", TenantSql($"select count(*) filter (where stageid = {second}) || ' moved, ' || count(*) filter (where stageid = 0) || ' kept' from {table}"));
        }

        [Fact]
        public async Task ABulkStageUpdateLeavesNoTransactionOpen()
        {
            var client = await ClientAsync();
            var (_, appId, first, second) = await StagedAppAsync(client);
            // Counts the sessions on this database that are idle inside an open transaction.
            const string open = "select count(*) from pg_stat_activity where datname = current_database() and state = 'idle in transaction'";
            var before = TenantSql(open);

            Result(await Json(await client.PostAsJsonAsync(Apps + "bulkstageupdate", new { StageId = second, OldStageId = first, InstalledAppId = appId })));

            // The bulk update must leave that count where it was before.
            Assert.Equal(before, TenantSql(open));
        }

        [Fact]
        public async Task APartitionGetsATableOfEachPartitionedDocType()
        {
            var client = await ClientAsync();
            var table = "orders" + Guid.NewGuid().ToString("N")[..6];
            // The parent table is list-partitioned on partitionid, and its doc type has
            // partitioning enabled.
            TenantSql($"create table {table} (id bigint, partitionid bigint) partition by list (partitionid); " +
                $"insert into ellanoforms_doctypes (doctypename, doctypetablename, enablepartition) values ('{table}', '{table}', true)");
            // A new partition row whose id is used as the table suffix.
            var partitionId = TenantSql("insert into ellano_partitions (partitionname) values ('2026') returning partitionid");

            // Calls the partitions route, built from the apps prefix, to create the partition
            // tables.
            Result(await Json(await client.PostAsync(Apps.Replace("apps/", "partitions/") + "createpartitiontables/partitionid/" + partitionId, null)));

            // to_regclass yields null when the table is missing, and otherwise the name
            // "{table}_{partitionId}".
            Assert.Equal($"{table}_{partitionId}", TenantSql($"select to_regclass('{table}_{partitionId}')::text"));
        }
    }
}
